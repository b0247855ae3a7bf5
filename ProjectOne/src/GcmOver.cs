/*
 * Turns cloud push messages into an in-game dialog plus a status-bar notification.
 * MyBroadcastReceiver routes registration, receive and retry broadcasts to GcmService. On
 * registration the service stores its id and itself as Instance, then subscribes the device to a
 * notification hub under one tag equal to the current language. Changing language later repeats
 * that subscription under the new tag.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Provider;
using Android.Runtime;
using Android.Net;
using Android.Widget;
using WindowsAzure.Messaging;
using Gcm;
using System.Linq;
using System.Text.RegularExpressions;

namespace ProjectOne
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new[] { "pelrilor.doom_and_destiny" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new[] { "pelrilor.doom_and_destiny" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new[] { "pelrilor.doom_and_destiny" })]
    public class MyBroadcastReceiver : GcmBroadcastReceiverBase<GcmService>
    {
        public static string[] SENDER_IDS = { "YOUR_GCM_SENDER_ID" };

        public const string TAG = "MyBroadcastReceiver-GCM";
    }

    [Service] 
    public class GcmService : GcmServiceBase
    {
        /// <summary>
        /// Set in OnRegistered; until then it is null, and the language setter's call through it
        /// fails inside its empty catch.
        /// </summary>
        public static GcmService Instance;

		/// <summary>
		/// While this stays empty, initChannel returns without touching the hub.
		/// </summary>
		static string _language = "";

		public static String language
		{
			get
			{
			    return _language;
			}
			set
			{
				// Re-registering runs only on an actual change, so assigning the same language
				// again makes no hub calls.
				if (_language != value)
				{
					_language = value;
					try {
						Instance.onChannelChanged ();
					} catch{
					}
				}
			}
		}

        protected override void OnError(Context context, string errorId)
        {
            Log.Info(MyBroadcastReceiver.TAG, string.Format("error: {0}", errorId));
        }

        protected override void OnUnRegistered(Context context, string registrationId)
        {
            Log.Info(MyBroadcastReceiver.TAG, string.Format("not registered: {0}", registrationId));
        }

        public static string RegistrationID { get; private set; }

		private NotificationHub Hub { get; set; }

		public GcmService() : base(MyBroadcastReceiver.SENDER_IDS)
        {
            Log.Info(MyBroadcastReceiver.TAG, "GcmService() constructor");
        }

		/// <summary>
		/// Removes every hub registration of this device, then registers it again with the language
		/// as its only tag, so the device is subscribed only under the current language; failures
		/// of either hub call are swallowed.
		/// </summary>
		void initChannel(Context context)
		{
			if (language == "") {
				return;
			}

			Hub = new NotificationHub ("doandehub", "Endpoint=sb://notifications-ns.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY", context);

			try {
				Hub.UnregisterAll (RegistrationID);
			} catch (System.Exception) {

			}

			List<string> tagsList = new List<string> ();
			tagsList.Add (language);
			string[] tagsArray = tagsList.ToArray ();

			try {
				Hub.Register (RegistrationID, tagsArray);
			} catch (System.Exception) {

			}
		}

		public void onChannelChanged()
		{
			try {
				// The game activity supplies the context because this can run from the language
				// setter, where no callback context exists.
				initChannel (Microsoft.Xna.Framework.Game.Activity);
			} catch (System.Exception) {

			}
		}

        protected override async void OnRegistered(Context context, string registrationId)
        {
			// Both must be set before initChannel, which reads RegistrationID, and before any
			// later language change, which reaches initChannel through Instance.
			RegistrationID = registrationId;
			Instance = this;

			initChannel(context);
        }

        protected override void OnMessage(Context context, Intent intent)
        {
            var builder = new StringBuilder();
            if (intent != null && intent.Extras != null)
            {
                foreach (var key in intent.Extras.KeySet())
                    builder.AppendLine(key + "=" + intent.Extras.Get(key).ToString());
            }
            var msg = intent.Extras.GetString("msg");

            // Each pattern takes the text after its marker's opening bracket up to the next
            // closing bracket; for example msg T[Hi]M[Sale]L[x] yields title Hi, message Sale and
            // link x.
            if (msg != null)
            {
                // A missing T, M or L marker gives an empty value, and a message must carry all
                // three or nothing is shown.
                var title = Regex.Match(msg, @"T\[([^\]]+)").Groups[1].Value;
                var message = Regex.Match(msg, @"M\[([^\]]+)").Groups[1].Value;
                var link = Regex.Match(msg, @"L\[([^\]]+)").Groups[1].Value;

                if (title != "" && message != "" && link != "")
                {
                    createNotification(title, message, link);
                }
            }
        }

        /// <summary>
        /// The Go button opens the link through a view intent and Close only dismisses; Show is
        /// posted with RunOnUiThread because Android dialogs must be shown on the UI thread.
        /// </summary>
        private static void createUIAlert(string title, string desc, string link)
        {
            var alert = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
            alert.SetTitle(title);
            alert.SetMessage(desc);
			alert.SetPositiveButton("Go!", delegate (object senderAlert, DialogClickEventArgs args) 
            {
                var uri = Android.Net.Uri.Parse(link);
                var intent = new Intent(Intent.ActionView, uri);

                var pendingIntent = PendingIntent.GetActivity(Microsoft.Xna.Framework.Game.Activity, 0, intent, 0);

                pendingIntent.Send();
            });

			alert.SetNegativeButton("Close", delegate (object senderAlert, DialogClickEventArgs args) {
			});

			Microsoft.Xna.Framework.Game.Activity.RunOnUiThread(() => {
				alert.Show();
			});
        }

        private void createNotification(string title, string desc, string link)
        {
            // A failure to show the dialog is ignored so the status-bar notification below is
            // still posted.
            try
            {
                createUIAlert(title, desc, link);
            }
            catch
            {
            }

            var notificationManager = this.GetSystemService(Context.NotificationService) as NotificationManager;

            var notification = new Notification(17301647, title);

            // AutoCancel removes the notification once tapped; ShowLights asks the device to flash
            // its notification light.
            notification.Flags = NotificationFlags.AutoCancel;
            notification.Flags |= NotificationFlags.ShowLights;

            var uri = Android.Net.Uri.Parse(link);
            var intent = new Intent(Intent.ActionView, uri);
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);

            // The fixed id 1 passed to Notify means each new message replaces the previous
            // notification instead of adding another.
            notification.SetLatestEventInfo(this, title, desc, pendingIntent);

            // Send the notification.
            notificationManager.Notify(1, notification);
        }
    }
}
