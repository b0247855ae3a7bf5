/*
 * Drives the game headless by feeding it keyboard states one frame at a time, then checks its
 * scenes, options, saved files, log, layout and battle message window. GameFixture runs once for
 * the "game" collection. It points save storage at a temporary folder, starts counting HTTP
 * requests, then initializes the game. Each test's constructor puts the shared global state back
 * to a known menu: empty stack, no message, default options and English. It also waits for answers
 * still pending from earlier tests. Frames and Press are static so SocialTests can import and
 * reuse them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RPG;

namespace ProjectOne.Tests
{
    /// <summary>Starts the game headless, its save storage in a temporary folder, as the game class does.</summary>
    public class GameFixture
    {
        /// <summary>
        /// Made unique per run by a GUID, and public so tests can look for files the game writes
        /// under it, such as ProjectOne/Log.bin.
        /// </summary>
        public static readonly string Storage = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p1game_" + Guid.NewGuid().ToString("N"));

        public GameFixture()
        {
            // Set before Globals.Initialize so the game's save storage resolves to the temporary
            // folder instead of a real one.
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Storage);
            // Subscribed before initialization so any request the game starts while initializing
            // is already counted.
            RequestsInFlight.Count();
            Globals.Initialize(true);
        }
    }

    /// <summary>
    /// The HTTP requests still in flight, counted from the runtime's own diagnostic events, so that a
    /// test waits for the answers to the requests that it or an earlier test started.
    /// </summary>
    class RequestsInFlight : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Requests sent but not yet answered. The diagnostic events can arrive on other threads,
        /// so it is changed with Interlocked and read with Volatile.
        /// </summary>
        static int open;

        internal static void Count() { DiagnosticListener.AllListeners.Subscribe(new RequestsInFlight()); }

        /// <summary>
        /// Waits until no request has been in flight for 100 ms (a request is counted once the runtime
        /// sends it, a moment after the game asks), then runs a frame to hand the answers to the game.
        /// </summary>
        internal static void Wait()
        {
            // quiet counts consecutive 10 ms polls that saw no open request and drops back to 0
            // whenever one is open. Ten quiet polls in a row end the wait. For example, if the
            // last answer arrives during poll 4, the loop ends after poll 14. i caps the wait at
            // 1000 polls, about 10 s, before the assertion fails.
            for (int i = 0, quiet = 0; quiet < 10; i++, quiet = Volatile.Read(ref open) > 0 ? 0 : quiet + 1)
            {
                Assert.True(i < 1000, "requests still in flight");
                Thread.Sleep(10);
            }
            // The answers reach the game only during an update, so one frame is run after the
            // network goes quiet.
            GameTests.Frames(1);
        }

        public void OnNext(DiagnosticListener listener)
        {
            // Only the HTTP handler's listener is joined; every other diagnostic source is
            // ignored.
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            // Each sent request adds one and each response event removes one, so the count is zero
            // only when every request seen has been answered.
            if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref open);
            else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref open);
        }

        public void OnError(Exception error) { }
        public void OnCompleted() { }
    }

    /// <summary>
    /// Putting GameTests and SocialTests in this collection gives them one shared GameFixture and
    /// runs them one after another, as they share the game's static state.
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    [Collection("game")]
    public class GameTests
    {
        /// <summary>
        /// The order matters. The stack, message, options and language are reset and saved first.
        /// Then the test waits for earlier requests so their answers can't land in this test.
        /// Marking the game offline afterwards stops a late online check from leaving it online.
        /// </summary>
        public GameTests(GameFixture f)
        {
            Globals.clear_stack();
            SocialUtilities.TerminateMessage();
            Globals.game_options.Reset();
            Preferences.instance.language = "en";
            Vocab.Load("en");
            Preferences.Save();
            RequestsInFlight.Wait();
            JalraDex.WebServices.isOnline_cached = false;
            Frames(1);
            // At the first start the change log, offline, waits for a key, then gives way to the menu.
            if (Globals.scene is Scene_ChangerLog)
            {
                // The change log is given 20 frames to settle before the key that dismisses it.
                Frames(20);
                Press(Keys.Enter);
                Frames(1);
            }
        }

        internal static void Frames(int n)
        {
            // A default KeyboardState has no key down, so each of these frames also releases any
            // key held on the frame before.
            for (int i = 0; i < n; i++) Globals.Update(new KeyboardState());
        }

        internal static void Press(params Keys[] keys)
        {
            foreach (var k in keys)
            {
                // Each key is held for one frame and released for the next, so repeating the same
                // key counts as separate presses.
                Globals.Update(new KeyboardState(k));
                Frames(1);
            }
        }

        static Keys[] Down(int n) => Enumerable.Repeat(Keys.Down, n).ToArray();

        /// <summary>
        /// Throws an InvalidCastException if the current scene is not the menu interface, which
        /// fails the test.
        /// </summary>
        internal static Scene_NewInterface Menu => (Scene_NewInterface)Globals.scene;

        /// <summary>
        /// The names of the rows under the current menu node, in display order.
        /// </summary>
        internal static string[] Rows => Menu.current.children.Select(c => c.name).ToArray();

        static void OpenOptions()
        {
            // Two presses down from the first row land on the third, which Start_ShowsTheMainMenu
            // shows is the options row.
            Press(Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal(Vocab.options, Menu.current.name);
        }

        [Fact]
        public void Start_ShowsTheMainMenu()
        {
            Assert.IsType<Scene_NewInterface>(Globals.scene);
            Assert.Equal(new[] { Vocab.mm_social, Vocab.journal, Vocab.options }, Rows);
            // Each main menu row must lead to a submenu.
            Assert.True(Menu.current.children.All(c => c.children.Count > 0));
        }

        [Fact]
        public void Options_ChoiceTakesEffectAndIsKeptAfterRestart_ResetRestoresDefaults()
        {
            OpenOptions();
            Press(Down(3));
            Assert.Equal(Vocab.options_names[4], Menu.selected_node.name);
            Press(Keys.Enter);
            // Inside the font colour choices, two presses down and Enter pick choice 2. The test
            // then checks that the choice is applied to the window colour and saved.
            Press(Keys.Down, Keys.Down, Keys.Enter);
            Assert.Equal(2, Globals.game_options.FontColor);
            Assert.Equal(Vocab.options, Menu.current.name);
            Assert.Equal(Game_Options.colors[2], Window.normalFontColor);
            // Load reads the saved file back, so this checks the choice persisted and not just the
            // value in memory.
            Assert.Equal(2, Game_Options.Load().FontColor);

            Press(Down(6));
            Assert.Equal(Vocab.opt_advanced, Menu.selected_node.name);
            Press(Keys.Enter);
            Press(Down(4));
            Assert.Equal(Vocab.opt_reset, Menu.selected_node.name);
            Press(Keys.Enter);
            // After reset, the saved file holds the default colour 0 again.
            Assert.Equal(0, Game_Options.Load().FontColor);
        }

        [Fact]
        public void Options_TogglesAreSavedInPreferences()
        {
            OpenOptions();
            // Row 9 opens a group in which the second row toggles mute.
            Press(Down(9));
            Press(Keys.Enter, Keys.Down);
            bool muted = Preferences.IsMuted;
            Press(Keys.Enter);
            Assert.Equal(!muted, Preferences.IsMuted);
            // Reloading from disk shows the toggle was saved, not just changed in memory.
            Preferences.Load();
            Assert.Equal(!muted, Preferences.IsMuted);
            // Toggles mute once more, back to the value the test started with.
            Press(Keys.Enter);
        }

        [Fact]
        public void Credits_OpensAndGoesBack()
        {
            OpenOptions();
            Press(Down(13));
            Press(Keys.Enter);
            Assert.IsType<Scene_Credits>(Globals.scene);
            Press(Keys.Escape);
            // Escape starts the way back, and the menu returns only after the following frames.
            Frames(20);
            Assert.IsType<Scene_NewInterface>(Globals.scene);
        }

        [Fact]
        public void Language_ChosenIsLoadedAndSaved()
        {
            OpenOptions();
            Press(Down(9));
            // The third row of the same group as mute opens the language scene.
            Press(Keys.Enter, Keys.Down, Keys.Down, Keys.Enter);
            Assert.IsType<Scene_Language>(Globals.scene);
            // The second language in the list is Italian; the assertions then show the vocabulary
            // is reloaded and the language scene is gone, leaving one scene on the stack.
            Press(Keys.Down, Keys.Enter);
            Frames(20);
            Assert.Equal("it", Preferences.instance.language);
            Assert.Equal("Opzioni", Vocab.options);
            Assert.IsType<Scene_NewInterface>(Globals.scene);
            Assert.Single(Globals.stack);
        }

        [Fact]
        public void Achievements_ListsEachWithCompletedOfTotal()
        {
            // Giving one achievement 5 steps makes exactly one of the four count as completed,
            // which the "1/4" text reports.
            Globals.game_achieves[2].steps = 5;
            Press(Keys.Down, Keys.Enter, Keys.Enter);
            var node = Assert.IsType<Node_Achievement>(Menu.current);
            Assert.Equal(Vocab.sync_achievements, Rows[0]);
            // The first row is the sync action, so the achievements start at row 1.
            Assert.Equal(new[] { "First Blood", "Explorer", "Polyglot", "Troop Hunter" }, Rows.Skip(1));
            Assert.Equal("1/4", node.progress_text);
            Assert.False(node.children[1].enabled);
            Assert.True(node.children[2].enabled);
            Press(Keys.Enter);
            Assert.Equal(Vocab.achi_synced, SocialUtilities.message[0]);
            // Restores the steps so other tests see the achievement uncompleted.
            Globals.game_achieves[2].steps = 0;
        }

        [Fact]
        public void BattleTester_StartsTheChosenTroopAndLeavesAfterTheFade()
        {
            // Town music is playing first, so the test can check the battle puts it back when it
            // ends.
            Globals.Sound.play_BGM(new BGM("Town"));
            OpenOptions();
            Press(Down(11));
            Press(Keys.Enter, Keys.Down, Keys.Enter);
            var tester = Assert.IsType<Scene_BattleTester>(Globals.scene);
            var list = tester.windows.OfType<Window_Command>().Single();
            Assert.Equal(new[] { "000_Slimes", "001_Bats", "002_Goblin" }, list.commands);

            // Down then Enter picks the second troop, 001_Bats, whose three bats are announced.
            // The battle replaces the tester on the stack and plays its own music.
            Press(Keys.Down, Keys.Enter);
            var battle = Assert.IsType<Scene_Battle>(Globals.scene);
            Assert.Single(Globals.stack);
            Assert.Equal(new[] { "Bat A appears!", "Bat B appears!", "Bat C appears!" }, battle.message_window.lines);
            Assert.Equal("Battle1", Globals.Sound.LastBGM.name);

            // Escape only starts the fade; the battle stays current until the frames pass, then
            // the town music and the menu return.
            Press(Keys.Escape);
            Assert.Same(battle, Globals.scene);
            Frames(20);
            Assert.Equal("Town", Globals.Sound.LastBGM.name);
            Assert.IsType<Scene_NewInterface>(Globals.scene);
        }

        [Fact]
        public void BattleTester_BackLeavesAfterTheFade()
        {
            // The tester is pushed straight over the menu without going through the options.
            Globals.scene_stack_push(new Scene_BattleTester());
            Frames(20);
            Press(Keys.Escape);
            Assert.IsType<Scene_BattleTester>(Globals.scene);
            Frames(20);
            Assert.IsType<Scene_NewInterface>(Globals.scene);
        }

        [Fact]
        public void Log_KeepsLinesAndErrorsInItsFileAndShowsThemInTheMenu()
        {
            Globals.Log.log("hello");
            Globals.Log.error("failed", new Exception("cause"));
            // Entries read back newest first: the error line begins with "ERROR:" and ends with
            // the exception's message, and the earlier "hello" entry is at index 2.
            var lines = Globals.Log.readDataFromFile();
            Assert.StartsWith("ERROR:", lines[0]);
            Assert.EndsWith("cause\n", lines[0]);
            Assert.EndsWith("hello\n", lines[2]);
            Assert.True(File.Exists(System.IO.Path.Combine(GameFixture.Storage, "ProjectOne", "Log.bin")));

            OpenOptions();
            Press(Down(11));
            // The second row of the group after the battle tester opens the log view, whose rows
            // include the error.
            Press(Keys.Enter, Keys.Down, Keys.Down, Keys.Enter);
            Assert.Contains(Rows, r => r.EndsWith("cause"));
        }

        [Fact]
        public void Resize_LaysOutEveryScene()
        {
            Globals.viewSize = new Point(800, 600);
            Globals.reset_resize();
            // With no overscan, the menu window's height is the view height less 32: 600 - 32 =
            // 568.
            Assert.Equal(600 - 32, Node_Menu.smart_window.rectangle.Height);

            // Choice 5 gives 2.5 % overscan. The margins are 2.5 % of 800 = 20 and 2.5 % of 600 =
            // 15. The screen is therefore 760 by 570, and the window 570 - 32 = 538 high.
            Node_Menu_Options.set_overscan(new Node_Menu_Options().children[0].children[5], 5);
            Assert.Equal(2.5f, Preferences.overscanSizePercent);
            Assert.Equal(new Rectangle(20, 15, 760, 570), Globals.screen);
            Assert.Equal(570 - 32, Node_Menu.smart_window.rectangle.Height);

            // Restores no overscan and the 640 by 480 view for the tests that follow.
            Preferences.overscanSizePercent = 0;
            Globals.viewSize = new Point(640, 480);
            Globals.reset_resize();
        }

        [Fact]
        public void SceneStack_PopUncoversTheSceneBelowAndClearEmptiesIt()
        {
            var menu = Globals.scene;
            var credits = new Scene_Credits();
            Globals.scene_stack_push(credits);
            // A push sets new_scene at once. The pop sets both scene and new_scene back to the
            // menu below.
            Assert.Same(credits, Globals.new_scene);
            Globals.scene_stack_pop_last();
            Assert.Same(menu, Globals.scene);
            Assert.Same(menu, Globals.new_scene);
            Globals.scene_stack_push(new Scene_Credits());
            // Clearing both empties the stack and leaves the menu scene with no windows.
            Globals.clear_stack();
            Assert.Empty(Globals.stack);
            Assert.Empty(menu.windows);
        }

        [Fact]
        public void OptionHandlers_ParseTheirLabels_AndChoicesStartAtTheSetting()
        {
            // At volume 70 the choices start on index 7, so each choice is a step of 10. That
            // makes choice 4 read "40", and setting choice 10 on sound gives 100.
            Globals.game_options.MusicVolume = 70;
            var options = new Node_Menu_Options();
            var music = options.children[1];
            Assert.Equal(7, music.sub_menu_index);
            Assert.Equal("40", music.children[4].name);
            Node_Menu_Options.set_music_volume(music.children[0], 4);
            Assert.Equal(40, Globals.game_options.MusicVolume);
            Node_Menu_Options.set_sound_volume(options.children[2].children[0], 10);
            Assert.Equal(100, Globals.game_options.SoundVolume);
            Assert.Equal("5 %", options.children[0].children[10].name);
        }

        [Fact]
        public void BattleMessage_BackToAndReplaceKeepTheLineCount()
        {
            var w = new Window_BattleMessage();
            // replace_instant_text swaps the last line, so "b" becomes "c" and two lines remain.
            w.add_instant_text("a");
            w.add_instant_text("b");
            w.replace_instant_text("c");
            Assert.Equal(new[] { "a", "c" }, w.lines);
            // Going back to a line past the end leaves the two lines as they are; going back to 0
            // removes them all.
            w.back_to(5);
            Assert.Equal(2, w.line_number);
            w.back_to(0);
            Assert.Empty(w.lines);
        }
    }
}
