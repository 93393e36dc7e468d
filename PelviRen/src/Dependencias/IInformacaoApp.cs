/*
 * Exposes the app version and last build date, both as strings.
 */
namespace PelviRen.Dependencias
{
    public interface IInformacaoApp
    {
        string ObtemVersao();
        string ObtemDataUltimoBuild();
    }
}
