// Stand-in for Xamarin.Essentials' device members, written from the app's callers (App.xaml.cs,
// CalculadoraRendaFixaIntegration, UtilConexao, SimuladorResultadoViewModel, TDBaseViewModel,
// OrientadorPasso2ResultadoViewModel, the Browser.OpenAsync callers, and the Android head's
// InformacaoApp and AppTrackingTransparencyPermission). The device stood for is an Android phone
// online, with a fixed screen, every permission granted; what it would open in the browser or share
// is printed on standard output.
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Thrown by members that have no implementation on this platform.
    /// </summary>
    public class NotImplementedInReferenceAssemblyException : NotImplementedException
    {
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string nome;

        private DevicePlatform(string nome)
        {
            this.nome = nome;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => nome == other.nome;

        public override bool Equals(object obj) => obj is DevicePlatform outra && Equals(outra);

        public override int GetHashCode() => nome?.GetHashCode() ?? 0;

        public override string ToString() => nome ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public static class AppInfo
    {
        /// <summary>
        /// The version of the running program, which stands for the installed app.
        /// </summary>
        public static string VersionString =>
            (Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0)).ToString();
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>
        /// In pixels.
        /// </summary>
        public double Width { get; }

        public double Height { get; }

        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// A 1080 x 2340 pixel screen at density 2.75 (about 393 x 851 units).
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75);
    }

    public static class MainThread
    {
        public static bool IsMainThread => true;

        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"[Navegador] abre {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[Compartilhar] {request.Title} | {request.Subject} | {request.Text} | {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();

            public abstract void EnsureDeclared();

            public abstract bool ShouldShowRationale();
        }

        /// <summary>
        /// Every permission of this phone is granted.
        /// </summary>
        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => new (string, bool)[0];

            public override Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public override Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);

            public override void EnsureDeclared()
            {
            }

            public override bool ShouldShowRationale() => false;
        }

        public class StorageRead : BasePlatformPermission
        {
        }

        public class StorageWrite : BasePlatformPermission
        {
        }
    }
}
