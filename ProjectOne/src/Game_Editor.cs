using System;
using System.Collections.Generic;
using System.Linq;
using RPG;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Text.RegularExpressions;

namespace ProjectOne
{
    /// <summary>
    /// The editor built inside the game
    /// </summary>
    class Game_Editor : Game_Set, IBinarizable
    {
        /// <summary>
        /// Map editor state: camera in scaled display units (tile pixel size × 8), parallax,
        /// passability and events of the loaded map.
        /// </summary>
        public bool need_refresh;
        private int scroll_direction;
        private int scroll_rest;
        private int scroll_speed;
        private Rectangle[] areas;
        public Rectangle area_limits = Rectangle.Empty;
        private List<Game_Event> eq_result = new List<Game_Event>();
        public Queue<string> postponed_texts = new Queue<string>();

        public Game_Editor()
        {
            initialize();
        }

        public void binary_read(System.IO.BinaryReader br)
        {

        }

        public void binary_write(System.IO.BinaryWriter bw)
        {
        }

        /// <summary>
        /// initialize the editor
        /// </summary>
        public void initialize()
        {
			screen = new Game_Screen();
            display_x = 0;
            display_y = 0;
        }

        /// <summary>
        /// settup a map and starts an editor from here
        /// </summary>
        /// <param name="map_id">map id</param>
        public void setup(int map_id)
        {
            this._map_id = map_id;

			Globals.game_editor.screen.pictures[0].erase();
            
            // free data map to avoid dictionary error event with the same key
			if (Globals.data_map != null)
                MC.Dispose(Globals.data_map);            

            Globals.LoadMap(_map_id, out Globals.data_map);
            Globals.Initialize(false);
            
            setup_passages();
            setup_events();
            
            setup_scroll();
            setup_parallax();

			need_refresh = false;
            set_display_pos(display_x, display_y);
        }

        const int overworld_map_id = 17;

        /// <summary>
        /// Setup the passages type chosen by the game variables
        /// </summary>
        internal void setup_passages(  )
        {
            int pass_type_index = Globals.game_variables.passages_index;
            // passages_index is 1-based, and 0 or negative falls back to the first entry.
            passages = Globals.data_system.passages[Math.Max(pass_type_index - 1, 0)];
        }

        private void choosePassagesBasedOnMapId(  )
        {
            int index = 0;
            if (map_id >= 151)
                index = 2;
            else if (map_id < 85 && map_id != 76)
                index = 0;
            else
                index = 1;
            if (map_id == 285 || map_id == 304 || map_id == 318 || map_id == 391 || map_id == 444)
                index = 1;
            else if (map_id == 287 || map_id == 288 || map_id == 314 || map_id == 321 || map_id == 322)
                index = 0;
            passages = Globals.data_system.passages[index];
        }

        /// <summary>
        /// setup the event in the map
        /// </summary>
        public void setup_events()
        {
		}

        private void setup_event(Event eve, bool user_created)
        {
            // per event clones
            if (eve.name.StartsWith("CLONE"))
            {
                // A CLONE event name must contain digits; otherwise int.Parse on an empty match
                // throws. The first run of digits names the event to copy.
                Match m = Regex.Match(eve.name, @"\d+");
                int id_to_clone = int.Parse(m.Value);
                var clone = new Game_EventClone(id_to_clone, eve.x, eve.y);
                eventClones.Add(eve.id, clone);
                return;
            }

            var event_to_add = new Game_Event(map_id, eve);
            event_to_add.is_user_created = user_created;
            events.Add(eve.id, event_to_add);
            // Only drawn, non-fixed events go into the per-frame update set. The others are
            // updated once now and then parked.
            if (eve.toDraw && !eve.isFixed)
                si_update_events.Add(eve.id, event_to_add);
            else
            {
                event_to_add.update();
                no_update_events.Add(eve.id, event_to_add);
            }
        }

