/*
 * Reports whether internet access is available, returning true at once when a mock setting is on.
 */
using PelviRen.DadosLocais;
using Xamarin.Essentials;

namespace PelviRen.Utils
{
    public static class UtilConexao
    {
        public static bool ConexaoInternetAtiva(IDadosSettings dadosSettings = null)
        {
            if (dadosSettings != null && dadosSettings.IsMockLigado())
                return true;
            try
            {
                NetworkAccess access = Connectivity.NetworkAccess;
                // Only NetworkAccess.Internet counts as connected, and other states such as
                // ConstrainedInternet return false.
                return access.IsIn(NetworkAccess.Internet);
            }
            catch (NotImplementedInReferenceAssemblyException)
            {
                // Xamarin.Essentials throws this when run without a platform implementation, for
                // example in unit tests, so the app is treated as connected.
                return true;
            }
        }
    }
}
