using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PelviRen.Permissoes
{
    /// <summary>
    /// Permissão de rastreamento (App Tracking Transparency), pedida só no iOS.
    /// </summary>
    public interface IAppTrackingTransparencyPermission
    {
        Task<PermissionStatus> CheckStatusAsync();

        Task<PermissionStatus> RequestAsync();
    }
}