        /// <summary>
        /// Setup the Game_Editor loop when the camera runs around the map
        /// </summary>
        public void setup_scroll()
        {
            scroll_direction = 2;
            scroll_rest = 0;
            scroll_speed = 4;
            // Half of the map overflow beyond the visible tiles, in 1/256-tile units. For example,
            // width 30 with 17 visible tiles gives 13 × 256 / 2 = 1664.
            margin_x = (width - scrollWidth) * 256 / 2;
            margin_y = (height - scrollHeight) * 256 / 2;

            areas = map.areas;
        }

        /// <summary>
        /// Setup the parallax background image and set the loop
        /// </summary>
        public void setup_parallax()
        {
            parallax_name = map.parallax_name;
            parallax_loop_x = map.parallax_loop_x;
            parallax_loop_y = map.parallax_loop_y;
            parallax_sx = map.parallax_sx;
            parallax_sy = map.parallax_sy;
            parallax_x = 0;
            parallax_y = 0;
        }

        /// <summary>
        /// Set the Game_Editor camera position
        /// </summary>
        /// <param name="x">x position in world coordinates</param>
        /// <param name="y">y position in world coordinates</param>
        public void set_display_pos(int x, int y)
        {
            // Positive positions wrap into one map length, in units of 256 per tile. Zero and
            // negative values are kept unchanged.
            if (x > 0)
                display_x = (x + map.width * 256) % (map.width * 256);
            else
                display_x = x;

            if (y > 0)
                display_y = (y + map.height * 256) % (map.height * 256);
            else
                display_y = y;

            // Parallax follows the raw requested position, not the wrapped one.
            parallax_x = x;
            parallax_y = y;
		}

		/// <summary>
		/// to calculate the loop and position of the parallax background x
		/// </summary>
		public int calc_parallax_x(Texture2D bitmap)
        {
            if (bitmap == null)
                return 0;
            else if (parallax_loop_x)
                return parallax_x / 16;
            else if (loop_horizontal)
                return 0;

            // 544 is the visible width. The result maps camera travel across the map onto the
            // extra width of the image. For example, a 1088-wide image on a 2176-wide map:
            // parallax_x × 544 / 1632 / 8.
            int w1 = bitmap.Width - 544;
            int w2 = map.width * Globals.tilesetWidth - 544;

            // An image or map no wider than the view has nothing to scroll, which also avoids
            // dividing by zero.
            if (w1 <= 0)
                return 0;
            else if (w2 <= 0)
                return 0;
            return parallax_x * w1 / w2 / 8;
        }

        /// <summary>
        /// to calculate the loop and position of the parallax background y
        /// </summary>
        public int calc_parallax_y(Texture2D bitmap)
        {
            if (bitmap == null)
                return 0;
            else if (parallax_loop_y)
                return parallax_y / 16;
            else if (loop_vertical)
                return 0;

            int w1 = bitmap.Height - Globals.mapMaxHeight;
            int w2 = map.height * Globals.tilesetHeight - Globals.mapMaxHeight;

            if (w1 <= 0)
                return 0;
            else if (w2 <= 0)
                return 0;
            return parallax_y * w1 / w2 / 8;
        }

        internal override RPG.Map map
        {
            get { return Globals.data_map; }
        }

        /// <summary>
        /// Getting returns the map id; setting clears the events and transfers the player to that map
        /// </summary>
        internal int map_id
        {
            get { return _map_id; }
            // The setter never stores value into _map_id. It only clears events and reserves a
            // player transfer at the current position.
            set
            {
                events.Clear();

                Globals.game_player.reserve_transfer(value, Globals.game_player.x, Globals.game_player.y, Globals.game_player.direction);
            }
        }

        /// <summary>
        /// whether dashing is disabled in the map
        /// </summary>
        internal bool disable_dash
        {
            get { return Globals.data_map.disable_dashing; }
        }

        /// <summary>
        /// the encounter list of the map
        /// </summary>
        internal int[] encounter_list
        {
            get { return Globals.data_map.encounter_list; }
            set { Globals.data_map.encounter_list = value; }
        }

        /// <summary>
        /// steps between battle encounters, scaled by the level modifier
        /// </summary>
        internal int encounter_step
        {
            get { return (int)(Globals.data_map.encounter_step * level_modifier); }
        }

