/*
 * Locks the screen orientation of the activity given at construction, which AndroidInitializer
 * supplies as MainActivity. It sets RequestedOrientation to landscape or portrait, which holds
 * until another call changes it.
 */
using Android.App;
using Android.Content.PM;

namespace PelviRen.Droid.Dependencias
{
    public class OrientationHandlerDroid : PelviRen.Dependencias.IOrientationHandler
    {
        private readonly Activity _contextActivity;

        public OrientationHandlerDroid(Activity contextActivity)
        {
            this._contextActivity = contextActivity;
        }

        public void ForceLandscape()
        {
            _contextActivity.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            _contextActivity.RequestedOrientation = ScreenOrientation.Portrait;
        }
    }
}
