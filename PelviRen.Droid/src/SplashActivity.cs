/*
 * Launcher activity that shows the splash layout for one second and then starts MainActivity. It
 * forwards any extras from the launching intent, so data delivered to the app still reaches the
 * main screen. NoHistory drops the splash from the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using System;
using System.Threading.Tasks;

namespace PelviRen.Droid
{
    [Activity(
       Label = "DrataDex",
       Icon = "@drawable/icon",
       Theme = "@style/Theme.Splash",
       MainLauncher = true,
       NoHistory = true,
       LaunchMode = LaunchMode.SingleTop,
       ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation,
       ScreenOrientation = ScreenOrientation.Portrait
   )]
    public class SplashActivity : Activity
    {
        /// <summary>
        /// OnCreate is async void, so the one-second wait does not block the UI thread. Any failure
        /// is written to the console and rethrown.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            try
            {
                SetContentView(Resource.Layout.SplashPage);

                Intent intent = new Intent(this, typeof(MainActivity));



                if (Intent.Extras != null)
                {
                    intent.PutExtras(Intent.Extras);
                }

                await Task.Delay(1000);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("Falha ao ininiciar: " + ex.Message);
                throw;
            }
        }
    }
}
