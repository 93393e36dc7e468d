/*
 * Opens this app's details page in the system settings by aiming an application-details intent at
 * a package URI built from the app's own package name.
 */
using Android.Content;
using Android.Runtime;
using Java.Util;
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace PelviRen.Droid.Helpers
{
    public class SettingsHelper: PelviRen.Helpers.ISettingsHelper
    {
        public void OpenAppSettings()
        {
            Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
            // NewTask is required because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            Android.Net.Uri uri = Android.Net.Uri.FromParts("package", Android.App.Application.Context.PackageName, null);


            intent.SetData(uri);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
