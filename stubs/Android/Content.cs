// Stand-in for Mono.Android's Android.Content (Context, Intent with its extras, BroadcastReceiver and its
// attribute, DialogClickEventArgs), Android.Net.Uri and Android.Util.Log (written to the console).
using System;

namespace Android.Content
{
    public class Context
    {
        public const string NotificationService = "notification";

        /// <summary>The notification manager; no other system service is stood in for.</summary>
        public object GetSystemService(string name)
        {
            // Any other service name gives null in this stub; on Android, GetSystemService returns
            // the matching system service for each known name.
            return name == NotificationService ? new Android.App.NotificationManager() : null;
        }
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public Android.OS.Bundle Extras { get; private set; }

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) : this(action) { Data = uri; }

        public Intent PutExtra(string name, string value)
        {
            Extras = Extras ?? new Android.OS.Bundle();
            Extras.PutString(name, value);
            return this;
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public string Permission { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public override string ToString() { return text; }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Info(string tag, string msg) { Console.WriteLine("I/" + tag + ": " + msg); }
    }
}
