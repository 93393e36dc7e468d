// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes,
// written from the app's callers (Telemetria, TDBaseViewModel, LoginBaseViewModel and a few pages):
// events and errors are written to the console's error stream (so they stay apart from the screen the
// host prints on standard output) instead of being sent to App Center.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    internal static class Registro
    {
        internal static void Escreve(string tipo, string texto, IDictionary<string, string> properties)
        {
            var props = properties == null || properties.Count == 0
                ? string.Empty
                : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Console.Error.WriteLine($"[AppCenter {tipo}] {texto}{props}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            Registro.Escreve("Analytics", name, properties);
        }

        public static Task<bool> IsEnabledAsync()
        {
            return Task.FromResult(true);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            Registro.Escreve("Crashes", exception?.GetType().Name + ": " + exception?.Message, properties);
        }
    }
}
