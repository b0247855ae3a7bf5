/*
 * Startup scene that downloads changelog entries from a web service and pages through them one
 * window at a time before handing control back. Update drives it: when online it opens a loading
 * window and sends a request, and the callback onCompleted either fills
 * SocialUtilities.changeLogList or shows an error. When offline or out of entries, the scene falls
 * back to the base class click-to-start state. The dati_arrivati flag tells Update that the
 * callback ran, and Update then shows the first entry. ACCEPT advances through entries and BACK
 * leaves at any time.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using ProjectOne;
using System.Linq;
using JalraDex;

namespace ProjectOne
{
    class Scene_ChangerLog : Scene_StartupBase
    {
        const int total_width = 416;
        const int max_height = 264;

        /// <summary>
        /// Starts at -1 so the first download asks for page 0; once data arrives, it is reused as
        /// the index of the shown entry.
        /// </summary>
        int currentPage = -1;
        bool downloading_logs, dati_arrivati, noLogsToShow;

        List<Game_ChangeLog> log_list = new List<Game_ChangeLog>();

        Window_Command log_window;

        public Scene_ChangerLog() : base() { }

        #region logChange from web
        void download_next_page()
        {
            // The shared list is reset before each request so onCompleted appends only the entries
            // of this response.
            SocialUtilities.changeLogList = new List<Game_ChangeLog>();
            currentPage++;
            downloading_logs = true;
            // Favored languages 0 and 1 both send 0, and higher values send one less; for example
            // 3 sends 2.
            int lang = Preferences.instance.favored_language == 0 ? 0 :
                Preferences.instance.favored_language - 1;

            var queryParam= new GetParams
            {
                {"page", currentPage},
                {"lang", lang },
                {"time", Preferences.changeLog_last_timestamp }
            };
            // The request carries the last stored timestamp, and onCompleted receives the reply.
            SmartRequest.GET(WebServices.changelog_api, queryParam, onCompleted,
                timeoutInSecs: -1, compression: false);
            return;
        }

        void onCompleted(string result)
        {
            // Set on every reply, including failures, so Update knows the request finished.
            dati_arrivati = true;
            string[] error = null;
            if (WebServices.IsSuccess(result))
            {

                try
                {
                    // The first level-1 field of the second level-2 field holds the new timestamp,
                    // and Preferences are saved only when it parses as an int.
                    string[] succ = WebConstants.level_1_split(WebConstants.level_2_split(result)[1]);
                    if (int.TryParse(succ[0], out Preferences.changeLog_last_timestamp))
                        Preferences.Save();

                    SocialUtilities.changeLogList.AddRange(SocialUtilities.changelog_Traduction(result));

                    // An empty entry list ends the scene through noLogsToShow instead of showing a
                    // page.
                    if (SocialUtilities.changeLogList.Count == 0)
                        noLogsToShow = true;
                } catch (Exception e)
                {
                    Common.MyDebug.WriteLine(e);
                    error = new string[] { Vocab.net_no_changelog_to_show };
                    noLogsToShow = true;
                }
            }
            else
            {
                error = new string[] { Vocab.net_unable_to_download_changelog };
                noLogsToShow = true;
            }

            // Failures show their message in the existing window or in a new one.
            if (error != null)
            {
                if (log_window == null)
                    create_window(error);
                else
                    log_window.setup(error);

                log_window.open();
                log_window.index = 0;
            }

            downloading_logs = false;
        }

        public void create_window(string[] content)
        {
            // Height is 24 pixels per line, capped at 264, which sets the visible row count; for
            // example 20 lines give min(480, 264) = 264, so 11 rows.
            int height = Math.Min(24 * content.Length, max_height);

            log_window = new Window_Command(total_width, content, 1, height / 24, 24, 1);

            // The window is created closed at openness 0, and callers call open() to show it.
            log_window.openness = 0;
            log_window.index = 0;
            log_window.active = true;
            log_window.force_resize = true;
            log_window.setXY(64, 29);
        }

        #endregion

        #region UPDATE e DRAW
        public override void Update()
        {
            base.Update();
            // While the click-to-start prompt is up, the first ACCEPT or BACK clears
            // waiting_click, and the scene then leaves once the base allows it.
            if (showClickToStart) //base deve gestire
            {
                if (waiting_click)
                {
                    if (Globals.Input.click(Command.ACCEPT) || Globals.Input.click(Command.BACK))
                        waiting_click = false;
                }
                else if (canTransitionToNextScene)
                {
                    GoToNextScene();
                }
                return;
            }

            if (Globals.new_scene != this)
                return;

            // The window is created only once; when offline, the scene skips the changelog and
            // goes straight to the prompt.
            if (log_window == null && canTransitionToNextScene)
            {
                if (WebServices.isOnline_cached)
                {
                    create_window(new string[] { "Loading ChangeLog" });
                    download_next_page();
                }
                else
                {
                    showClickToStart = true;
                    waiting_click = true;
                }
            }

            if (log_window == null) return; //aynch loading with web
            //else should work as usual
            log_window.Update();

            // Fires once per reply: the flag is cleared and the first entry is shown.
            if ((SocialUtilities.changeLogList != null && SocialUtilities.changeLogList.Count > 0) && dati_arrivati)
            {
                dati_arrivati = false;
                currentPage = 0;
                parseNewLogs(currentPage);
            }
            else if (!downloading_logs)
            {
                // An empty or failed download hides the window and shows the prompt, and clearing
                // the flag makes this happen only once.
                if (noLogsToShow)
                {
                    log_window.visible = false;
                    showClickToStart = true;
                    waiting_click = true;
                    noLogsToShow = false;
                }

                if (Globals.Input.click(Command.ACCEPT))
                {
                    // ACCEPT moves to the next entry, and past the last one the prompt replaces
                    // the window.
                    currentPage++;
                    if (currentPage < SocialUtilities.changeLogList.Count)
                    {
                        parseNewLogs(currentPage);
                    }
                    else
                    {
                        log_window.visible = false;
                        showClickToStart = true;
                        waiting_click = true;
                    }
                }
            }

            // BACK exits at any point, including during a download.
            if (Globals.Input.click(Command.BACK))
            {
                GoToNextScene();
            }
        }


        private void parseNewLogs(int current_news)
        {
            // The old window is disposed and replaced by one sized for the new entry. The entry
            // date is the first line, and the body is split on both "\n" and the literal "/n"
            // before wrapping.
            log_window.Dispose();

            List<string> content = new List<string>();
            Game_ChangeLog current = SocialUtilities.changeLogList[current_news];

            content.Add(current.time.ToShortDateString());
            var newLines = current.content.Split(new string[] { "\n", "/n" }, StringSplitOptions.None).ToList();
            var lines = Game_Message.Fit_text_to_width(log_window.contents.Width, newLines);

            content.AddRange(lines);
            create_window(content.ToArray());

            log_window.open();
            log_window.index = 0;
            // Selection and scrolling reset to the top for each entry.
            log_window.top_row = 0;
        }
        #endregion

        private static void GoToNextScene()
        {
            // Returns to the previous scene and restarts it unless it is a map scene.
            Globals.scene_stack_pop_last();
            if (!(Globals.scene is Scene_Map))
                Globals.scene.start();
        }

        public override void terminate()
        {
            // Disposes the window and clears the field before the base teardown runs.
            if (log_window != null)
                log_window.Dispose();
            log_window = null;
            base.terminate();
        }
    }
}
