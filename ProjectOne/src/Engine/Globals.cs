using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;
using RPGData_Droid;

namespace ProjectOne
{
	public enum DrawContext
	{
		Map,
		Menu
	}

	public enum Scene_Type
	{
		Map,
		Battle,
		Menu,
		Startup
	}

	public enum Screen_Type
	{
		MapScreen,
		BattleScreen,
		MenuScreen
	}

	/// <summary>
	/// The device the game draws on, its screen area and frame rate.
	/// </summary>
	public class Game_Graphics
	{
		public GraphicsDevice device;
		public int frame_rate = 60;
		public SpriteFont font;
		public Texture2D pixel;

		public Game_Graphics(GraphicsDevice device, SpriteFont font)
		{
			this.device = device;
			this.font = font;
			pixel = new Texture2D(device, 1, 1);
			pixel.SetData(new[] { Color.White });
		}
	}

	/// <summary>
	/// The game's shared state: the scene stack, the data, the game objects and the services.
	/// </summary>
	static class Globals
	{
		public static Game_Graphics Graphics;
		public static SpriteBatch SpriteBatch;
		public static Input Input = new Input();
		public static Sound Sound = new Sound();
		public static Game_Log Log = new Game_Log();
		public static Common.Scheduler offlineScheduler = new Common.Scheduler(60);
		public static Window_TextInput textInput_window = new Window_TextInput();
		public static string data_folder = Path.Combine(AppContext.BaseDirectory, "Data");

		/// <summary>The screen area the game lays out in: the view less the overscan margin.</summary>
		public static Rectangle screen = new Rectangle(0, 0, 640, 480);
		public static Point viewSize = new Point(640, 480);

		public static Troop[] data_troops;
		public static Enemy[] data_enemies;
		public static Actor[] data_actors;
		public static Item[] data_items;
		public static Skill[] data_skills;
		public static Weapon[] data_weapons;
		public static Database data_system;

		public static Game_Options game_options;
		public static Game_System game_system;
		public static Game_Temp game_temp;
		public static Game_Party game_party;
		public static Game_Troop game_troop;
		public static Game_Player game_player;
		public static Game_Switches game_switches;
		public static Game_Achievements game_achieves;
		public static Game_Map game_map;
		public static Game_Strings game_strings = new Game_Strings();
		public static Net_PublicData net_publicData = new Net_PublicData();

		static List<Scene_Base> scene_stack = new List<Scene_Base>();
		/// <summary>The scene most recently pushed or uncovered.</summary>
		public static Scene_Base new_scene;
		/// <summary>
		/// Makes the scene that starts the game when the stack is empty: the menu, under the change
		/// log at the first start.
		/// </summary>
		public static Func<Scene_Base> first_scene = () =>
		{
			first_scene = () => new Scene_NewInterface(Scene_NewInterface.MainMenu());
			scene_stack_push(first_scene());
			return new Scene_ChangerLog();
		};

		public static Scene_Base scene
		{
			get { return scene_stack.Count > 0 ? scene_stack[scene_stack.Count - 1] : null; }
		}

		public static IReadOnlyList<Scene_Base> stack { get { return scene_stack; } }

		public static void scene_stack_push(Scene_Base s)
		{
			scene_stack.Add(s);
			new_scene = s;
			Scene_Base.building = null;
		}

		/// <summary>Ends the top scene; the one below it becomes current.</summary>
		public static void scene_stack_pop_last()
		{
			if (scene_stack.Count == 0) return;
			var last = scene;
			scene_stack.RemoveAt(scene_stack.Count - 1);
			last.terminate();
			new_scene = scene;
		}

		public static void clear_stack()
		{
			while (scene_stack.Count > 0)
				scene_stack_pop_last();
		}

		/// <summary>
		/// With first set, loads the settings, the data and the game objects; each call lays the
		/// screen out again.
		/// </summary>
		public static void Initialize(bool first)
		{
			if (first)
			{
				DataFile.Load(typeof(Constants), Path.Combine(data_folder, "Constants.txt"));
				Preferences.Load();
				Vocab.Load(Preferences.instance.language);
				LoadDatabase();
				game_options = Game_Options.Load();
				Log.Init();
				LoadSaveUtilities.load_party();
				JalraDex.WebServices.setup_blob(Preferences.username, Preferences.displayname, Preferences.instance.account.slot_id);
				JalraDex.WebServices.check_online();
			}
			reset_resize();
		}

		public static void LoadDatabase()
		{
			data_system = Database.Load(Path.Combine(data_folder, "Database.json"));
			data_troops = data_system.troops;
			data_enemies = data_system.enemies;
			data_actors = data_system.actors;
			data_items = data_system.items;
			data_skills = data_system.skills;
			data_weapons = data_system.weapons;
			game_system = new Game_System();
			game_temp = new Game_Temp();
			game_party = new Game_Party();
			game_troop = new Game_Troop();
			game_player = new Game_Player();
			game_switches = new Game_Switches();
			game_map = new Game_Map();
			game_achieves = Game_Achievements.Load();
		}

		/// <summary>
		/// Lays the screen out for the current view size and overscan, and has every scene on
		/// the stack lay itself out again.
		/// </summary>
		public static void reset_resize()
		{
			if (GameState._window != null)
				viewSize = GameState._window.ClientBounds.Size;
			int mx = (int)(viewSize.X * Preferences.overscanSizePercent / 100f);
			int my = (int)(viewSize.Y * Preferences.overscanSizePercent / 100f);
			screen = new Rectangle(mx, my, viewSize.X - 2 * mx, viewSize.Y - 2 * my);
			foreach (var s in scene_stack)
				s.reset_layout();
		}

		/// <summary>One frame of the game: input, the open message or else the current scene.</summary>
		public static void Update(KeyboardState keys)
		{
			Input.Update(keys);
			if (scene == null)
				scene_stack_push(first_scene());
			offlineScheduler.Update();
			Log.Update();
			JalraDex.SmartRequest.Dispatch();
			if (textInput_window.active)
				textInput_window.Update();
			else if (!SocialUtilities.UpdateMessage())
				scene.Update();
		}

		public static void Draw()
		{
			Graphics.device.Clear(Color.Black);
			scene?.Draw();
			SpriteBatchBegin(DrawContext.Menu, SpriteSortMode.Deferred);
			SocialUtilities.DrawMessage();
			textInput_window.Draw();
			SpriteBatch.End();
			Log.Draw();
		}

		public static void SpriteBatchBegin(DrawContext context, SpriteSortMode mode)
		{
			SpriteBatch.Begin(mode, BlendState.AlphaBlend, SamplerState.PointClamp);
		}
	}
}
