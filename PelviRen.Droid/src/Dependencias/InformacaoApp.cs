/*
 * Reports app details to shared code. The version string comes from Xamarin.Essentials AppInfo,
 * and the last-build value is read from the first AssemblyMetadataAttribute on the executing
 * assembly.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Java.Lang;
using System.Reflection;

namespace PelviRen.Droid.Dependencias
{
    public class InformacaoApp : Object, PelviRen.Dependencias.IInformacaoApp
    {
        private readonly Activity _contextActivity;

        public InformacaoApp(Activity contextActivity)
        {
            this._contextActivity = contextActivity;
        }

        public string ObtemVersao()
        {
            return Xamarin.Essentials.AppInfo.VersionString;
        }

        public string ObtemDataUltimoBuild()
        {
            // The attribute's key is not checked. If the assembly carries no such attribute,
            // indexing element 0 throws.
            var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyMetadataAttribute), false);
            return (attributes[0] as AssemblyMetadataAttribute).Value;
        }
    }
}
