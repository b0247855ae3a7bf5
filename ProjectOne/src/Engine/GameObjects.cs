/*
 * Holds the run-time game objects that Globals builds from the loaded database: the party copied
 * from the actors, the enemies of the next battle, and small state holders. Achievements and
 * options persist as JSON through FileTools. Game_Achievements stores only step counts by id and
 * rebuilds the full entries from data_system on load. Game_Options serializes itself whole and
 * re-applies the sound volumes after each save and load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Xna.Framework;
using RPG;
using RPGData_Droid;

namespace ProjectOne
{
	public class Game_Battler
	{
		public string name = "";
		public int hp, mp, maxhp, maxmp;
	}

	public class Game_Actor : Game_Battler
	{
		public int actor_id, level;

		public Game_Actor(Actor actor)
		{
			actor_id = actor.id;
			name = actor.name;
			level = actor.initial_level;
			// HP and MP start full, at the actor's maximum.
			hp = maxhp = actor.maxhp;
			mp = maxmp = actor.maxmp;
		}
	}

	public class Game_Party
	{
		public List<Game_Actor> members = new List<Game_Actor>();
		/// <summary>
		/// The same list object as members, not a copy.
		/// </summary>
		public List<Game_Actor> actors { get { return members; } }
		public Dictionary<int, int> items = new Dictionary<int, int>();

		public Game_Party()
		{
			// Adds one member per database actor, in database order, so the party holds every
			// actor.
			foreach (Actor a in Globals.data_actors)
				members.Add(new Game_Actor(a));
		}

		public int item_number(BaseItem item)
		{
			// Counts are keyed by item id; an id that is absent counts as zero.
			return items.TryGetValue(item.id, out int n) ? n : 0;
		}
	}

	/// <summary>
	/// The enemies of the battle to come; a troop's members are named after their enemy, with a
	/// letter where one enemy stands more than once.
	/// </summary>
	public class Game_Troop
	{
		public Troop troop;
		/// <summary>Set for a battle against a friend.</summary>
		public static bool is_challenge;
		public List<Game_EnemyCharacter> members = new List<Game_EnemyCharacter>();

		/// <summary>Troop ids start at 1.</summary>
		public void setup(int troop_id)
		{
			// Ids start at 1, so troop 1 is index 0. An id of 0 or one past the array throws.
			troop = Globals.data_troops[troop_id - 1];
			members.Clear();
			for (int i = 0; i < troop.members.Length; i++)
			{
				// First throws if no enemy has the member's id.
				string enemyName = Globals.data_enemies.First(e => e.id == troop.members[i]).name;
				// same counts this enemy across the whole troop, and nth counts it before index i.
				// For members [5, 7, 5] with enemy 5 named "Slime", index 0 gives "Slime A" and
				// index 2 gives "Slime B", while enemy 7 keeps its plain name.
				int same = troop.members.Count(m => m == troop.members[i]);
				int nth = troop.members.Take(i).Count(m => m == troop.members[i]);
				members.Add(new Game_EnemyCharacter(same > 1 ? enemyName + " " + (char)('A' + nth) : enemyName, i, enemyName));
			}
		}
	}

	public class Game_System
	{
		/// <summary>
		/// Reads data_system when constructed, so the database must already be loaded, as
		/// LoadDatabase does before creating this.
		/// </summary>
		public object battle_bgm = new BGM(Globals.data_system.battle_bgm);
	}

	public class Game_Temp
	{
		public AudioFile map_bgm, map_bgs;
		/// <summary>The scene asked for when the menu closes.</summary>
		public string next_scene;
	}

	public class Game_Player
	{
		public int direction = 2, pattern = 1;

		/// <summary>Stands still: back to the standing pattern.</summary>
		public void straighten()
		{
			// Only the frame resets; direction is kept.
			pattern = 1;
		}
	}

	public class Game_Switches
	{
		public bool developer_mode, is_plus_mode_unlocked;
	}

	public class Game_Map
	{
		public Game_Interpreter interpreter = new Game_Interpreter();
	}

	public class Game_Interpreter
	{
		/// <summary>Battle: the troop id (0 keeps the troop set up), the opponent, can escape, can lose.</summary>
		public void command_301(object[] parameters)
		{
			// The parameter must be a boxed int or the cast throws. Any id of 0 or less keeps the
			// current troop, and the battle scene is pushed either way.
			if ((int)parameters[0] > 0)
				Globals.game_troop.setup((int)parameters[0]);
			Globals.scene_stack_push(new Scene_Battle());
		}
	}

	/// <summary>The texts' settings: the language under test, if any.</summary>
	public class Game_Strings
	{
		public string beta_lang;
	}

	public class AchievementData : AchievementLocalData
	{
		public AchievementData(int id, int steps, int steps_max, string name)
			: base(id, 0, steps_max, name, 0, null)
		{
			// The base receives 0 for its second argument, and the given steps then overwrite that
			// value.
			this.steps = steps;
		}
	}

	/// <summary>
	/// The achievements by id, their progress kept in Achievements.json in the save storage.
	/// </summary>
	public class Game_Achievements : Dictionary<int, AchievementData>
	{
		const string file_name = "Achievements.json";

		public int CompletedCount
		{
			// Only an exact match with steps_max counts as complete.
			get { return Values.Count(a => a.steps == a.steps_max); }
		}

		public static Game_Achievements Load()
		{
			var steps = new Dictionary<int, int>();
			// When the file is missing, every achievement starts at 0 steps.
			if (FileTools.FileExists(file_name))
				using (Stream s = FileTools.OpenStreamRead(file_name))
					steps = JsonSerializer.Deserialize<Dictionary<int, int>>(s);
			var all = new Game_Achievements();
			// Only achievements defined in data_system are built, so a saved id with no definition
			// is dropped.
			foreach (AchievementInfo a in Globals.data_system.achievements)
				all[a.id] = new AchievementData(a.id, steps.TryGetValue(a.id, out int n) ? n : 0, a.steps_max, a.name);
			return all;
		}

		public void Save()
		{
			// FileMode.Create truncates the file. Only the id-to-steps pairs are written.
			using (Stream s = FileTools.OpenStreamWrite(file_name, FileMode.Create))
				JsonSerializer.Serialize(s, this.ToDictionary(p => p.Key, p => p.Value.steps));
		}
	}

	/// <summary>
	/// The player's look and sound choices, kept in Options.json in the save storage; each
	/// change takes effect and is saved at once.
	/// </summary>
	public class Game_Options
	{
		const string file_name = "Options.json";
		public static readonly string[] colorNames = { "White", "Yellow", "Red", "Green", "Blue", "Grey", "Black" };
		/// <summary>
		/// Index-aligned with colorNames. The color fields store indices into these arrays, so the
		/// defaults are White text, a Grey border, a Blue high gradient and a Black low gradient.
		/// </summary>
		public static readonly Color[] colors = { Color.White, Color.Yellow, Color.Red, Color.LimeGreen, Color.RoyalBlue, Color.Gray, Color.Black };
		public static readonly string[] cursor_names = { "Arrow", "Bar", "Frame" };

		/// <summary>
		/// music and sound are percentages, which apply_volumes divides by 100.
		/// </summary>
		public int music = 100, sound = 100, font_color, border_color = 5, hi_color = 4, low_color = 6, cursor;
		public bool hidden_overlay, force_vkeyboard;

		/// <summary>
		/// JsonIgnore keeps these wrappers out of the JSON. Each setter writes the whole options
		/// file.
		/// </summary>
		[JsonIgnore] public int MusicVolume { get { return music; } set { music = value; Save(); } }
		[JsonIgnore] public int SoundVolume { get { return sound; } set { sound = value; Save(); } }
		[JsonIgnore] public int FontColor { get { return font_color; } set { font_color = value; Save(); } }
		[JsonIgnore] public int BorderColor { get { return border_color; } set { border_color = value; Save(); } }
		[JsonIgnore] public int HiGradientColor { get { return hi_color; } set { hi_color = value; Save(); } }
		[JsonIgnore] public int LowGradientColor { get { return low_color; } set { low_color = value; Save(); } }
		[JsonIgnore] public int CursorIndex { get { return cursor; } set { cursor = value; Save(); } }

		/// <summary>
		/// Static, so it acts on Globals.game_options and not on the instance at hand.
		/// </summary>
		public static bool HiddenOverlay
		{
			get { return Globals.game_options.hidden_overlay; }
			set { Globals.game_options.hidden_overlay = value; Globals.game_options.Save(); }
		}

		public static bool ForceVKeyboard
		{
			get { return Globals.game_options.force_vkeyboard; }
			set { Globals.game_options.force_vkeyboard = value; Globals.game_options.Save(); }
		}

		/// <summary>Back to the defaults, saved.</summary>
		public void Reset()
		{
			// Replaces the global instance while the instance it is called on stays unchanged, so
			// a holder of the old object no longer sees the current options.
			Globals.game_options = new Game_Options();
			Globals.game_options.Save();
		}

		public void Save()
		{
			using (Stream s = FileTools.OpenStreamWrite(file_name, FileMode.Create))
				JsonSerializer.Serialize(s, this, Database.options);
			// Volumes are re-applied from Globals.game_options, so a change to the global instance
			// is heard at once.
			Globals.Sound.apply_volumes();
		}

		public static Game_Options Load()
		{
			var options = new Game_Options();
			// With no file, the defaults are used.
			if (FileTools.FileExists(file_name))
				using (Stream s = FileTools.OpenStreamRead(file_name))
					options = JsonSerializer.Deserialize<Game_Options>(s, Database.options);
			// Assigned before apply_volumes, because that method reads Globals.game_options.
			Globals.game_options = options;
			Globals.Sound.apply_volumes();
			return options;
		}
	}
}