        /// <summary>
        /// The modifier to change the encounter rate by the party level
        /// </summary>
        internal float level_modifier
        {
            // Hunting halves the step count, which makes encounters more frequent. Otherwise each
            // level of difference moves the factor by 0.25, and hiding adds 0.5. For example,
            // party at 7 and expected 5 gives 1.5, or 2.0 while hiding.
            get
            {
                if (Globals.game_party.hunting)
                    return 0.5f;

                int expected_level = Globals.game_variables.expected_level_for_battles;
                float party_level = Globals.game_party.avg_level;
                if (party_level > expected_level)
                {
                    return Math.Min(1f + ((party_level-expected_level) * 0.25f), 2f) + (Globals.game_party.hiding ? 0.5f : 0f);
                }

                return Math.Max(1f - ((expected_level - party_level) * 0.25f), 0.5f) + (Globals.game_party.hiding ? 0.5f : 0f);
            }
        }

        internal RPG.ShortTable data
        {
            get { return Globals.data_map.data; }
        }

        /// <summary>
        /// calculate the x position in the new coordinates. Not in pixel aka * 32
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public int round_x(int x)
        {
            // Adding width before the modulo wraps -1 to width-1 on looping maps.
            if (loop_horizontal)
                return (x + width) % width;
            return x;
        }

        /// <summary>
        /// calculate the y position in the new coordinates. Not in pixel aka * 32
        /// </summary>
        /// <param name="y"></param>
        /// <returns></returns>
        public int round_y(int y)
        {
            if (loop_vertical)
                return (y + height) % height;
            return y;
        }

        /// <summary>
        /// calculate the x  position in the new coordinates with a direction in input
        /// </summary>
        /// <param name="x"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public int x_with_direction(int x, int direction)
        {
            // Directions follow keypad layout: 6 is right and 4 is left; any other value leaves x
            // unchanged.
            return round_x(x + (direction == 6 ? 1 : (direction == 4 ? -1 : 0)));
        }

        /// <summary>
        /// calculate the y position in the new coordinates with a direction in input
        /// </summary>
        /// <param name="y"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        public int y_with_direction(int y, int direction)
        {
            return round_y(y + (direction == 2 ? 1 : (direction == 8 ? -1 : 0)) );
        }

        /// <summary>
        /// returns loaded events on a tile and clones too
        /// </summary>
        /// <param name="x">tile x in new coordinates</param>
        /// <param name="y">tile y in new coordinates</param>
        /// <returns></returns>
        public List<Game_Event> events_xy(int x, int y)
        {
            // Returns a shared list that is reused on every call. Callers must not keep it across
            // calls, and clones from event_clones_xy are included.
            eq_result.Clear();
            foreach (var ev in Globals.game_editor.events.Values)
                if (ev.pos(x, y)) eq_result.Add(ev);

            eq_result.AddRange(event_clones_xy(x, y).ConvertAll(ev => ev.cloned_event));

            return eq_result;
		}

        static List<Game_EventClone> ecq_result = new List<Game_EventClone>();

        /// <summary>
        /// returns the event clones on a tile
        /// </summary>
        /// <param name="x">tile x in new coordinates</param>
        /// <param name="y">tile y in new coordinates</param>
        /// <returns></returns>
        internal List<Game_EventClone> event_clones_xy(int x, int y)
        {
            ecq_result.Clear();
            foreach (var ev in Globals.game_editor.eventClones.Values)
                if (ev.pos(x, y)) ecq_result.Add(ev);

            return ecq_result;
        }

		/// <summary>
		/// Auto play bgm and bgs if enabled in the map
		/// </summary>
		public void autoplay()
        {
            if (map.autoplay_bgm)
            {
                ((RPG.AudioFile)map.bgm).play();
            }
            if (map.autoplay_bgs)
            {
                ((RPG.AudioFile)map.bgs).play();
            }
        }

        /// <summary>
        /// clears the refresh flag
        /// </summary>
        public void refresh()
        {
            need_refresh = false;         
        }

