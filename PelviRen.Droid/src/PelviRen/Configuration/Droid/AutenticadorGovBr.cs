/*
 * Receives the browser redirect at the end of web login. The intent filter matches the scheme from
 * AppSettings with the host retornologinunico. The Xamarin.Essentials callback base class passes
 * that URI back to the waiting WebAuthenticator, and NoHistory keeps this activity out of the back
 * stack.
 */
using Xamarin.Essentials;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;

namespace PelviRen.Configuration.Droid
{
    [Activity(NoHistory = true, LaunchMode = LaunchMode.SingleTop, Exported = true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
                  Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
                  DataScheme = AppSettings.ConfiguracoesCidadao.SchemaURLRetornaLogin,
                  DataHost = "retornologinunico")]
    public class AutenticadorGovBr : WebAuthenticatorCallbackActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
