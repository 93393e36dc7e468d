// Stand-in for gov.br sign-in (SSO: /authorize, /token, /jwk) and its account-level API
// (/confiabilidades/v3/contas/{cpf}/niveis). The id_token is an RS256 JWT signed with a key made at start.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Backend;

public static class GovBr
{
    static readonly RSA Chave = RSA.Create(2048);
    static readonly string Kid = Convert.ToHexString(SHA256.HashData(Chave.ExportSubjectPublicKeyInfo()))[..16].ToLowerInvariant();

    static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    static string Jwt(object cabecalho, object corpo)
    {
        var dados = B64(JsonSerializer.SerializeToUtf8Bytes(cabecalho)) + "." + B64(JsonSerializer.SerializeToUtf8Bytes(corpo, Http.Opcoes));
        return dados + "." + B64(Chave.SignData(Encoding.ASCII.GetBytes(dados), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
    }

    static ContaGovBr Conta(Estado e, string cpf)
    {
        cpf = Estado.Digitos(cpf);
        var inv = e.Investidor(cpf);
        return inv != null ? new ContaGovBr { Cpf = inv.Cpf, Nome = inv.Nome, Email = inv.Email, Celular = inv.Celular, Nivel = inv.NivelGovBr }
            : e.Dados.ContasGovBr.FirstOrDefault(c => c.Cpf == cpf);
    }

    static IResult ErroOAuth(string erro, string descricao, int status = 400) => Http.Json(new { error = erro, error_description = descricao }, status);

    public static void Mapear(WebApplication app, Estado e)
    {
        // The sign-in page: signs in the account named by cpf/login_hint, or the data file's default
        // (PELVIREN_GOVBR_CPF overrides it), and goes straight back to the app with a code.
        app.MapGet("/authorize", (HttpContext ctx) =>
        {
            // Unlike the real gov.br sign-in, no page is shown and no password is asked for: any
            // account the data file knows is signed in as soon as the client_id and redirect_uri
            // pass.
            var q = ctx.Request.Query;
            var redirect = q["redirect_uri"].ToString();
            if (q["client_id"] != e.Dados.GovBr.Id || string.IsNullOrEmpty(redirect))
                return ErroOAuth("unauthorized_client", "client_id ou redirect_uri inválidos.");
            if (q["response_type"] != "code")
                return Results.Redirect($"{redirect}?error=unsupported_response_type&state={Uri.EscapeDataString(q["state"].ToString())}");
            var cpf = Estado.Digitos(q["cpf"].FirstOrDefault() ?? q["login_hint"].FirstOrDefault() ?? e.Dados.CpfGovBrPadrao);
            lock (e.Trava)
            {
                var conta = Conta(e, cpf);
                if (conta == null)
                    return Results.Redirect($"{redirect}?error=access_denied&error_description={Uri.EscapeDataString("Conta gov.br não encontrada")}&state={Uri.EscapeDataString(q["state"].ToString())}");
                var codigo = B64(RandomNumberGenerator.GetBytes(24));
                e.CodigosGovBr[codigo] = new CodigoGovBr(conta.Cpf, q["client_id"], redirect, q["nonce"]);
                Console.WriteLine($"[gov.br] {conta.Nome} ({conta.Cpf}) entrou; código emitido para {redirect}");
                var estado = q["state"].ToString();
                return Results.Redirect($"{redirect}{(redirect.Contains('?') ? "&" : "?")}code={codigo}{(string.IsNullOrEmpty(estado) ? "" : "&state=" + Uri.EscapeDataString(estado))}");
            }
        });

        app.MapPost("/token", async (HttpContext ctx) =>
        {
            var f = await ctx.Request.ReadFormAsync();
            string id = f["client_id"], segredo = f["client_secret"];
            var auth = ctx.Request.Headers.Authorization.ToString();
            if (auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                var par = Encoding.UTF8.GetString(Convert.FromBase64String(auth[6..].Trim())).Split(':', 2);
                (id, segredo) = (par[0], par.Length > 1 ? par[1] : "");
            }
            if (id != e.Dados.GovBr.Id || segredo != e.Dados.GovBr.Segredo)
                return ErroOAuth("invalid_client", "Credenciais do cliente inválidas.", 401);
            if (f["grant_type"] != "authorization_code")
                return ErroOAuth("unsupported_grant_type", "Use authorization_code.");
            lock (e.Trava)
            {
                if (!e.CodigosGovBr.Remove(f["code"].ToString(), out var codigo) || codigo.ClientId != id || codigo.RedirectUri != f["redirect_uri"])
                    return ErroOAuth("invalid_grant", "Código inválido, já usado ou de outro redirect_uri.");
                var conta = Conta(e, codigo.Cpf);
                var acesso = B64(RandomNumberGenerator.GetBytes(32));
                e.Tokens[acesso] = new Token(conta.Cpf, DateTime.UtcNow.AddHours(1), true);
                var agora = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                var idToken = Jwt(new { alg = "RS256", kid = Kid, typ = "JWT" }, new
                {
                    iss = $"{ctx.Request.Scheme}://{ctx.Request.Host}/", aud = id, sub = conta.Cpf, name = conta.Nome, social_name = (string)null,
                    email = conta.Email, email_verified = true, phone_number = Estado.Digitos(conta.Celular), phone_number_verified = true,
                    amr = new[] { "passwd" }, nonce = codigo.Nonce, iat = agora, auth_time = agora, exp = agora + 3600
                });
                return Http.Json(new { access_token = acesso, token_type = "Bearer", expires_in = 3600, scope = "openid email phone profile govbr_confiabilidades", id_token = idToken });
            }
        });

        app.MapGet("/jwk", () =>
        {
            var p = Chave.ExportParameters(false);
            return Http.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = Kid, n = B64(p.Modulus), e = B64(p.Exponent) } } });
        });

        app.MapGet("/confiabilidades/v3/contas/{cpf}/niveis", (HttpContext ctx, string cpf) =>
        {
            var auth = ctx.Request.Headers.Authorization.ToString();
            lock (e.Trava)
            {
                if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) || !e.Tokens.TryGetValue(auth[7..].Trim(), out var t) || !t.GovBr || t.Expira < DateTime.UtcNow)
                    return Results.Text("Token inválido ou expirado", "text/plain", statusCode: 401);
                if (t.Cpf != Estado.Digitos(cpf))
                    return Results.Text("Token não pertence ao CPF consultado", "text/plain", statusCode: 403);
                var conta = Conta(e, cpf);
                return Http.Json(Enumerable.Range(1, Math.Clamp(conta.Nivel, 1, 3)).Select(n => new { id = n.ToString(), dataAtualizacao = new DateTime(2024, 3, 1).AddMonths(n * 4) }).ToList());
            }
        });
    }
}
