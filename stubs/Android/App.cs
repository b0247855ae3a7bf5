// Stand-in for Mono.Android's activity (Android.App.Activity, ActivityAttribute, Android.OS.Bundle with its
// string extras) and MonoGame Android's AndroidGameActivity. The host's part is done by Launcher.cs: it makes
// the launcher activity and calls its lifecycle.
using System;
using System.Collections.Generic;
using Android.App;
using Microsoft.Xna.Framework;

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ICollection<string> KeySet() { return values.Keys; }
        public object Get(string key) { return values.GetValueOrDefault(key); }
        public string GetString(string key) { return Get(key) as string; }
        public void PutString(string key, string value) { values[key] = value; }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        /// <summary>The lifecycle calls made so far, in order, as "OnCreate", "OnResume" and so on.</summary>
        public readonly System.Collections.Generic.List<string> Lifecycle = new System.Collections.Generic.List<string>();

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { Lifecycle.Add("OnCreate"); }
        protected virtual void OnResume() { Lifecycle.Add("OnResume"); }
        protected virtual void OnPause() { Lifecycle.Add("OnPause"); }
        protected virtual void OnDestroy() { Lifecycle.Add("OnDestroy"); }

        /// <summary>Runs the action at once, on the caller's thread.</summary>
        public void RunOnUiThread(Action action) { action(); }

        // The host's calls.
        public void PerformCreate(Android.OS.Bundle state) { OnCreate(state); }
        public void PerformResume() { OnResume(); }
        public void PerformPause() { OnPause(); }
        public void PerformDestroy() { OnDestroy(); }
    }

    /// <summary>In Android.App, which code naming Game by its full name imports.</summary>
    public static class GameActivityExtension
    {
        static AndroidGameActivity activity;

        extension(Game)
        {
            /// <summary>The activity showing the game.</summary>
            public static AndroidGameActivity Activity
            {
                get { return activity; }
                set { activity = value; }
            }
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        /// <summary>
        /// Stands in for SetContentView with the game's view: the game's window is the view, and its
        /// activation, deactivation and exit drive the activity's resume and pause.
        /// </summary>
        public void SetContentView(Game game)
        {
            Game.Activity = this;
            game.Activated += (s, e) => PerformResume();
            game.Deactivated += (s, e) => PerformPause();
        }
    }
}
