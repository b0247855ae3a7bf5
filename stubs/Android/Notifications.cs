// Stand-in for Mono.Android's dialogs and notifications (Android.App: AlertDialog.Builder, Notification,
// NotificationManager, PendingIntent) and the service attributes (ServiceAttribute, IntentFilterAttribute).
// Nothing is drawn: dialogs shown and notifications posted are kept in lists and written to the console.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public string[] Actions { get; }
        public string[] Categories { get; set; }

        public IntentFilterAttribute(string[] actions) { Actions = actions; }
    }

    public class AlertDialog
    {
        /// <summary>The dialogs shown, as their title and message.</summary>
        public static readonly List<(string Title, string Message)> Shown = new List<(string, string)>();

        public class Builder
        {
            string title, message;

            public Builder(Context context) { }

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return this; }

            public void Show()
            {
                Shown.Add((title, message));
                Console.WriteLine("Dialog: " + title + ": " + message);
            }
        }
    }

    [Flags]
    public enum NotificationFlags
    {
        ShowLights = 1,
        AutoCancel = 16
    }

    public class Notification
    {
        public NotificationFlags Flags;
        public string TickerText, Title, Text;
        public PendingIntent ContentIntent;

        public Notification(int icon, string tickerText) { TickerText = tickerText; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }
    }

    public class NotificationManager
    {
        /// <summary>The notifications posted, in order.</summary>
        public static readonly List<Notification> Posted = new List<Notification>();

        public void Notify(int id, Notification notification)
        {
            Posted.Add(notification);
            Console.WriteLine("Notification: " + notification.Title + ": " + notification.Text);
        }
    }

    public class PendingIntent
    {
        public Intent Intent { get; private set; }

        /// <summary>As on the host, a null context fails.</summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags)
        {
            ArgumentNullException.ThrowIfNull(context);
            return new PendingIntent { Intent = intent };
        }

        /// <summary>Opening the intent's activity is the host's; nothing is opened here.</summary>
        public void Send() { }
    }
}