        // For scrolling around the Game_Editor

        /// <summary>
        /// real scroll area width with margin put in the engine
        /// </summary>
        private int scrollWidth
        {
            get { return Math.Min(Globals.mapMaxWidth / Globals.tilesetWidth, width); }
        }

        /// <summary>
        /// real scroll area height with margin put in the engine
        /// </summary>
        private int scrollHeight
        {
            get { return Math.Min(Globals.mapMaxHeight / Globals.tilesetHeight, height); }
        }

        /// <summary>
        /// set the limit bounds of the camera
        /// </summary>
        /// <param name="dati">the data as number of tiles from left, top, right, bottom</param>
        public void set_camera_bounds(Rectangle dati)
        {
            area_limits = dati;
		}

        /// <summary>
        /// scroll the camera down
        /// </summary>
        public void scroll_down(int distance)
        {
            // Maps that fit on screen do not scroll at all.
            if (Globals.game_editor.height <= scrollHeight) return;

            if (loop_vertical)
            {
                display_y += distance;
                // Looping wraps within the full map height in display units.
                display_y %= map.height * Globals.tilesetHeight * 8;
                parallax_y += distance;
            }
            else
            {
                int old_display_y = display_y;
                if (area_limits.Height > 0)
                {
                    // With a camera area set, scrolling stops once the bottom of the view reaches
                    // the area's bottom edge. The area limit is only checked before the move, not
                    // used as the clamp.
                    if (display_y + Globals.renderSize.Y * 8 < area_limits.Bottom * Globals.tilesetHeight * 8)
                    {
                        display_y = Math.Min(display_y + distance, (height - scrollHeight) * (Globals.tilesetHeight * 8));
                        // Parallax moves by the actual clamped distance, not the requested one.
                        parallax_y += display_y - old_display_y;
                    }
                }
                else
                {
                    display_y = Math.Min(display_y + distance, (height - scrollHeight) * (Globals.tilesetHeight * 8));
                    parallax_y += display_y - old_display_y;
                }
            }
        }

        /// <summary>
        /// scroll the camera left
        /// </summary>
        public void scroll_left(int distance)
        {
            if (Globals.game_editor.width <= scrollWidth) return;
            
            if (loop_horizontal)
            {
                // A full map length is added before the modulo so that the left wrap never goes
                // negative.
                display_x += map.width * Globals.tilesetWidth * 8 - distance;
                display_x %= map.width * Globals.tilesetWidth * 8;
                parallax_x -= distance;
			}
			else
			{
				int old_display_x = display_x;

                // Left is 0 for an empty Rectangle, so this branch also runs when no area is set.
                if (area_limits.Left >= 0)
                {
                    if (display_x > area_limits.Left * Globals.tilesetWidth * 8)
                    {
                        display_x = Math.Max(display_x - distance, 0);
                        parallax_x += display_x - old_display_x;
                    }
                }
                else
                {
                    display_x = Math.Max(display_x - distance, 0);
                    parallax_x += display_x - old_display_x;
                }
			}
        }

        /// <summary>
        /// scroll the camera right
        /// </summary>
        public void scroll_right(int distance)
        {
            if (Globals.game_editor.width <= scrollWidth) return;

            if (loop_horizontal)
            {
                display_x += distance;
                display_x %= map.width * Globals.tilesetWidth * 8;
                parallax_x += distance;
            }
            else
            {
				int old_display_x = display_x;
                if (area_limits.Right > 0)
                {
                    if(display_x + Globals.renderSize.X * 8 < area_limits.Right * Globals.tilesetWidth * 8)
                    {
                        if(width-scrollWidth > 0)
                        {
                            display_x = Math.Min(display_x + distance, (width - scrollWidth) * (Globals.tilesetWidth * 8));
                            parallax_x += display_x - old_display_x;
                        }
                    }
                }
                else
                {
                    if (width - scrollWidth > 0)
                    {
                        display_x = Math.Min(display_x + distance, (width - scrollWidth) * (Globals.tilesetWidth * 8));
                        parallax_x += display_x - old_display_x;
                    }
                }
            }
        }

