using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PelviRen.Droid.Dependencias
{
    /// <summary>
    /// Tracking transparency exists only on iOS, so Android reports it as always granted and never
    /// asks the user.
    /// </summary>
    public class AppTrackingTransparencyPermission : Permissions.BasePlatformPermission, PelviRen.Permissoes.IAppTrackingTransparencyPermission
    {
        public override Task<PermissionStatus> CheckStatusAsync()
        {
            //não faz nada porque a permisão de rastreio só é válida no iOS
            return Task.FromResult(PermissionStatus.Granted);
        }

        public override Task<PermissionStatus> RequestAsync()
        {
            //não faz nada porque a permisão de rastreio só é válida no iOS
            return Task.FromResult(PermissionStatus.Granted);
        }

        /// <summary>
        /// The remaining overrides only defer to the base class.
        /// </summary>
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions => base.RequiredPermissions;

        public override bool ShouldShowRationale()
        {
            return base.ShouldShowRationale();
        }

        public override void EnsureDeclared()
        {
            base.EnsureDeclared();
        }
    }
}
