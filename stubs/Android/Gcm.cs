// Stand-in for the GCM client (Gcm: GcmClient, GcmBroadcastReceiverBase, GcmServiceBase) and Azure's
// notification hub (WindowsAzure.Messaging.NotificationHub). No service is reached: Register answers at once
// with a registration id, and Push hands a message, each through the program's broadcast receiver as the host
// would; the hub keeps the registrations it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Gcm
{
    public static class GcmClient
    {
        public const string RegistrationAction = "com.google.android.c2dm.intent.REGISTRATION";
        public const string MessageAction = "com.google.android.c2dm.intent.RECEIVE";

        /// <summary>The sender ids of each registration asked for.</summary>
        public static readonly List<string[]> Registered = new List<string[]>();

        public static void Register(Context context, params string[] senderIds)
        {
            Registered.Add(senderIds);
            Deliver(context, new Intent(RegistrationAction).PutExtra("registration_id", "registration-" + Registered.Count));
        }

        /// <summary>The host's call: a push message with the text in its "msg" extra.</summary>
        public static void Push(Context context, string msg)
        {
            Deliver(context, new Intent(MessageAction).PutExtra("msg", msg));
        }

        /// <summary>
        /// Hands the intent to the broadcast receiver of the context's program; the host logs a failure of the
        /// receiver.
        /// </summary>
        static void Deliver(Context context, Intent intent)
        {
            Type receiver = context.GetType().Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<BroadcastReceiverAttribute>() != null);
            try
            {
                ((BroadcastReceiver)Activator.CreateInstance(receiver)).OnReceive(context, intent);
            }
            catch (Exception e)
            {
                Console.WriteLine("E/GcmClient: " + e.Message);
            }
        }
    }

    public abstract class GcmBroadcastReceiverBase<T> : BroadcastReceiver where T : GcmServiceBase, new()
    {
        public override void OnReceive(Context context, Intent intent)
        {
            new T().HandleIntent(context, intent);
        }
    }

    public abstract class GcmServiceBase : Context
    {
        protected GcmServiceBase(params string[] senderIds) { }

        internal void HandleIntent(Context context, Intent intent)
        {
            if (intent.Action == GcmClient.RegistrationAction)
                OnRegistered(context, intent.Extras.GetString("registration_id"));
            else
                OnMessage(context, intent);
        }

        protected abstract void OnMessage(Context context, Intent intent);
        protected abstract void OnError(Context context, string errorId);
        protected abstract void OnRegistered(Context context, string registrationId);
        protected abstract void OnUnRegistered(Context context, string registrationId);
    }
}

namespace WindowsAzure.Messaging
{
    public class NotificationHub
    {
        /// <summary>Each registration made on a hub, in order: the device's registration id and its tags.</summary>
        public static readonly List<(string RegistrationId, string[] Tags)> Registrations = new List<(string, string[])>();

        public NotificationHub(string notificationHubPath, string connectionString, Context context) { }

        public void Register(string registrationId, params string[] tags)
        {
            Registrations.Add((registrationId, tags));
        }

        /// <summary>The list above is a record of the registrations made, so nothing is taken from it.</summary>
        public void UnregisterAll(string registrationId) { }
    }
}
