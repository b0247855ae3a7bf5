/*
 * Keeps a local debug log and a row of on-screen icon notifications. Log lines get a category and
 * a UTC timestamp, wait in an in-memory buffer, and are appended to a file as length-prefixed
 * strings when the buffer fills, when flushed, or before the file is read back. Notifications are
 * created or changed per procedure and node pair, advanced each frame by Update, which also drops
 * finished ones, and drawn left to right by Draw as 24-pixel icons.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ProjectOne

{
	internal class Game_Log
	{
		//   STAND-ALONE LOG   ------------------------------------------------
		//---------------------   (LOCAL DATA JUST FOR DEBUG, NEVER UPLOADED)  -----

		//Each row of strings will then be saved in a different line
		public List<string> _buffer = new List<string>(10);

		public string file_name = "Log.bin";
		//---------------------------------------------   

		//HARDCODED OPTIONS ----------------
		const int buffer_size = 20;
		//----------------------------------

		//   GAME-AREA NOTIFICATIONS   ---------------------------------------------
		public Texture2D IconsetNetwork;

		bool initialized = false;
		/// <summary>
		/// Each note goes through three phases in order: slide in, stay, slide out.
		/// </summary>
		List<IconNotification> iconNotifications = new List<IconNotification>();


		public enum Category
		{
			General,
			Proc,
			Error,
			All
		};

		static Predicate<IconNotification> ls;

		//LOG

		public List<string> readDataFromFile()
		{
			// Flushing first puts buffered lines into the file, so the result also includes them.
			flush(); //we want a chronologically relevant log, put recently buffered data at the bottom of the file 
			List<string> file_content = new List<string>();
			if (!FileTools.FileExists(file_name))
			{
				log("Il file di Log non esiste");
				return file_content;
			}

			using(Stream str = FileTools.OpenStreamRead(file_name))
			using (BinaryReader bin = new BinaryReader(str))
			{
				while (bin.BaseStream.Position != bin.BaseStream.Length)
				{
					// Inserting at index 0 reverses file order, so the newest entry comes first;
					// ReadString matches the length prefix that BinaryWriter.Write adds.
					file_content.Insert(0, bin.ReadString());
				};
				str.Close();
			}
			return file_content;
		}

		//LINE PROCESSOR, always buffers single occurrences

		public void log(string text) { log(text, Category.General); }
		public void log(string text, Category cat)
		{
			// For example, error("x") gives "ERROR: <time UTC> x", with the time written in
			// invariant culture.
			_buffer.Add(string.Format(
				"{0}: <{1} UTC> {2}",
				cat.ToString().ToUpper(),
				DateTime.UtcNow.ToString(CultureInfo.InvariantCulture),
				text
			));

			if (_buffer.Count >= buffer_size)                 
				flush();
		}

		//special log_entry
		public void proc(string text) { log(text, Category.Proc); }

		public void error(string text) { error(text, null); }
		public void error(string text, Exception e)
		{
			log(text, Category.Error);
			// The exception message becomes its own entry, so one error can add two lines.
			if (e != null)
				log(e.Message, Category.Error);
		}

		public void logToFile(string text)
		{
			// The text is stored without category or timestamp and is written at once.
			_buffer.Add(text);
			flush();
		}

		internal void flush()
		{
			transferDataToFile();
			_buffer.Clear();
		}

		public void transferDataToFile()
		{

			lock (_buffer)
			{
				if (_buffer.Count > 0)
				{
					using (Stream str = FileTools.OpenStreamWrite(file_name, FileMode.Append))
					{
						str.Position = str.Length; //move to EOF, just to be sure
						var bin = new BinaryWriter(str);
						foreach (string log_entry in _buffer)
							bin.Write(log_entry + "\n");
						bin.Flush();
						str.Close();
					}
					_buffer.Clear();
				}
			}
		}




		//   VISUAL FEEDBACK   ----------------------------------------------

		internal void Init()
		{
			if (initialized)
				return;

			initialized = true;
		}


		//Event Notification over Ground area
		internal void Update()
		{
			if (iconNotifications == null || Globals.Graphics == null)
				return;

			if (iconNotifications.Count > 0)
			{
				// The time step comes from the frame rate, not from measured time; at 60 it is
				// about 0.0167 seconds per call.
				var dt = 1f / Globals.Graphics.frame_rate;
				foreach (var note in iconNotifications)
					if (note != null)
						note.Update(dt);

				//filter-out expired ones
				iconNotifications.RemoveAll(i => i.time_out <= 0);
			}
		}


		internal void Draw()
		{
			if (iconNotifications.Count > 0 && IconsetNetwork != null)
			{
				float x = 0;
				float y = 0;
				var src = new Rectangle(0, 0, 24, 24);
				Globals.SpriteBatchBegin(DrawContext.Map, SpriteSortMode.FrontToBack);
				foreach (var note in iconNotifications)
				{
					// The icon sheet holds five 24-pixel icons per row; icon_id 7 gives source X
					// 48 and Y 24.
					src.X = (note.icon_id % 5) *24;
					src.Y = (note.icon_id / 5) * 24;

					// For example, time_in 0.1 of 0.2 gives y = Lerp(-24, 0, 0.5) = -12, which is
					// halfway into view.
					if (note.time_in > 0) //appear
						y = MathHelper.Lerp(-24, 0, 1 - (note.time_in / IconNotification.duration_transition));
					else if (note.life <= 0) //vanish
						y = MathHelper.Lerp(0, -24, 1 - (note.time_out / IconNotification.duration_transition));
					else
						y = 0; //stay
					
					Globals.SpriteBatch.Draw(IconsetNetwork, new Vector2(x, y), src, Color.White);
					x += 24;
				}
				Globals.SpriteBatch.End();
			}
		}


		internal void Process_IconNotification(int icon_id, int procedure_id, int node_id) {

            // Notes are matched on the procedure and node pair; icon_id 0 ends the matching note.
            var note = iconNotifications.Find(i => i.proc_id == procedure_id && i.node_id == node_id);
            if (note == null && icon_id != 0)
            {
                // Icons 4, 5 and 6 do not count down and stay until icon 0 arrives for the same
                // pair.
                bool expires = (icon_id != 4 && icon_id != 5 && icon_id != 6);
                iconNotifications.Add (new IconNotification(icon_id, procedure_id, node_id, expires));
            } else if (note != null)
            {
                if (icon_id == 0)
                {
                    note.expires = true;
                    // With life at 0, the next Update after slide-in begins the slide-out.
                    note.life = 0;
                }
                else
                {
                    // This checks the icon being replaced: the note stops expiring only if that
                    // icon was 4, whatever the new icon is.
                    note.expires = (note.icon_id == 4) ? false : true;
                    note.icon_id = icon_id;
                }
            }
		}


		//add a new note from code (not bound to a proc)
		internal void Add_IconNotification(int icon_id, float duration)
		{
            // Both ids are -2, and life is set to the given duration in seconds.
            var note = new IconNotification(icon_id, -2, -2, true);
            note.life = duration;
            iconNotifications.Add (note);
		}



		//
		// ICON NOTIFICATION
		//
		class IconNotification
		{
			internal const float duration_transition = .2f;
			internal const float duration = 3;
			internal int icon_id, proc_id, node_id;
			internal float time_in = duration_transition;
			internal float time_out = duration_transition;
			internal float life = duration;
			internal bool expires = true;

			public IconNotification(int icon_id, int procedure_id, int node_id, bool expires)
			{
				this.icon_id = icon_id;
				this.proc_id = procedure_id;
				this.node_id = node_id;
				this.expires = expires;
			}

			/// <summary>
			/// The phases run one after another; a note that does not expire stays in the middle
			/// phase until its life is set to 0.
			/// </summary>
			public void Update(float dt)
			{
				if (time_in > 0)
					time_in -= dt;
				else
				{
					if (life > 0)
					{
						if (expires)
							life -= dt;
					}
					else
					{
						if (time_out > 0)
							time_out -= dt;
					}
				}
			}
		}

    }
  

}
