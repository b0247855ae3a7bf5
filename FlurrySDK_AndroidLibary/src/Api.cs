/*
 * Calls the Java FlurryAgent static methods through raw JNI. init looks up the class and its
 * method IDs once and keeps the activity; each public method then calls one of those IDs, passing
 * its string argument as a new Java string. The other methods depend on the handles that init
 * stores, so init must run first. Every call after init goes through ExceptionSafe, which swallows
 * any failure.
 */
using System;
using Android.Runtime;
using Android.App;

namespace FlurrySDK_AndroidLibary
{
    public class Api
    {
        /// <summary>
        /// Class handle from FindClass; every method ID below is looked up against it.
        /// </summary>
        private static IntPtr _flurryClass;

        private static IntPtr _flurryOnStartSession;
        private static IntPtr _flurryOnEndSession;
        private static IntPtr _flurryLogEvent;
        private static IntPtr _flurrySetUserId;
        private static IntPtr _flurrySetVersion;

        /// <summary>
        /// Passed as the Context argument of onStartSession.
        /// </summary>
        static Activity activity;

        public static void init(Activity pactivity)
        {
            activity = pactivity;

            _flurryClass = JNIEnv.FindClass("com/flurry/android/FlurryAgent");
            // Each signature string must match the Java method exactly. init is not wrapped in
            // ExceptionSafe, so a failed lookup reaches the caller.
            _flurryOnStartSession = JNIEnv.GetStaticMethodID(_flurryClass, "onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V");
            _flurryOnEndSession = JNIEnv.GetStaticMethodID(_flurryClass, "onEndSession", "(Landroid/content/Context;)V");
            _flurryLogEvent = JNIEnv.GetStaticMethodID(_flurryClass, "logEvent", "(Ljava/lang/String;)V");
            _flurrySetUserId = JNIEnv.GetStaticMethodID(_flurryClass, "setUserId", "(Ljava/lang/String;)V");
            _flurrySetVersion = JNIEnv.GetStaticMethodID(_flurryClass, "setVersionName", "(Ljava/lang/String;)V");
        }

        /// <summary>
        /// fp is never read: only eventName is sent, matching the single-String logEvent signature.
        /// </summary>
        public static void LogEvent(string eventName, System.Collections.Generic.List<Models.Parameter> fp)
        {
            ExceptionSafe(() =>
            {
                Android.Runtime.JNIEnv.CallStaticVoidMethod(_flurryClass, _flurryLogEvent,
                                           new JValue(new Java.Lang.String(eventName)));
            });
        }

        public static void StartSession(string appkey)
        {
            ExceptionSafe(() =>
            {
                // Arguments follow the (Context, String) signature order, with the activity first
                // and then the app key.
                JNIEnv.CallStaticVoidMethod(_flurryClass, _flurryOnStartSession,
                                           new JValue(activity), new JValue(new Java.Lang.String(appkey)));
            });
        }

        public static void SetVersion(string gameVersion)
        {
            ExceptionSafe(() =>
            {
                Android.Runtime.JNIEnv.CallStaticVoidMethod(_flurryClass, _flurrySetVersion,
                                           new JValue(new Java.Lang.String(gameVersion)));
            });
        }

        public static void SetUserId(string user_id)
        {
            ExceptionSafe(() =>
            {
                JNIEnv.CallStaticVoidMethod(_flurryClass, _flurrySetUserId,
                                           new JValue(new Java.Lang.String(user_id)));
            });
        }

        /// <summary>
        /// Catches and discards every exception, so callers cannot tell whether a call failed.
        /// </summary>
        private static void ExceptionSafe(Action action)
        {
            try
            {
                action();
            }
            catch (System.Exception)
            {
            }
        }
    }
}
