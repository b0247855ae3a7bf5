/*
 * Shows the achievement list as a progress-bar node whose bar counts completed achievements
 * against the total. When the node is populated, populateAchiev rebuilds its children: a sync
 * entry, then one icon per achievement with a nonzero step goal, each holding a non-selectable
 * description child drawn by draw_description. In developer mode a reset entry is added last. Both
 * action entries call methods on the parent, which must be a Node_Menu_Journal.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using ProjectOne;

namespace ProjectOne
{
    sealed class Node_Achievement : Node_ProgressBar
    {
        private Texture2D achi_icons;

        /// <summary>
        /// Starts as a 0–100 bar in fraction mode; populateAchiev later replaces the range with the
        /// real counts.
        /// </summary>
        public Node_Achievement(string name) : base(name, 0, 100, 0, ShowMode.Fraction, 20, 20)
        {
            on_populate += populateAchiev;
        }

        public void populateAchiev(ThreeNode node)
        {
            // Children are cleared first so that populating again does not duplicate entries.
            this.clear();
            this.add_new_child(Vocab.sync_achievements, (parent as Node_Menu_Journal).sync_achi);

            foreach (AchievementData item in Globals.game_achieves.Values)
            {
                // Achievements with no step goal get no icon, though they still count toward
                // maxValue below.
                if (item.steps_max == 0) continue;
                bool comp = item.steps == item.steps_max;

                // Icon index is id - 1 when completed and id - 1 + 80 otherwise; for example id 3
                // uses 2 or 82.
                Node_Icon icon_node = new Node_Icon(item.id - 1 + (comp? 0 : 80), item.name, null);
                icon_node.disabled_text_transparent = true;
                icon_node.icon_file_name = "achievements";
                icon_node.ww = icon_node.hh = 32;
                add_child(icon_node);
                // Incomplete icons are disabled and drawn with transparent text.
                icon_node.enabled = comp;

                ThreeNode desc = new ThreeNode(item, draw_description, null);
                desc.selectable = false;
                icon_node.add_child(desc);
            }
            maxValue = Globals.game_achieves.Count;
            current = Globals.game_achieves.CompletedCount;

            if (Globals.game_switches.developer_mode)
                add_new_child("[reset_achis]", (parent as Node_Menu_Journal).reset_local_achi);
        }




        /// <summary>
        /// mostra le informazioni di un achievement
        /// </summary>
        int draw_description(ThreeNode node, Point? pos)
        {
            // With a null position only the fixed 264-pixel height is returned, so callers can
            // measure without drawing; otherwise drawing starts at pos and the bottom Y is
            // returned.
            int return_height = 264;
            if (pos == null) return return_height;

            var value = (node.value as AchievementData);
            var position = pos.Value;

            List<string> descr;
            var descr_cache = TextCache.achi_Desc;
            // Wrapped description lines are cached under id - 1, so wrapping to width 209 happens
            // once per achievement; ids without text get a placeholder line.
            if (descr_cache.ContainsKey(value.id - 1))
                descr = descr_cache[value.id - 1];
            else
            {
                var descriptions = Vocab.achi_descr;

                List<string> lines;
                //generazione descrizione
                if (descriptions.Length > value.id - 1 && descriptions[value.id - 1] != null)
                    lines = new List<string>() { descriptions[value.id - 1] };
                else
                    lines = new List<string>() { "---MISSING---" };

                lines = Game_Message.Fit_text_to_width(209, lines);
                descr_cache.Add(value.id - 1, lines);
                descr = lines;
            }

            Node_Menu.smart_window.draw_text_now(position.X, position.Y, 197, 24, value.name, 1);

            if (value.id - 1 >= 0)
            {
                // The icon sheet is loaded on first use, and the icon is centred below the name
                // and highlighted when steps reach steps_max.
                achi_icons = achi_icons ?? RPG.Cache.System("achievements");
                Node_Menu.smart_window.draw_icon(achi_icons, 32, 32, value.id - 1, position.X + 98 - 16, position.Y + 24 + 6, value.steps == value.steps_max);
            }

            // Description lines start at row 3 (Y + 72), after the name row and the icon.
            int index = 3;
            foreach (string line in descr)
            {
                Node_Menu.smart_window.draw_text_now(position.X, position.Y + 24 * index, 197, 24, line, 1);
                index++;
            }

            Node_Menu.smart_window.draw_text_now(position.X, position.Y + 216 - 12, 197, 24, Vocab.completion, 1);
            Node_Menu.smart_window.draw_text_now(position.X, position.Y + 240 - 12, 197, 24, value.steps + "/" + value.steps_max, 1);
            Node_Menu.smart_window.draw_generic_gauge(position.X + 6, position.Y + 240, 185, value.steps_max, value.steps, 10, 3);

            return position.Y + return_height;
        }
    }
}