        /// <summary>
        /// scroll the camera up
        /// </summary>
        public void scroll_up(int distance)
        {
            if (Globals.game_editor.height <= scrollHeight) return;

            if (loop_vertical)
            {
                display_y += map.height * Globals.tilesetHeight * 8 - distance;
                display_y %= map.height * Globals.tilesetHeight * 8;
                parallax_y -= distance;
            }
            else
            {             
				int old_display_y = display_y;
                // Y is 0 for an empty Rectangle, so this branch also runs when no area is set.
                if (area_limits.Y >= 0)
                {
                    if (display_y > area_limits.Y * Globals.tilesetHeight * 8)
                    {
                        display_y = Math.Max(display_y - distance, 0);
                        parallax_y += display_y - old_display_y;
                    }
                }
                else
                {		
                    display_y = Math.Max(display_y - distance, 0);
                    parallax_y += display_y - old_display_y;
                }
            }
        }

        // Controllers

        /// <summary>
        /// decide if the coordinates are in the Game_Editor size
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool valid(int x, int y)
        {
            return x >= 0 && x < width && y >= 0 && y < height;
        }

        /// <summary>
        /// decides if a tile has a passage (see passability in the RPG Editor) for moving
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool passable(int x, int y)
        {
            return passable(x, y, Passages.PASSABILITY_FREE);
        }

        /// <summary>
        /// decides if the Game_Player should show itself or not in a portion if hidden in grass // bushes
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool visible(int x, int y)
        {
            foreach (var ev in events_xy(x, y))
            {
                if (ev.priority_type > 0)
                    return false;
            }
            return passable(x, y);
        }

        /// <summary>
        /// intelligent check of a tile
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        /// <param name="flag">passability type</param>
        public bool passable(int x, int y, byte flag)
        {
            // Events are checked before map tiles. An empty, above-priority or through event never
            // decides the result; the first event tile that fully passes or fully blocks the flag
            // does.
            foreach (Game_Event ev in events_xy(x, y))
            {
                // passable if tile == 0. So empty spaces
                if (ev.tile_id == 0)
                {
                    continue;
                }
                else if (ev.priority_type > 0)  // if a event is above the normal
                {
                    continue;
                }
                else if (ev.through)    // passable if event on that space is set as through
                {
                    continue;
                }

                int data = passages.data[ev.tile_id];

                // Tiles with every direction blocked fall through to the next event or layer
                // instead of deciding.
                if ((data & Passages.ALL_DIRECTION_BLOCK_FLAG) ==
                   Passages.ALL_DIRECTION_BLOCK_FLAG) { continue; }
                if ((data & flag) == 0) { return true; }    // pass
                if ((data & flag) == flag) { return false; }    // block
            }

            // Layers are read from top (2) to bottom (0). A missing tile counts as blocked, and if
            // no layer decides, the tile is impassable.
            for (int i = 2; i >= 0; i--)
            {
                int? tileId = map.getValue(x, y, i);
                if (tileId == null) return false;
                
                int data = passages.data[tileId.Value];
                if ((data & Passages.ALL_DIRECTION_BLOCK_FLAG) ==
                   Passages.ALL_DIRECTION_BLOCK_FLAG) { continue; }
                if ((data & flag) == 0) { return true; }    // pass
                if ((data & flag) == flag) { return false; }    // block                
            }
            return false;   // impassable
        }

        /// <summary>
        /// determines if a tile is passable by boat
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool boat_passable(int x, int y)
        {
            return passable(x, y, Passages.PASSABILITY_BOAT);
        }

        /// <summary>
        /// determines if a tile is passable by ship
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool ship_passable(int x, int y)
        {
            return passable(x, y, Passages.PASSABILITY_SHIP);
        }

        /// <summary>
        /// determines if an airship can land on a tile
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool airship_land_ok(int x, int y)
        {
            return passable(x, y, Passages.PASSABILITY_AIRSHIP);
        }

