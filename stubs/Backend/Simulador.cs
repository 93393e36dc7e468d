// Stand-in for the back end's simulator API (/std/api/v1.0) and the /api services (PagTesouro,
// curves, parameters, custody agents, Renda+ calculations and reports).
namespace Backend;

public static class Simulador
{
    public static void Mapear(WebApplication app, Estado e)
    {
    }
}
