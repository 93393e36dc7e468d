/*
 * Reports whether the user currently lets this app post notifications, using
 * NotificationManagerCompat on the application context. It only reads the setting and requests
 * nothing.
 */
using Android.App;
using AndroidX.Core.App;
using Java.Lang;

namespace PelviRen.Droid.Notificacoes
{
    public class NotificationsInterface : PelviRen.Notificacoes.INotificationsInterface
    {
        public bool registeredForNotifications()
        {
            var notificationManager = NotificationManagerCompat.From(Application.Context);

            // are notifications enabled ?
            var notificationsEnabled = notificationManager.AreNotificationsEnabled();
            

            return notificationsEnabled;
        }
    }
}
