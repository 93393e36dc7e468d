// Stand-in for gov.br sign-in (SSO: /authorize, /token, /jwk) and its account-level API
// (/confiabilidades/v3/contas/{cpf}/niveis).
namespace Backend;

public static class GovBr
{
    public static void Mapear(WebApplication app, Estado e)
    {
    }
}
