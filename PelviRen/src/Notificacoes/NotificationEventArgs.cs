/*
 * Event data carrying the title and the message of a notification.
 */
using System;

namespace PelviRen.Notificacoes
{
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