        /// <summary>
        /// determines if a tile has the bush animation after a character has completed an entire step upon it
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool bush(int x, int y)
        {
            if (!valid(x, y)) return false;
            // Only layer 1 carries the bush flag. valid() guards the lookup against coordinates
            // outside the map.
            return (passages.data[map.getValue(x, y, 1)] & Passages.FLAG_BUSH) == Passages.FLAG_BUSH;
        }

        /// <summary>
        /// determines if a tile has the counter flag. Counter tiles allow inputs from adjacent tiles even through there is an obstacle between them.
        /// </summary>
        /// <param name="x">x position in the new coordinate (not pixel)</param>
        /// <param name="y">y position in the new coordinate (not pixel)</param>
        public bool counter(int x, int y)
        {
            if (!valid(x, y)) return false;

            return (passages.data[map.getValue(x, y, 0)] & Passages.FLAG_COUNTER) == Passages.FLAG_COUNTER;
        }

        /// <summary>
        /// start the camera scroll
        /// </summary>
        /// <param name="direction">2, 4, 6, 8</param>
        /// <param name="distance">how many tiles it goes</param>
        /// <param name="speed">the scroll speed by 2^speed</param>
        public void start_scroll(int direction, int distance, int speed)
        {
            scroll_direction = direction;
            // Distance is in tiles and is converted to display units using the tile height, even
            // for horizontal scrolls.
            scroll_rest = distance * Globals.tilesetHeight * 8;
            scroll_speed = speed;
        }

        /// <summary>
        /// if the camera is in scrolling action
        /// </summary>
        public bool scrolling
        {
            get { return scroll_rest > 0; }
        }

        internal void add_texts_after_interpreter(string p)
        {
            postponed_texts.Enqueue(p);
        }

        /// <summary>
        /// update every part of the game
        /// </summary>
        public void update()
        {
            // A flagged refresh runs first; scroll, events, parallax and the screen update every call.
            if (Globals.game_editor.need_refresh)
                refresh();
            update_scroll();
            update_events();
            update_parallax();
            screen.update();
        }

        /// <summary>
        /// update the camera
        /// </summary>
        public void update_scroll()
        {
            if (scroll_rest > 0)
            {
                // Each step moves 2^speed display units. The last step can overshoot scroll_rest,
                // which then goes negative and ends the scroll.
                int d = (int)Math.Pow(2, scroll_speed);
                switch (scroll_direction)
                {
                    case 2: scroll_down(d); break;
                    case 4: scroll_left(d); break;
                    case 6: scroll_right(d); break;
                    case 8: scroll_up(d); break;
                }

                scroll_rest -= d;
            }
        }

        /// <summary>
        /// recreate the character sprites when requested
        /// </summary>
        public void update_events()
        {
            if (refresh_characters)
            {
                (Globals.scene as Scene_Map).spriteset.create_characters();
                refresh_characters = false;
            }
        }

        /// <summary>
        /// update the parallax to loop it
        /// </summary>
        public void update_parallax()
        {
            if (parallax_loop_x)
                parallax_x += parallax_sx * 4;
            if (parallax_loop_y)
                parallax_y += parallax_sy * 4;
        }

        public bool isOverworldMap
        {
            get { return map_id == overworld_map_id; }
        }

        public bool refresh_characters = false;

        internal void set_player_area()
        {
            // Resets to no bounds, then uses the first area that contains the player's tile.
            set_camera_bounds(Rectangle.Empty);
            if (areas != null)
            {
                foreach (var area in areas)
                    if (area.Contains(Globals.game_player.x, Globals.game_player.y))
                    {
                        set_camera_bounds(area);
                        break;
                    }
            }

			if (area_limits.Width > 0)
			{
				// Areas narrower than the screen are centred. For example, Left 2 and Right 10
				// with 32-pixel tiles and a 544-wide view give ((12 × 32) − 544) × 8 / 2 = −640.
				if (area_limits.Width < Globals.renderSize.X / Globals.tilesetWidth)
					display_x = ((area_limits.Left + area_limits.Right) * Globals.tilesetWidth - Globals.renderSize.X) * 8 / 2;
				else
				{
					// Otherwise display_x is clamped so the view stays inside the area's edges.
					display_x = Math.Max(area_limits.Left * Globals.tilesetWidth * 8, display_x);
					display_x = Math.Min(((area_limits.Right * Globals.tilesetWidth) - Globals.renderSize.X) * 8, display_x);
				}
			}

			if (area_limits.Height > 0)
			{
				if (area_limits.Height < Globals.renderSize.Y / Globals.tilesetHeight)
					display_y = ((area_limits.Top + area_limits.Bottom) * Globals.tilesetHeight - Globals.renderSize.Y) * 8 / 2;
				else
				{
					display_y = Math.Max(area_limits.Top * Globals.tilesetHeight * 8, display_y);
					display_y = Math.Min(((area_limits.Bottom * Globals.tilesetHeight) - Globals.renderSize.Y) * 8, display_y);
				}
			}
        }        

