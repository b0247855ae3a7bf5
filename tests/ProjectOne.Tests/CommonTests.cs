/*
 * Unit tests of the shared Common code: logs, the scheduler and its clock, running statistics, the
 * text and binary dictionary, task helpers, HTTP requests with a timeout, coroutines, the file
 * managers and the zip manager. Tests that touch disk work in a TempFolder, a fresh folder in the
 * system temp path that is deleted on dispose; the isolated-storage test uses a uniquely named
 * root instead. Several tests set static state first (Time.frames, Time.systemClock,
 * ExceptionSupport.UncaughtTaskExceptionHandler) and then rely on it, and the handler is put back
 * to null in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common;

namespace ProjectOne.Tests
{
    /// <summary>
    /// A folder with a new GUID in its name for each instance, so tests never share files; Dispose
    /// ignores an IOException and leaves the folder in place rather than fail the test.
    /// </summary>
    public class TempFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p1test_" + Guid.NewGuid().ToString("N"));
        public TempFolder() { Directory.CreateDirectory(Path); }
        public void Dispose() { try { Directory.Delete(Path, true); } catch (IOException) { } }
    }

    public class LogTests
    {
        [Fact]
        public void Log_WritesBufferedEntriesAndReadsThemBackNewestFirst()
        {
            using var tmp = new TempFolder();
            var log = new Log(new FileManager_StorageFolder(tmp.Path), "logs/app.log");
            log.log("first");
            log.error("broken", new Exception("why"));
            // One log call and one error call give three buffered entries, so the error adds two.
            // Reading back first flushes the buffer and then returns lines newest first: the error
            // line that ends with the exception message comes first and the GENERAL line comes
            // last.
            Assert.Equal(3, log._buffer.Count);
            var lines = log.readDataFromFile();
            Assert.Empty(log._buffer);
            Assert.Equal(3, lines.Count);
            Assert.StartsWith("ERROR: <", lines[0]);
            Assert.EndsWith("why\n", lines[0]);
            Assert.StartsWith("GENERAL: <", lines[2]);
        }

        [Fact]
        public void Log_TextModeWithoutCategoryAndFreshStart()
        {
            using var tmp = new TempFolder();
            var fm = new FileManager_StorageFolder(tmp.Path);
            File.WriteAllText(System.IO.Path.Combine(tmp.Path, "t.log"), "old\n");
            // With these three flags off, the existing file is expected to be gone as soon as the
            // log is built, and logToFile writes the bare text and a newline; \r is stripped so
            // the check holds with either line ending.
            var log = new Log(fm, "t.log", false, false, false);
            Assert.False(fm.FileExists("t.log"));
            log.logToFile("plain");
            Assert.Equal("plain\n", File.ReadAllText(System.IO.Path.Combine(tmp.Path, "t.log")).Replace("\r", ""));
        }

        [Fact]
        public void Log_FlushesAtTwentyEntriesAndRotatesPastMaxSize()
        {
            using var tmp = new TempFolder();
            var fm = new FileManager_StorageFolder(tmp.Path);
            var log = new Log(fm, "big.log", false, false, true);
            // Nineteen entries stay in memory and the twentieth triggers the flush that creates
            // the file. A single entry of 600 × 1024 = 614400 characters then passes the size
            // limit, and the file is expected to move to big_old.log, leaving no big.log.
            for (int i = 0; i < 19; i++) log.log("x");
            Assert.False(fm.FileExists("big.log"));
            log.log("x");
            Assert.True(fm.FileExists("big.log"));
            log.logToFile(new string('y', 600 * 1024));
            Assert.False(fm.FileExists("big.log"));
            Assert.True(fm.FileExists("big_old.log"));
        }

        [Fact]
        public void MemoryAndNullLogs_KeepNothingOnDisk()
        {
            // MemoryLog keeps nothing after Flush and Close, and NullLog does not buffer even an
            // error.
            var mem = new MemoryLog();
            mem.log("kept");
            mem.Flush();
            mem.Close();
            Assert.Empty(mem._buffer);
            var nul = new NullLog();
            nul.error("dropped", new Exception());
            nul.Close();
            Assert.Empty(nul._buffer);
        }
    }

    public class SchedulerTests
    {
        [Fact]
        public void Scheduler_RunsDueTasksOnlyWhenStartedAndEveryPeriod()
        {
            Time.frames = Time.refresh_frames;
            var scheduler = new Scheduler(0);
            int runs = 0, once = 0;
            scheduler.Schedule(new ScheduledTask("loop", () => runs++, -10, 1000));
            // Nothing runs before Start. By the second update after Start, "once" and "loop" have
            // each run one time; the third update brings no further run of either, "loop" because
            // of its period of 1000 and "once" because its period is 0. While paused, Request
            // still runs a task by name straight away.
            scheduler.Schedule(new ScheduledTask("once", () => once++, -20, 0));
            Time.systemClock.Update();
            scheduler.Update();
            Assert.Equal(0, runs + once);
            scheduler.Start();
            scheduler.Update();
            Assert.Equal(1, once);
            scheduler.Update();
            Assert.Equal(1, runs);
            scheduler.Update();
            Assert.Equal(1, runs);
            Assert.Equal(1, once);
            scheduler.Pause();
            scheduler.Request("loop");
            Assert.Equal(2, runs);
        }

        [Fact]
        public void ScheduledTask_RetriesOnFailureOnlyWithRetryDelay()
        {
            Time.systemClock.Update();
            // With a retry delay of 5, a failed run (the function returns false) leaves the task
            // in Retrying and not terminated; without a retry delay, one failed run terminates it.
            var retrying = new ScheduledTask("r", o => false, 0, 0, 5);
            retrying.Start();
            retrying.Execute();
            Assert.Equal(ScheduledTask.State.Retrying, retrying.state);
            Assert.False(retrying.terminated);
            var oneShot = new ScheduledTask("f", o => false, 0, 0);
            oneShot.Start();
            oneShot.Execute();
            Assert.True(oneShot.terminated);
        }

        [Fact]
        public void Clock_CompensationPutsItBehind()
        {
            // A clock built with 3600 must read one hour behind system time after Update, within a
            // second either way; Compensate subtracts the same hour, and a clock built with 0
            // leaves the time unchanged.
            var clock = new Clock(3600);
            clock.Update();
            Assert.InRange((DateTimeOffset.Now - clock.Now).TotalSeconds, 3599, 3601);
            var t = DateTimeOffset.Now;
            Assert.Equal(t.AddHours(-1), clock.Compensate(t));
            Assert.Equal(t, new Clock(0).Compensate(t));
        }
    }

    public class StatisticalTests
    {
        [Fact]
        public void Statistical_MeanDeviationAndDiscordancy()
        {
            var s = new Statistical();
            Assert.True(double.IsNaN(s.mean));
            // Worked numbers: the eight values sum to 40, so the mean is 5; the squared deviations
            // 9,1,1,1,0,0,4,16 sum to 32, and 32 / 8 = 4 gives a deviation of 2; Discordancy(8) is
            // (8 − 5) / 2 = 1.5. Before any value the mean is NaN.
            foreach (var v in new[] { 2.0, 4, 4, 4, 5, 5, 7, 9 }) s.addMeasure(v);
            Assert.Equal(5, s.mean, 6);
            Assert.Equal(2, s.dev, 6);
            Assert.Equal(1.5, s.Discordancy(8), 6);
            Assert.Equal(8, s.sample_count);
        }
    }

    public class LocalDictionaryTests
    {
        [Fact]
        public void LocalDictionary_TextAndBinaryRoundTrip()
        {
            // Text format: a key line, then its values on lines indented by a tab or by spaces,
            // and a blank line between entries; the key "my key" is then found as "mykey".
            var text = "title\n\tHello\n        World\n\nmy key\n\t1\n\ttrue\n";
            var d = new LocalDictionary(new StringReader(text));
            Assert.Equal(new[] { "Hello", "World" }, d["title"]);
            Assert.Equal(new[] { "1", "true" }, d["mykey"]);

            var ms = new MemoryStream();
            d.binary_write(new BinaryWriter(ms));
            ms.Position = 0;
            var back = new LocalDictionary(new BinaryReader(ms));
            Assert.Equal(d["title"], back["title"]);

            var sw = new StringWriter();
            back.text_write(sw);
            Assert.Equal(d["mykey"], new LocalDictionary(new StringReader(sw.ToString()))["mykey"]);

            // The index picks one of the key's values, and the ref target changes only when that
            // value parses: "1" gives 1 and "true" gives true, while "Hello" and the out-of-range
            // index 5 leave n at 1.
            int n = 7; bool b = false;
            back.TryGetInt("mykey", 0, ref n);
            back.TryGetBool("mykey", 1, ref b);
            Assert.Equal(1, n);
            Assert.True(b);
            back.TryGetInt("title", 0, ref n);
            back.TryGetInt("mykey", 5, ref n);
            Assert.Equal(1, n);
        }

        [Fact]
        public void LocalDictionary_RemapOnlyOnce()
        {
            // After remapping with the list a, b, the value "ba" is expected to read "! "; a
            // second remap of the same dictionary throws.
            var d = new LocalDictionary { ["k"] = new[] { "ba" } };
            d.remap(new List<char> { 'a', 'b' });
            Assert.Equal("! ", d["k"][0]);
            Assert.Throws<Exception>(() => d.remap(new List<char> { 'a' }));
        }
    }

    public class TaskSupportTests
    {
        [Fact]
        public void TaskSupport_SleepsAndExceptionSupportReportsFaults()
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            TaskSupport.Sleep(50);
            // The bound is 45 ms rather than 50 to allow for timer granularity.
            Assert.True(watch.ElapsedMilliseconds >= 45);

            var seen = new List<object>();
            // The handler throws on its first call, which brings the task's ArgumentException; a
            // second call is then expected with an AggregateException. HandleExceptions on a task
            // that completed without fault gives a cancelled task, so waiting on it throws.
            ExceptionSupport.UncaughtTaskExceptionHandler = o => { seen.Add(o); if (seen.Count == 1) throw new InvalidOperationException(); };
            try
            {
                Task.Run(() => throw new ArgumentException("bad")).HandleExceptions().Wait();
                Assert.Equal(2, seen.Count);
                Assert.IsType<ArgumentException>(seen[0]);
                Assert.IsType<AggregateException>(seen[1]);
                var ok = Task.CompletedTask.HandleExceptions();
                Assert.Throws<AggregateException>(() => ok.Wait());
                Assert.True(ok.IsCanceled);
            }
            finally { ExceptionSupport.UncaughtTaskExceptionHandler = null; }
        }
    }

    public class RequestInfoTests
    {
        /// <summary>
        /// Binding port 0 makes the system pick a free loopback port, which is read and then freed
        /// so HttpListener can take it.
        /// </summary>
        static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// Serves one request that waits delayMs and then answers "pong" plus the query string, and
        /// sends the GET through RequestInfo with the given timeout. The response callback can
        /// still be running after info.wait(), so the result is polled up to 100 × 50 ms = 5 s, and
        /// null means no callback finished in that time.
        /// </summary>
        static string Fetch(int delayMs, int timeout)
        {
            int port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            listener.BeginGetContext(ar =>
            {
                // Exceptions are swallowed, because one that escapes this thread-pool callback
                // would end the test process.
                try
                {
                    var ctx = listener.EndGetContext(ar);
                    Thread.Sleep(delayMs);
                    var body = Encoding.UTF8.GetBytes("pong " + ctx.Request.Url.Query);
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }, null);
            var info = new RequestInfo((HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{port}/ping?x=1"), 1);
            info.timeout = timeout;
            string result = null;
            // A WebException, such as the one from the aborted request, becomes "failed: "
            // followed by its status.
            info.BeginGetResponse(ar =>
            {
                try
                {
                    using var resp = ((RequestInfo)ar.AsyncState).request.EndGetResponse(ar);
                    result = new StreamReader(resp.GetResponseStream()).ReadToEnd();
                }
                catch (WebException e) { result = "failed: " + e.Status; }
            }, info);
            info.wait();
            for (int i = 0; i < 100 && result == null; i++) Thread.Sleep(50);
            return result;
        }

        [Fact]
        public void RequestInfo_GetsTheResponse()
        {
            Assert.Equal("pong ?x=1", Fetch(0, 5000));
            // With no timeout set, the request's own Timeout applies.
            Assert.Equal("pong ?x=1", Fetch(300, 0));
        }

        [Fact]
        public void RequestInfo_AbortsAfterTimeout()
        {
            // An answer delayed 1500 ms against a 200 ms timeout: the request is expected to be
            // aborted and reported as failed.
            Assert.StartsWith("failed", Fetch(1500, 200));
        }
    }

    public class CoroutineManagerTests
    {
        /// <summary>
        /// MoveNext returns true once and then false, counting its calls; after four updates the
        /// count is 2, so the manager stops calling a routine once it reports the end.
        /// </summary>
        class Steps : System.Collections.IEnumerator
        {
            public int moves;
            public object Current => null;
            public bool MoveNext() { return ++moves < 2; }
            public void Reset() { }
        }

        [Fact]
        public void CoroutineManager_PausesForItsTime_AndDropsFinishedRoutines()
        {
            Time.systemClock.Update();
            // The pause is stepped every 20 ms and the system clock is updated each time, since
            // the pause measures time on that clock; it must last about 300 ms, with 280 allowing
            // for the clock's steps.
            var pause = CoroutineManager.Pause(0.3f);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (pause.MoveNext())
            {
                Thread.Sleep(20);
                Time.systemClock.Update();
            }
            Assert.InRange(watch.ElapsedMilliseconds, 280, 5000);

            var routine = new Steps();
            CoroutineManager.Add(routine);
            for (int i = 0; i < 4; i++)
                CoroutineManager.Update();
            Assert.Equal(2, routine.moves);
        }
    }

    public class FileManagerTests
    {
        /// <summary>
        /// Runs one sequence on any FileManager under root: write and then append ("1" + "2" reads
        /// "12"), create, copy from a stream, size in bytes, pattern listings ("*.sav" finds one
        /// file, "*.*" two), subfolders, rename, delete a file, and finally delete root, which
        /// still holds files, so the delete must be recursive.
        /// </summary>
        static void Exercise(FileManager fm, string root)
        {
            using (var w = new StreamWriter(fm.OpenStreamWrite(root + "/a/one.sav", FileMode.Create))) w.Write("1");
            using (var w = new StreamWriter(fm.OpenStreamWrite(root + "/a/one.sav", FileMode.Append))) w.Write("2");
            using (var w = new StreamWriter(fm.CreateFile(root + "/a/two.txt"))) w.Write("two");
            fm.FileFromStream(root + "/b/three.sav", new MemoryStream(Encoding.UTF8.GetBytes("333")));
            using (var r = new StreamReader(fm.OpenStreamRead(root + "/a/one.sav"))) Assert.Equal("12", r.ReadToEnd());
            Assert.Equal(3, fm.GetFileSize(root + "/b/three.sav"));
            Assert.Equal(new[] { "one.sav" }, fm.GetFiles(root + "/a", "*.sav"));
            Assert.Equal(2, fm.GetFiles(root + "/a", "*.*").Length);
            Assert.Equal(new[] { "a", "b" }, fm.GetSubfolders(root, false).OrderBy(d => d));
            fm.RenameFile(root + "/a/one.sav", root + "/a/uno.sav", true);
            Assert.False(fm.FileExists(root + "/a/one.sav"));
            Assert.True(fm.FileExists(root + "/a/uno.sav"));
            fm.DeleteFile(root + "/a/two.txt");
            Assert.False(fm.FileExists(root + "/a/two.txt"));
            fm.DeleteDirectory(root);
            Assert.False(fm.DirectoryExists(root));
        }

        [Fact]
        public void StorageFolder_WritesReadsListsAndDeletes()
        {
            using var tmp = new TempFolder();
            var fm = new FileManager_StorageFolder(tmp.Path);
            Exercise(fm, "saves");
            fm.writeAllText("note.txt", new StringBuilder("note"));
            Assert.Equal("note", File.ReadAllText(System.IO.Path.Combine(tmp.Path, "note.txt")));
            // GetDirs on the temp path with the p1test_ pattern must list this test's folder;
            // names are compared without their paths.
            Assert.Contains(System.IO.Path.GetFileName(tmp.Path), new FileManager_StorageFolder(System.IO.Path.GetTempPath()).GetDirs("p1test_*").Select(System.IO.Path.GetFileName));
        }

        [Fact]
        public void IsolatedStorage_WritesReadsListsAndDeletes()
        {
            var fm = new FileManager_IsolatedStorage();
            // Isolated storage outlives the test, so a unique root keeps runs apart, and Exercise
            // deletes that root at the end.
            Exercise(fm, "p1test_" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void ZipManager_PacksAndExtractsSkippingOutsideEntries()
        {
            using var tmp = new TempFolder();
            var fm = new FileManager_StorageFolder(tmp.Path);
            fm.FileFromStream("pack/x.txt", new MemoryStream(new byte[] { 120 }));
            fm.FileFromStream("pack/pack/y.txt", new MemoryStream(new byte[] { 121 }));
            fm.FileFromStream("top.txt", new MemoryStream(new byte[] { 116 }));
            var zip = new ZipManager_SharpZipLib(fm);
            zip.packFolders("out.zip", new List<string> { "pack", "top.txt" }, true);
            // Three files of one byte each give an extracted size of 3, and the entries are listed
            // with forward slashes, the nested pack folder included.
            Assert.Equal(3, zip.getExtractedSize("out.zip", out var content));
            Assert.Equal(new[] { "pack/x.txt", "pack/pack/y.txt", "top.txt" }, content);
            // Only the first folder takes the new root; an entry at the archive's root stays there.
            zip.extractFile("out.zip", "restored", null);
            // longOperationState is expected to read 1 once the extract is done.
            Assert.Equal(1f, zip.longOperationState);
            Assert.True(fm.FileExists("restored/x.txt"));
            Assert.True(fm.FileExists("restored/pack/y.txt"));

            // An archive built by hand with a single entry named ../escaped.txt; extracting it
            // must not create the file in the parent of the temp folder.
            using (var s = fm.CreateFile("evil.zip"))
            using (var z = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(s))
            {
                z.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("../escaped.txt"));
                z.Write(new byte[] { 65 }, 0, 1);
                z.CloseEntry();
            }
            zip.extractFile("evil.zip");
            Assert.False(File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(tmp.Path), "escaped.txt")));
        }
    }
}
