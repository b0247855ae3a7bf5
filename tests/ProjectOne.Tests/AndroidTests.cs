/*
 * Tests of the game's Android-side services running on the host stubs: analytics calls reaching
 * JNI, push registration and push messages, interstitial ads, and zip backup and restore in the
 * storage folder. One StartFixture per class logs an analytics event, then sets Game.Activity and
 * starts the activity's services, so every test begins with the services already running. The
 * stubs keep what they see in static lists that only grow (JNIEnv.Calls, AlertDialog.Shown,
 * NotificationManager.Posted, NotificationHub.Registrations), so the tests read the last entries
 * or compare counts taken before and after an action.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Gms.Ads;
using Android.Runtime;
using Gcm;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RPG;
using SkydriveSupport;
using WindowsAzure.Messaging;

namespace ProjectOne.Tests
{
    /// <summary>An analytics event logged before the start, then the activity's start on the Android host stand-in.</summary>
    public class StartFixture
    {
        /// <summary>
        /// JNI call count read right after the early event and before StartServices; the first test
        /// expects 0, so an event logged before the start must not reach JNI.
        /// </summary>
        public readonly int CallsBeforeInit;
        public readonly MainActivity Activity = new MainActivity();

        /// <summary>
        /// The order matters: the event is logged before Game.Activity is set and before the
        /// services start, which is the case the analytics test checks.
        /// </summary>
        public StartFixture()
        {
            Flurry.LogAnalyticEvent("Early", new KeyValuePair<string, string>("a", "b"));
            CallsBeforeInit = JNIEnv.Calls.Count;
            Game.Activity = Activity;
            Activity.StartServices();
        }
    }

    [Collection("game")]
    public class AndroidTests : IClassFixture<StartFixture>
    {
        readonly StartFixture start;

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test: the
        /// scene stack is emptied and the language is set back to English, because a test may
        /// switch it through Scene_Language.
        /// </summary>
        public AndroidTests(StartFixture start)
        {
            this.start = start;
            Globals.clear_stack();
            Preferences.instance.language = "en";
            Vocab.Load("en");
        }

        /// <summary>
        /// Formats the last calls as method(args) and drops the class part of the kept
        /// "class.method" name, so a logEvent call with the argument Activated reads
        /// "logEvent(Activated)".
        /// </summary>
        static IEnumerable<string> JniCalls(int last) =>
            JNIEnv.Calls.TakeLast(last).Select(c => c.Method.Split('.').Last() + "(" + string.Join(",", c.Args) + ")");

        /// <summary>
        /// The newest hub registration as "id:tag1,tag2", so one comparison checks both the id and
        /// its language tags.
        /// </summary>
        static string LastRegistration => NotificationHub.Registrations.Last().RegistrationId + ":" +
            string.Join(",", NotificationHub.Registrations.Last().Tags);

        static void Write(string name, string text)
        {
            using var w = new StreamWriter(FileTools.OpenStreamWrite(name, FileMode.Create));
            w.Write(text);
        }

        static string Read(string name) => File.ReadAllText(FileTools.Saves.getWinPath(name));

        [Fact]
        public void Analytics_SessionAndEventsReachJni_EventBeforeInitIsDropped()
        {
            // Only the four calls made by PerformResume are compared, in order, and the session
            // start's first argument must be the activity object itself.
            Assert.Equal(0, start.CallsBeforeInit);
            start.Activity.PerformResume();
            Assert.Equal(new[] { "onStartSession(ProjectOne.MainActivity,YOUR_FLURRY_FREE_APP_KEY)", "setUserId()",
                "setVersionName(1.0)", "logEvent(Activated)" }, JniCalls(4));
            Assert.Same(start.Activity, JNIEnv.Calls[^4].Args[0]);
            start.Activity.PerformPause();
            Assert.Equal(new[] { "logEvent(Deactivated)" }, JniCalls(1));
        }

        [Fact]
        public void Push_RegistrationTagsTheLanguage_ALanguageChangeRegistersAgain()
        {
            Assert.Equal(new[] { "YOUR_GCM_SENDER_ID" }, GcmClient.Registered.Last());
            Assert.Equal(GcmService.RegistrationID + ":en", LastRegistration);

            // Down and then Enter in the language scene pick Italian; after each key comes an
            // update with no key down, so every key gives its own press and release.
            Globals.scene_stack_push(new Scene_Language(false));
            foreach (var k in new[] { Keys.Down, Keys.Enter })
            {
                Globals.Update(new KeyboardState(k));
                Globals.Update(new KeyboardState());
            }
            Assert.Equal(GcmService.RegistrationID + ":it", LastRegistration);
        }

        [Fact]
        public void Push_MarkedMessageShowsAlertAndNotification_UnmarkedShowsNothing()
        {
            // A message that carries T[], M[] and L[] is expected to give one dialog and one
            // notification, and the notification's content intent carries the link.
            GcmClient.Push(start.Activity, "T[Event]M[Double gold today]L[http://example.org/news]");
            Assert.Equal(("Event", "Double gold today"), AlertDialog.Shown.Last());
            var posted = NotificationManager.Posted.Last();
            Assert.Equal(("Event", "Double gold today"), (posted.Title, posted.Text));
            Assert.Equal("http://example.org/news", posted.ContentIntent.Intent.Data.ToString());

            // Plain text with no markers must add neither a dialog nor a notification; counts are
            // compared because the lists are shared by all tests.
            int shown = AlertDialog.Shown.Count, count = NotificationManager.Posted.Count;
            GcmClient.Push(start.Activity, "Double gold today");
            Assert.Equal((shown, count), (AlertDialog.Shown.Count, NotificationManager.Posted.Count));

            // While the game's activity is not running, the notification is still posted.
            Game.Activity = null;
            // The finally block puts the activity back even if the push throws, so later tests
            // still find Game.Activity set.
            try { GcmClient.Push(start.Activity, "T[News]M[Servers back]L[http://example.org/]"); }
            finally { Game.Activity = start.Activity; }
            Assert.Equal(count + 1, NotificationManager.Posted.Count);
            Assert.Equal(("News", "Servers back"), (NotificationManager.Posted.Last().Title, NotificationManager.Posted.Last().Text));
        }

        [Fact]
        public void Ads_LoadedFailedAndClosedReachTheProvider()
        {
            // The listener of the last requested interstitial is driven by hand: a load sets
            // ready, a failure clears it, and a close requests one more ad.
            var ads = start.Activity.ads;
            var interstitial = InterstitialAd.Requested.Last();
            Assert.IsType<MyAdListener>(interstitial.AdListener);
            interstitial.AdListener.OnAdLoaded();
            Assert.True(ads.ready);
            interstitial.AdListener.OnAdFailedToLoad(new LoadAdError(3, "No fill"));
            Assert.False(ads.ready);
            int requested = InterstitialAd.Requested.Count;
            interstitial.AdListener.OnAdClosed();
            Assert.Equal(requested + 1, InterstitialAd.Requested.Count);
        }

        [Fact]
        public void Zip_PacksFoldersAndOneFileUnderTheStorage_AndExtractsThemBack()
        {
            Write("Saves/slot1.sav", "one");
            Write("Saves/slot2.sav", "two");
            Write("Options.json", "{}");
            // The folder Missing does not exist, and the pack is expected to carry on without it;
            // the sources are deleted before the extract, so the reads can only see extracted
            // files.
            ZipTools.packFolders("Backup/saves.zip", new List<string> { "Saves", "Missing" });
            ZipTools.packFile("Backup/options.zip", "Options.json");
            FileTools.Saves.DeleteDirectory("Saves");
            FileTools.Saves.DeleteFile("Options.json");

            ZipTools.extractFile("Backup/saves.zip");
            ZipTools.extractFile("Backup/options.zip");
            Assert.Equal(new[] { "one", "two", "{}" }, new[] { "Saves/slot1.sav", "Saves/slot2.sav", "Options.json" }.Select(Read));
        }

        [Fact]
        public void Message_NeedsEveryMarker_InAnyOrder()
        {
            // The markers may come in any order and with other text between them.
            GcmClient.Push(start.Activity, "L[http://example.org/] M[Text] and T[Title]");
            Assert.Equal(("Title", "Text"), AlertDialog.Shown.Last());
            int shown = AlertDialog.Shown.Count;
            // Console output is captured while the incomplete messages (no L[], then an empty M[])
            // are pushed, so the test can check that no E/GcmClient line was written.
            var console = new StringWriter();
            var output = System.Console.Out;
            System.Console.SetOut(console);
            try
            {
                GcmClient.Push(start.Activity, "T[Title]M[Text]");
                GcmClient.Push(start.Activity, "T[Title]M[]L[http://example.org/]");
            }
            finally { System.Console.SetOut(output); }
            Assert.Equal(shown, AlertDialog.Shown.Count);
            // The receiver does not fail on them.
            Assert.DoesNotContain("E/GcmClient", console.ToString());
        }

        [Fact]
        public void Language_SettingTheSameOneRegistersNothing()
        {
            int count = NotificationHub.Registrations.Count;
            GcmService.language = "en";
            // Setting the language it already has must not add a registration.
            Assert.Equal(count, NotificationHub.Registrations.Count);
        }

        [Fact]
        public void Extract_SkipsRootedAndParentEntries()
        {
            // Every entry with a parent segment is expected to be skipped, even In/../out4.txt,
            // which would resolve inside the folder; only In/ok.txt gets written, and no file with
            // out in its name may appear anywhere in the storage folder.
            using (var zip = new ZipOutputStream(FileTools.CreateFile("Backup/evil.zip")))
                foreach (var name in new[] { "../out1.txt", "..\\out2.txt", "In/../out4.txt", "In/ok.txt" })
                {
                    zip.PutNextEntry(new ZipEntry(name));
                    zip.Write(new byte[] { 65 });
                }
            ZipTools.extractFile("Backup/evil.zip");
            Assert.Equal("A", Read("In/ok.txt"));
            Assert.Empty(Directory.GetFiles(GameFixture.Storage, "*out*", SearchOption.AllDirectories));
        }
    }
}