        /// <summary>
        /// Builds a level-up message followed by a three-way stat choice. Each branch raises two
        /// parameters, offset by 10, by 1. The finished list is neither stored nor returned here.
        /// </summary>
        internal void setup_levelup(int actor_id)
        {
            List<EventCommand> eventcommands = new List<EventCommand>();

            // MOSTRA MESSAGGIO
            EventCommand show_text = new EventCommand();
            show_text.code = 101;
            show_text.parameters = new object[4] { "A_1", 3, 0, 2 };
            eventcommands.Add(show_text);

            // MESSAGGIO
            EventCommand show_text_data = new EventCommand();
            show_text_data.code = 401;
            show_text_data.parameters = new object[1] { String.Format(Vocab.LevelUp, Globals.game_actors[actor_id].loc_name, Vocab.level, Globals.game_actors[actor_id].level) };
            eventcommands.Add(show_text_data);

            List<string> choices = new List<string>();
            // levelup_choice[actor_id] needs at least three pairs of parameter ids.
            for (int i = 0; i < 3; i++)
            {
                choices.Add(String.Format("+1 {0} , +1 {1}", Vocab.GetCharName(Game_Actors.levelup_choice[actor_id][i][0]), Vocab.GetCharName(Game_Actors.levelup_choice[actor_id][i][1])));
            }

            show_text = new EventCommand();
            show_text.code = 102;
            show_text.parameters = new object[2] { choices.ToArray(), 1 };
            eventcommands.Add(show_text);

            for (int i = 0; i < 3; i++)
            {
                show_text = new EventCommand();
                show_text.code = 402;
                show_text.indent = 0;
                show_text.parameters = new object[1] { i };
                eventcommands.Add(show_text);

                show_text = new EventCommand();
                show_text.code = 317;
                show_text.indent = 1;
                show_text.parameters = new object[5] { actor_id, Game_Actors.levelup_choice[actor_id][i][0] + 10, 0, 0, 1 };
                eventcommands.Add(show_text);

                show_text = new EventCommand();
                show_text.code = 317;
                show_text.indent = 1;
                show_text.parameters = new object[5] { actor_id, Game_Actors.levelup_choice[actor_id][i][1] + 10, 0, 0, 1 };
                eventcommands.Add(show_text);

                show_text = new EventCommand();
                show_text.code = 115;
                show_text.indent = 1;
                eventcommands.Add(show_text);
            }

            show_text = new EventCommand();
            show_text.code = 0;
            eventcommands.Add(show_text);
        }

        Dictionary<int, int[]> temp_positions = new Dictionary<int, int[]>();
        int temp_positions_mapid = -1;
        internal void save_temp_pos(int p)
        {
            // Saved positions are reset whenever the map changes, so they never carry over from
            // another map.
            if (temp_positions_mapid != map_id)
            {
                temp_positions_mapid = map_id;
                temp_positions.Clear();
            }

            temp_positions[p] = new int[2] { events[p].x, events[p].y };
        }

        internal void add_event(Event eve, bool permanent)
        {
            // Events added at runtime are flagged as user-created, and sprites are rebuilt on the
            // next update_events.
            setup_event(eve, true);
            refresh_characters = true;
        }
    }
}
