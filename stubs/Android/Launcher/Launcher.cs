// Stand-in for the Android host's launcher, compiled into the game's program as its Main: it makes the
// activity marked MainLauncher, creates it (which runs the game until its window closes), then pauses
// and destroys it.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

static class AndroidHost
{
    static void Main(string[] args)
    {
        Type type = Assembly.GetExecutingAssembly().GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (Activity)Activator.CreateInstance(type);
        activity.PerformCreate(null);
        activity.PerformPause();
        activity.PerformDestroy();
    }
}
