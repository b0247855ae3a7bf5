/*
 * Holds the game's data types, its settings and its file access. Database.Load reads the shipped
 * JSON database, and DataFile.Load copies a "name=value" text file into a type's static fields by
 * reflection. Preferences keeps one shared instance: Load replaces it, and Save writes it as JSON
 * and also rewrites the played account's Options file through AccountUtilities. Database.options
 * is used both for the database and for the settings. FileTools passes save-file calls to a single
 * storage folder, and Cache loads system textures once per name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ProjectOne;
using RPGData_Droid;

namespace RPG
{
	public class BaseItem
	{
		public int id;
		public string name = "";
		public int icon_index;
		public string description = "";
	}

	public class Item : BaseItem { public int price; }
	public class Skill : BaseItem { public int mp_cost; }
	public class Weapon : BaseItem { public int atk; }

	public class Actor
	{
		public int id;
		public string name = "";
		public int initial_level = 1;
		public int maxhp = 100, maxmp = 20;
	}

	public class Enemy
	{
		public int id;
		public string name = "";
		public int maxhp = 10, maxmp;
	}

	public class Troop
	{
		public int id;
		public string name = "";
		/// <summary>Enemy ids, one per member.</summary>
		public int[] members = new int[0];
	}

	public class AudioFile
	{
		public string name;
		public int volume = 100;

		public AudioFile(string name) { this.name = name; }

		public virtual void play() { }
	}

	public class BGM : AudioFile
	{
		public BGM(string name) : base(name) { }
		public override void play() { Globals.Sound.play_BGM(this); }
	}

	public class BGS : AudioFile
	{
		public BGS(string name) : base(name) { }
		public override void play() { Globals.Sound.play_BGS(this); }
	}

	/// <summary>
	/// Plain text data: one "name=value" a line, arrays as "a|b|c", '#' starts a comment line.
	/// Each name sets the static field of that name.
	/// </summary>
	public static class DataFile
	{
		/// <summary>
		/// Only public fields can be found, because GetField is called with no binding flags, and
		/// SetValue with null needs them to be static. A value that doesn't convert throws, and the
		/// rest of the file is then not read. For example, "respect_tilesafe=true" sets the bool to
		/// true, and "a=x|y" on a string[] field gives two entries.
		/// </summary>
		public static void Load(Type type, string path)
		{
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				// A '#' line is skipped even when it holds an '='. The name is trimmed but the
				// value is not.
				if (line.StartsWith("#") || eq < 0) continue;
				var field = type.GetField(line.Substring(0, eq).Trim());
				// A literal backslash-n becomes a newline, so one line can carry text of several
				// lines.
				string value = line.Substring(eq + 1).Replace("\\n", "\n");
				if (field == null) continue;
				if (field.FieldType == typeof(string[]))
					field.SetValue(null, value.Split('|'));
				else
					field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			}
		}
	}

	/// <summary>
	/// The values are single bits so they can be combined; the default in Preferences sets all
	/// three, which is 7.
	/// </summary>
	[Flags]
	public enum Features
	{
		None = 0,
		Menus = 1,
		MaterialMaps = 2,
		InitAll = 4
	}

	/// <summary>
	/// Build settings, read from Data/Constants.txt.
	/// </summary>
	public static class Constants
	{
		public static bool developer_mode_enabled;
		public static bool respect_tilesafe;
		public static string current_endpoint = "127.0.0.1:8080";
		public static string game_version = "1.0";

		public static Features EnabledFeatures
		{
			get { return Preferences.instance.features; }
		}

		/// <summary>
		/// The change is saved at once. For example, with features at 7, turning MaterialMaps off
		/// gives 7 &amp; ~2 = 5.
		/// </summary>
		public static void ToggleFeature(Features feature, bool enabled)
		{
			if (enabled)
				Preferences.instance.features |= feature;
			else
				Preferences.instance.features &= ~feature;
			Preferences.Save();
		}
	}

	/// <summary>
	/// The save storage: files live under the device's external storage, in the game's folder.
	/// </summary>
	public static class FileTools
	{
		/// <summary>
		/// The folder path is built once, when FileTools is first used.
		/// </summary>
		public static FileManager Saves = new FileManager_StorageFolder(
			Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "ProjectOne"));

		public static bool FileExists(string name) { return Saves.FileExists(name); }
		public static Stream OpenStreamRead(string name) { return Saves.OpenStreamRead(name); }
		public static Stream OpenStreamWrite(string name, FileMode mode) { return Saves.OpenStreamWrite(name, mode); }
		public static Stream CreateFile(string name) { return Saves.CreateFile(name); }
		public static DateTimeOffset GetLastWriteTime(string name) { return Saves.GetLastWriteTime(name); }
		public static bool DirectoryExists(string name) { return Saves.DirectoryExists(name); }
		public static void CreateDirectory(string name) { Saves.CreateDirectory(name); }
		public static List<string> GetFiles(string path, string pattern) { return new List<string>(Saves.GetFiles(path, pattern)); }
	}

	public enum TouchMode
	{
		Pad,
		Swipe,
		Tap
	}

	/// <summary>
	/// Player settings, kept in Preferences.json in the save storage.
	/// </summary>
	public class Preferences
	{
		/// <summary>
		/// Load swaps this for a new object, so a reference kept from before then shows the old
		/// values.
		/// </summary>
		public static Preferences instance = new Preferences();
		const string file_name = "Preferences.json";

		public TouchMode touchMode;
		public bool check_online_messages = true;
		public bool muted;
		public float overscan;
		public int input_scale = 10, touch_opacity = 10;
		public Features features = Features.Menus | Features.MaterialMaps | Features.InitAll;
		public string language = "en";
		/// <summary>The player's account id for analytics; empty until the social menu signs in.</summary>
		public static string user_id = "";
		/// <summary>The local account played now; each one keeps its own Options_N.rvdata.</summary>
		public AccountData account = new AccountData(0);
		/// <summary>The time of the newest change log note already downloaded.</summary>
		public static int changeLog_last_timestamp;

		/// <summary>
		/// This wraps the static field so that it is written to and read back from the JSON, since
		/// the serializer leaves static fields out.
		/// </summary>
		public int changelog_time { get { return changeLog_last_timestamp; } set { changeLog_last_timestamp = value; } }
		/// <summary>0 when unset, else the language's place in Vocab.language_codes plus one.</summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public int favored_language { get { return Array.IndexOf(Vocab.language_codes, language) + 1; } }
		public static int account_number { get { return instance.account.account_number; } }
		public static string username { get { return instance.account.username; } }
		public static string displayname { get { return instance.account.displayname; } }

		public static float overscanSizePercent { get { return instance.overscan; } set { instance.overscan = value; } }
		public static int inputScaleX { get { return instance.input_scale; } set { instance.input_scale = value; } }
		public static int touchOpacityX { get { return instance.touch_opacity; } set { instance.touch_opacity = value; } }
		public static bool IsMuted
		{
			get { return instance.muted; }
			// The new volume applies right away, but it isn't saved until Save is called.
			set { instance.muted = value; Globals.Sound?.apply_volumes(); }
		}

		/// <summary>
		/// FileMode.Create truncates the old file. Each save also rewrites the account's own binary
		/// file.
		/// </summary>
		public static void Save()
		{
			using (Stream s = FileTools.OpenStreamWrite(file_name, FileMode.Create))
				JsonSerializer.Serialize(s, instance, Database.options);
			AccountUtilities.writePreferences(instance.account);
		}

		/// <summary>
		/// The instance is reset to defaults first, so a missing file leaves the defaults. Fields
		/// absent from the JSON keep the values they get at construction.
		/// </summary>
		public static void Load()
		{
			instance = new Preferences();
			if (!FileTools.FileExists(file_name)) return;
			using (Stream s = FileTools.OpenStreamRead(file_name))
				instance = JsonSerializer.Deserialize<Preferences>(s, Database.options);
		}
	}

	/// <summary>A local account: its server name and password where registered, and its game slot.</summary>
	public class AccountData
	{
		public int account_number, slot_id;
		public string username = "", displayname = "", password = "";
		public bool isPlaying = true;
		/// <summary>
		/// This is not saved. ToString uses it to tell an unused account from a guest.
		/// </summary>
		[System.Text.Json.Serialization.JsonIgnore]
		public bool file_exists;

		public AccountData() { }

		public AccountData(int account_number) { this.account_number = account_number; }

		/// <summary>
		/// Where there is no display name, the label shows the guest text if the account's file
		/// exists, else "-". For example, an unregistered account 2 with a file gets
		/// Vocab.account_label filled with 2 and Vocab.guest.
		/// </summary>
		public override string ToString()
		{
			return string.Format(Vocab.account_label, account_number, string.IsNullOrEmpty(displayname) ? (file_exists ? Vocab.guest : "-") : displayname);
		}
	}

	/// <summary>
	/// Textures by name. Art the game doesn't ship is a blank placeholder.
	/// </summary>
	public static class Cache
	{
		/// <summary>
		/// Textures are never removed, so each name loads at most once while the game runs.
		/// </summary>
		static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

		public static Texture2D System(string name)
		{
			var device = Globals.Graphics?.device;
			// Nothing is cached before the device exists, so a later call still loads the texture.
			if (device == null) return null;
			if (!textures.TryGetValue(name, out Texture2D tex))
			{
				string path = Path.Combine(AppContext.BaseDirectory, "Content", "Graphics", "System", name + ".png");
				// A missing file gets a 512×512 texture that is cached like a real one, so the
				// file check happens once per name.
				tex = File.Exists(path) ? Texture2D.FromFile(device, path) : new Texture2D(device, 512, 512);
				textures[name] = tex;
			}
			return tex;
		}
	}
}

namespace RPGData_Droid
{
	using RPG;

	public class AchievementInfo
	{
		public int id, steps_max;
		public string name = "";
	}

	/// <summary>
	/// The game's database, shipped as Data/Database.json.
	/// </summary>
	public class Database
	{
		public Actor[] actors = new Actor[0];
		public Enemy[] enemies = new Enemy[0];
		public Troop[] troops = new Troop[0];
		public Item[] items = new Item[0];
		public Skill[] skills = new Skill[0];
		public Weapon[] weapons = new Weapon[0];
		public AchievementInfo[] achievements = new AchievementInfo[0];
		public string battle_bgm = "";

		/// <summary>
		/// IncludeFields is needed because these classes keep their data in public fields, which
		/// would otherwise be neither read nor written.
		/// </summary>
		public static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public static Database Load(string path)
		{
			// JSON names must match the field names. A missing file throws here.
			return JsonSerializer.Deserialize<Database>(File.ReadAllText(path), options);
		}
	}
}
