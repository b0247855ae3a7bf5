// Stand-in for the Android host's launcher, compiled into the game's program as its Main: it makes the
// activity marked MainLauncher, creates it (which runs the game until its window closes), then pauses
// and destroys it. With --push "T[title]M[text]L[link]" it hands the running program that push message
// a few seconds after the start, as the host delivers one.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;

static class AndroidHost
{
    static void Main(string[] args)
    {
        Type type = Assembly.GetExecutingAssembly().GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        var activity = (Activity)Activator.CreateInstance(type);
        int push = Array.IndexOf(args, "--push") + 1;
        if (push > 0 && push < args.Length)
            new Thread(() => { Thread.Sleep(3000); Gcm.GcmClient.Push(activity, args[push]); }) { IsBackground = true }.Start();
        activity.PerformCreate(null);
        activity.PerformPause();
        activity.PerformDestroy();
    }
}
