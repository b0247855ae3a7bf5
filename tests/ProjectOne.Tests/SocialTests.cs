/*
 * Plays the change log and the social menus against a game server started on a free local port.
 * The game reaches it through Constants.current_endpoint, while Http sends other players' requests
 * straight to it. Helpers walk the menus by row name, type into the text input window and run
 * frames until a condition holds, as the answers are handed to the game on its own thread. The
 * constructor waits for earlier requests, deletes every local account, signs in as account 0,
 * waits until the game sees the server online and removes the change log. The server lives for the
 * whole run, so Unique keeps each test's user names apart.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using JalraDex;
using Microsoft.Xna.Framework.Input;
using RPG;
using static ProjectOne.Tests.GameTests;

namespace ProjectOne.Tests
{
    /// <summary>The change log and the social menu, played against the server stand-in on a free local port.</summary>
    [Collection("game")]
    public class SocialTests
    {
        /// <summary>
        /// Picked once by binding port 0, so the system chooses a port that was free at that
        /// moment.
        /// </summary>
        static readonly int Port = FreePort();
        /// <summary>
        /// Started once in static initialization and shared by every test here, so users registered
        /// by one test stay on the server for the others.
        /// </summary>
        static readonly ServerStandIn.GameServer Server = ServerStandIn.GameServer.Start(Port);
        static readonly HttpClient Client = new HttpClient();
        /// <summary>
        /// Counter behind Unique, increased with Interlocked.
        /// </summary>
        static int Names;

        public SocialTests(GameFixture f)
        {
            // Waits before changing the endpoint, so answers to requests from an earlier test are
            // dealt with first.
            RequestsInFlight.Wait();
            Constants.current_endpoint = "127.0.0.1:" + Port;
            Globals.clear_stack();
            SocialUtilities.TerminateMessage();
            // Every local slot is deleted, so each test starts with slot 0 as the only account and
            // the others empty.
            for (int i = 0; i < AccountUtilities.MAXUSERS; i++)
                AccountUtilities.delete_account(i);
            Preferences.instance.account = new AccountData(0);
            SocialUtilities.clearAccountNetData();
            WebServices.isOnline_cached = false;
            // Starts an online check against this server and runs frames until it answers, so
            // every test starts online.
            WebServices.check_online();
            Until(() => WebServices.isOnline_cached);
            Frames(1);
            // The change log is removed instead of answered, leaving the menu below it.
            if (Globals.scene is Scene_ChangerLog)
            {
                Globals.clear_stack();
                Frames(1);
            }
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Runs frames until the condition holds, as the answers come on the game's thread.</summary>
        static void Until(Func<bool> condition)
        {
            // Up to 500 rounds of one frame and 10 ms, about 5 s. On a timeout, the failure shows
            // the current menu, its rows and any message.
            for (int i = 0; i < 500 && !condition(); i++)
            {
                Frames(1);
                Thread.Sleep(10);
            }
            if (!condition()) Assert.Fail(Menu.current.name + ": " + string.Join(", ", Rows) + " msg " + string.Join(" ", SocialUtilities.message ?? new System.Collections.Generic.List<string>()));
        }

        /// <summary>Another player's request, straight to the server.</summary>
        static string Http(string query)
        {
            // Blocks until the server answers, so the request is finished before the test goes on.
            return Client.GetStringAsync("http://127.0.0.1:" + Port + "/" + query).Result;
        }

        /// <summary>
        /// The counter and the port keep names unique within a run and between runs sharing a
        /// server; the first call with "ann" on port 5000 gives "ann1_5000".
        /// </summary>
        static string Unique(string name) { return name + Interlocked.Increment(ref Names) + "_" + Port; }

        static void Choose(string name)
        {
            // Selects the row by setting the menu index directly, then presses Enter, so no row
            // count is needed. A missing name fails with the rows that were shown.
            int i = Array.IndexOf(Rows, name);
            Assert.True(i >= 0, name + " not in " + string.Join(", ", Rows));
            Menu.index = i;
            Press(Keys.Enter);
        }

        static void Type(string text)
        {
            // Typing is only possible when the game has opened its text input window. If it has
            // not, the failure shows the message, the online flag and the rows.
            Assert.True(Globals.textInput_window.active, string.Join(" ", SocialUtilities.message ?? new System.Collections.Generic.List<string>()) + " " + WebServices.isOnline_cached + string.Join(",", Rows));
            foreach (char c in text)
                Globals.textInput_window.type(c);
            // Enter submits the typed text.
            Press(Keys.Enter);
        }

        /// <summary>Waits for the answer's message, checks it and closes it.</summary>
        static void Says(string text)
        {
            // Waits past the in-progress message for the final answer. The answer's lines are
            // joined with spaces before comparing, and it is closed so the menu can take keys
            // again.
            Until(() => SocialUtilities.message != null && SocialUtilities.message[0] != Vocab.operation_in_progress);
            Assert.Equal(text, string.Join(" ", SocialUtilities.message));
            SocialUtilities.TerminateMessage();
        }

        static void Social()
        {
            // Escape climbs to the root menu, whose node has no parent.
            while (Menu.current.parent != null)
                Press(Keys.Escape);
            Choose(Vocab.mm_social);
        }

        /// <summary>
        /// Registers a new unique user with password "pw" and returns the name.
        /// </summary>
        static string Register()
        {
            string user = Unique("ann");
            Social();
            Choose(Vocab.soc_manage_account);
            Choose(Vocab.soc_register);
            Type(user);
            Type("pw");
            Says(Vocab.registrationSuccess);
            return user;
        }

        static void Friends()
        {
            Social();
            Choose(Vocab.soc_friends);
            Choose(Vocab.soc_refresh);
            // A refresh can end with no message or with an answer. It is closed either way.
            Until(() => SocialUtilities.message == null || SocialUtilities.message[0] != Vocab.operation_in_progress);
            SocialUtilities.TerminateMessage();
        }

        static FriendConnection.ConnectionType? Connection(string name)
        {
            // Null when the friends list has no entry with that name.
            return SocialUtilities.friendsList.FirstOrDefault(c => c.name == name)?.type;
        }

        /// <summary>
        /// The last undisposed command window of the current scene, or null when there is none.
        /// </summary>
        static Window_Command LogWindow => Globals.scene.windows.OfType<Window_Command>().LastOrDefault(w => !w.disposed);

        /// <summary>
        /// The main menu is pushed under the change log so that leaving the log uncovers it.
        /// </summary>
        static void StartChangeLog()
        {
            Globals.clear_stack();
            Globals.scene_stack_push(new Scene_NewInterface(Scene_NewInterface.MainMenu()));
            Globals.scene_stack_push(new Scene_ChangerLog());
            Frames(20);
        }

        [Fact]
        public void ChangeLog_ShowsNewNotesAPageAKey_BackSkips_ThenTheMenu()
        {
            // Only notes newer than the last seen timestamp are shown. Afterwards, the timestamp
            // becomes the newest note's, and that note's date opens the first page.
            Preferences.changeLog_last_timestamp = 1700000000;
            StartChangeLog();
            Until(() => LogWindow?.commands.Contains("Version 1.3: leaderboard and feedback.") == true);
            Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1710000000).LocalDateTime.ToShortDateString(), LogWindow.commands[0]);
            Assert.Equal(1710000000, Preferences.changeLog_last_timestamp);
            // Each Enter shows the next, older page. The key after the last page leaves for the
            // menu.
            Press(Keys.Enter);
            Assert.Contains("Version 1.2: friends and messages.", LogWindow.commands);
            Press(Keys.Enter);
            Assert.IsType<Scene_ChangerLog>(Globals.scene);
            Press(Keys.Enter);
            Frames(1);
            Assert.IsType<Scene_NewInterface>(Globals.scene);

            // The notes already seen are not asked again: nothing to show, a key starts.
            StartChangeLog();
            // With every note already seen, the window stays hidden and a single key starts the
            // menu.
            Until(() => LogWindow != null && !LogWindow.visible);
            Press(Keys.Enter);
            Frames(1);
            Assert.IsType<Scene_NewInterface>(Globals.scene);

            // A timestamp of 0 makes every note new, and Escape skips them all at once.
            Preferences.changeLog_last_timestamp = 0;
            StartChangeLog();
            Until(() => LogWindow?.commands.Length > 1);
            Press(Keys.Escape);
            Assert.IsType<Scene_NewInterface>(Globals.scene);
        }

        [Fact]
        public void ChangeLog_OfflineWaitsForAKey_AndAFailedDownloadSaysSo()
        {
            // Offline, no log window is created at all, and one key leads to the menu.
            WebServices.isOnline_cached = false;
            StartChangeLog();
            Assert.Null(LogWindow);
            Press(Keys.Enter);
            Frames(1);
            Assert.IsType<Scene_NewInterface>(Globals.scene);

            WebServices.isOnline_cached = true;
            // Nothing listens on a newly freed port, so the download fails. The game shows its
            // failure text, keeps the window hidden and marks itself offline.
            Constants.current_endpoint = "127.0.0.1:" + FreePort();
            StartChangeLog();
            Until(() => LogWindow?.commands[0] == Vocab.net_unable_to_download_changelog);
            Frames(1);
            Assert.False(LogWindow.visible);
            Press(Keys.Enter);
            Frames(1);
            Assert.IsType<Scene_NewInterface>(Globals.scene);
            Assert.False(WebServices.isOnline_cached);
        }

        [Fact]
        public void Accounts_RegisterCreateChangeDeleteAndRecover()
        {
            string ann = Register();
            Assert.Equal(ann, Preferences.username);
            Assert.Equal(ann, Menu.current.children[0].name);
            // The registered name heads the account menu as a row that can't be selected.
            Assert.False(Menu.current.children[0].selectable);

            // A second local account, a guest, then back to the first, which signs in again.
            Choose(Vocab.soc_change_account);
            // Creating an account in empty slot 1 switches to it as a guest with no user name.
            Choose(new AccountData(1).ToString());
            Choose(Vocab.account_create);
            Until(() => Preferences.account_number == 1);
            Assert.Equal("", Preferences.username);
            Social();
            Assert.Equal("Guest_1", Menu.current.children[0].name);
            Choose(Vocab.soc_change_account);
            // Switching back to slot 0 signs in again; the slot 1 guest then shows as an account
            // row.
            Choose(AccountUtilities.load(0).ToString());
            Choose(Vocab.account_login);
            Until(() => Rows.Contains(string.Format(Vocab.account_label, 1, Vocab.guest)));
            Assert.Equal((0, ann), (Preferences.account_number, Preferences.username));

            // Deleting account 1 asks twice; only the delete choice acts.
            Choose(string.Format(Vocab.account_label, 1, Vocab.guest));
            Choose(Vocab.account_delete);
            // Frames pass before the confirmation is answered. Escape cancels it, so the account's
            // options file is still there.
            Frames(70);
            Press(Keys.Escape);
            Assert.True(FileTools.FileExists("Options_1.rvdata"));
            Choose(Vocab.account_delete);
            Frames(70);
            // Right then Enter confirms, which deletes the file and leaves slot 1 listed as empty.
            Press(Keys.Right, Keys.Enter);
            Assert.False(FileTools.FileExists("Options_1.rvdata"));
            Assert.Contains(new AccountData(1).ToString(), Rows);

            // Recovering the registered account into an empty slot: a wrong password leaves it.
            Choose(new AccountData(2).ToString());
            Choose(Vocab.account_recover);
            Type(ann);
            // A wrong password gives the invalid-credentials message, keeps account 0 active and
            // creates no options file for slot 2.
            Type("wrong");
            Says(Vocab.username_or_password_invalid_message);
            Until(() => Preferences.account_number == 0);
            Assert.False(FileTools.FileExists("Options_2.rvdata"));
            Social();
            Choose(Vocab.soc_change_account);
            Choose(new AccountData(2).ToString());
            Choose(Vocab.account_recover);
            Type(ann);
            Type("pw");
            // The right password signs slot 2 in as the registered user.
            Until(() => Preferences.account_number == 2 && Preferences.username == ann);
        }

        [Fact]
        public void Friends_SendAcceptRefuseBanUnbanRemoveAndMessage()
        {
            string ann = Register();
            string bob = Unique("bob"), carl = Unique("carl"), dave = Unique("dave");
            // Other players are registered straight on the server, with password "p".
            foreach (string u in new[] { bob, carl, dave })
                Http("user_register?user=" + u + "&pass=p");

            Friends();
            Choose(Vocab.soc_fri_send_new_request);
            Type(bob);
            Says(Vocab.networkSuccess);
            Assert.Equal(FriendConnection.ConnectionType.OutgoingRequest, Connection(bob));
            // Bob accepts the request, and Carl and Dave send requests, all straight on the
            // server, so the next refresh finds them.
            Http("friends_accept?user=" + bob + "&pass=p&name=" + ann);
            Http("friends_send?user=" + carl + "&pass=p&name=" + ann);
            Http("friends_send?user=" + dave + "&pass=p&name=" + ann);

            Friends();
            Assert.Equal(FriendConnection.ConnectionType.Friendship, Connection(bob));
            Choose(Vocab.soc_friend_list);
            // Incoming requests come first under their header, then the friends under theirs.
            Assert.Equal(new[] { Vocab.soc_fri_INCOMING_REQUESTS, carl, dave, Vocab.soc_fri_FRIEND_LIST, bob }, Rows);
            Choose(carl);
            Choose(Vocab.soc_fri_accept);
            Says(Vocab.networkSuccess);
            Assert.Equal(FriendConnection.ConnectionType.Friendship, Connection(carl));

            Choose(Vocab.soc_friend_list);
            Choose(dave);
            // Refuse and ban removes Dave and makes the server answer his next request with 403.
            // Unbanning him lets it through with "OK".
            Choose(Vocab.soc_fri_refuse_ban);
            Says(Vocab.networkSuccess);
            Assert.Null(Connection(dave));
            Assert.StartsWith("Error 403", Http("friends_send?user=" + dave + "&pass=p&name=" + ann));
            Choose(Vocab.soc_fri_unban_user);
            Type(dave);
            Says(Vocab.networkSuccess);
            Assert.Equal("OK", Http("friends_send?user=" + dave + "&pass=p&name=" + ann));
            Friends();
            Choose(Vocab.soc_friend_list);
            Choose(dave);
            // A plain refuse removes the request without a ban.
            Choose(Vocab.soc_fri_refuse);
            Says(Vocab.networkSuccess);
            Assert.Null(Connection(dave));

            Choose(Vocab.soc_friend_list);
            Choose(bob);
            // The first row of a friend's menu is disabled.
            Assert.False(Menu.current.children[0].enabled);
            Choose(Vocab.sendMessage);
            Type("Hello");
            Says(Vocab.networkSuccess);
            // Removing Bob leaves Carl's friendship in place.
            Choose(Vocab.soc_fri_remove);
            Says(Vocab.networkSuccess);
            Assert.Null(Connection(bob));
            Assert.Equal(FriendConnection.ConnectionType.Friendship, Connection(carl));
        }

        [Fact]
        public void Leaderboard_ShowsPagesOfTen()
        {
            // Twelve more users ensure the leaderboard has more than ten rows, so there is a
            // second page.
            for (int i = 0; i < 12; i++)
                Http("user_register?user=" + Unique("lb") + "&pass=p");
            Social();
            Choose(Vocab.leaderboard);
            // Before the first refresh the leaderboard holds only the refresh row.
            Assert.Equal(new[] { Vocab.soc_refresh }, Rows);
            Choose(Vocab.soc_refresh);
            Says(Vocab.classificUpdateTerminated);
            Assert.Equal(Vocab.nextPage, Rows.Last());
            var page = Menu.current.children.Select(c => c.value).OfType<Item_Classifica>().ToList();
            // A page holds positions 1 to 10 and ends with the next-page row. The next page starts
            // at 11 and offers the previous page after the refresh row.
            Assert.Equal(Enumerable.Range(1, 10), page.Select(r => r.posizione));
            Choose(Vocab.nextPage);
            Says(Vocab.classificUpdateTerminated);
            Assert.Equal(new[] { Vocab.soc_refresh, Vocab.prevPage }, Rows.Take(2));
            Assert.Equal(11, Menu.current.children.Select(c => c.value).OfType<Item_Classifica>().First().posizione);
            Choose(Vocab.prevPage);
            Says(Vocab.classificUpdateTerminated);
            Assert.Equal(1, Menu.current.children.Select(c => c.value).OfType<Item_Classifica>().First().posizione);
        }

        [Fact]
        public void Feedback_WriteListSortLikeAndNextPage()
        {
            string other = Unique("fb");
            Http("user_register?user=" + other + "&pass=p");
            // Another user posts eleven ideas, more than one page of ten.
            for (int i = 0; i < 11; i++)
                Http("feedback_new?user=" + other + "&pass=p&text=Idea" + i);
            Register();
            Social();
            Choose(Vocab.feedback);
            Choose(Vocab.feedbackArray[0]);
            // The sort that shows the newest first puts the last idea, Idea10, at the top.
            Choose(Vocab.feedbackArray[1]);
            Until(() => SocialUtilities.feedbackList.Count == 10);
            Assert.Equal("Idea10", SocialUtilities.feedbackList[0].testo);
            // The view stays on the sort choices, made again.
            Assert.Equal(new[] { Vocab.feedbackArray[1], Vocab.feedbackArray[2], Vocab.feedbackArray[3] }, Rows);
            Press(Keys.Escape);
            Assert.Equal(Vocab.feedbackArray[4], Rows.Last());

            // Liking the sixth: the view stays on it, its like kept, and it leads the list by likes.
            Menu.index = 2 + 5;
            Press(Keys.Enter);
            Choose(Vocab.likeit);
            // The like row becomes disabled once the like is recorded, while the view stays on the
            // same feedback.
            Until(() => !Menu.current.children[1].enabled);
            Assert.Same(SocialUtilities.feedbackList[5], Menu.current.value);
            Assert.True(SocialUtilities.feedbackList[5].liked);
            Press(Keys.Escape);
            Choose(Vocab.feedbackArray[0]);
            Choose(Vocab.feedbackArray[3]);
            // Sorted by likes, the liked Idea5 leads the list, still marked liked with a like_num
            // of 0.
            Until(() => SocialUtilities.feedbackList.Count == 10 && SocialUtilities.feedbackList[0].testo == "Idea5");
            Assert.True(SocialUtilities.feedbackList[0].liked);
            Assert.Equal(0, SocialUtilities.feedbackList[0].like_num);

            Press(Keys.Escape);
            // The next-page row loads the eleventh feedback onto the list.
            Choose(Vocab.feedbackArray[4]);
            Until(() => SocialUtilities.feedbackList.Count == 11);

            // A new feedback reloads the first page, and the next page follows it.
            Choose(Vocab.crea_feedback);
            Type("More dungeons");
            Until(() => SocialUtilities.feedbackList.Any(f => f.testo == "More dungeons"));
            Choose(Vocab.feedbackArray[4]);
            Until(() => SocialUtilities.feedbackList.Count == 12);
        }

        [Fact]
        public void Offline_ErrorShown_NothingLost_RowsDisabled()
        {
            string ann = Register();
            string bob = Unique("bob");
            Http("user_register?user=" + bob + "&pass=p");
            Http("friends_send?user=" + bob + "&pass=p&name=" + ann);
            Friends();
            Assert.Equal(FriendConnection.ConnectionType.IncomingRequest, Connection(bob));

            // With the endpoint moved to a port nobody listens on, the refresh fails with error 3
            // and the game goes offline. The friends list from before stays.
            Constants.current_endpoint = "127.0.0.1:" + FreePort();
            Choose(Vocab.soc_refresh);
            Says(string.Format(Vocab.net_connection_error, 3));
            Assert.False(WebServices.isOnline_cached);
            Assert.Equal(FriendConnection.ConnectionType.IncomingRequest, Connection(bob));

            // Offline rows that need the server are disabled, and a refused one says why.
            Social();
            Choose(Vocab.soc_friends);
            // Offline, the rows that need the server are disabled, including every row for Bob's
            // request.
            Assert.False(Menu.current.children[0].enabled);
            Choose(Vocab.soc_friend_list);
            Choose(bob);
            Assert.All(Menu.current.children, c => Assert.False(c.enabled));
            Social();
            Choose(Vocab.leaderboard);
            Choose(Vocab.soc_refresh);
            // A leaderboard refresh while offline is refused with error 0, and the user stays
            // signed in.
            Says(string.Format(Vocab.net_connection_error, 0));
            Assert.Equal(ann, Preferences.username);
        }

        [Fact]
        public void Replies_SuccessAndErrorAreTold()
        {
            // A reply succeeds when it is exactly "OK" or begins with "OK" and a newline, so
            // "OKAY" fails.
            Assert.True(WebServices.IsSuccess("OK"));
            Assert.True(WebServices.IsSuccess("OK\n1|a|2"));
            Assert.False(WebServices.IsSuccess("OKAY"));
            Assert.False(WebServices.IsSuccess("Error 401: Username or password invalid"));
            // An error reply gives no rows. A row "3|Ann|40" gives position 3, name Ann and 40
            // points.
            Assert.Empty(Item_Classifica.GeneraClassifica("Error 500: Down"));
            var row = Assert.Single(Item_Classifica.GeneraClassifica("OK\n3|Ann|40"));
            Assert.Equal((3, "Ann", 40), (row.posizione, row.display_name, row.punti));
            // The note's content keeps "/n" as written, and a reply with no line after its header
            // gives no notes.
            var note = Assert.Single(SocialUtilities.changelog_Traduction("OK\n5\n5|a/nb"));
            Assert.Equal("a/nb", note.content);
            Assert.Empty(SocialUtilities.changelog_Traduction("OK\n5"));
        }
    }
}
