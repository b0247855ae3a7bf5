using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace ProjectOne
{
	/// <summary>
	/// A screen of the game on the scene stack: it fades in when made, fades out on request,
	/// and draws the windows it made.
	/// </summary>
	public abstract class Scene_Base
	{
		/// <summary>The scene being made, which the windows made now belong to.</summary>
		internal static Scene_Base building;
		public const int WLH = Window_Base.WLH;
		const float fade_step = 1f / 15;

		public List<Window> windows = new List<Window>();
		public Action onTransitionOutFinished;
		/// <summary>1 is black, 0 fully shown.</summary>
		protected float fade = 1;
		bool fading_out;

		protected Scene_Base()
		{
			building = this;
		}

		public static void register(Window w)
		{
			(building ?? Globals.scene)?.windows.Add(w);
		}

		public bool transition_in_done { get { return !fading_out && fade <= 0; } }

		public virtual void start() { }

		public virtual void Update()
		{
			if (fading_out)
			{
				fade = Math.Min(1, fade + fade_step);
				if (fade >= 1 && onTransitionOutFinished != null)
				{
					var finished = onTransitionOutFinished;
					onTransitionOutFinished = null;
					finished();
				}
			}
			else
				fade = Math.Max(0, fade - fade_step);
		}

		public void StartTransitionOut()
		{
			fading_out = true;
		}

		public virtual void Draw()
		{
			Globals.SpriteBatchBegin(DrawContext.Menu, SpriteSortMode.Deferred);
			windows.RemoveAll(w => w.disposed);
			foreach (Window w in windows.OrderBy(w => w.z).ToList())
				w.Draw();
			draw_contents();
			if (fade > 0)
				Globals.SpriteBatch.Draw(Globals.Graphics.pixel, new Rectangle(0, 0, Globals.viewSize.X, Globals.viewSize.Y), Color.Black * fade);
			Globals.SpriteBatch.End();
		}

		/// <summary>What the scene draws above its windows.</summary>
		protected virtual void draw_contents() { }

		public virtual void terminate()
		{
			foreach (Window w in windows)
				w.Dispose();
			windows.Clear();
		}

		protected virtual void returnScene()
		{
			Globals.scene_stack_pop_last();
		}

		/// <summary>Lays the scene out again for a new screen size.</summary>
		public virtual void reset_layout() { }

		public virtual Scene_Type scene_type { get { return Scene_Type.Menu; } }
		public virtual Screen_Type screen_type { get { return Screen_Type.MenuScreen; } }
	}

	/// <summary>
	/// A scene shown while the game starts: it can wait for a click before the next scene.
	/// </summary>
	public abstract class Scene_StartupBase : Scene_Base
	{
		protected bool showClickToStart, waiting_click;

		protected bool canTransitionToNextScene { get { return transition_in_done; } }

		protected override void draw_contents()
		{
			if (showClickToStart && waiting_click)
			{
				var text = Vocab.click_to_start;
				var size = Globals.Graphics.font.MeasureString(text);
				Globals.SpriteBatch.DrawString(Globals.Graphics.font, text,
					new Vector2(Globals.screen.Center.X - size.X / 2, Globals.screen.Bottom - 2 * size.Y), Window.normalFontColor);
			}
		}

		public override Scene_Type scene_type { get { return Scene_Type.Startup; } }
	}

	/// <summary>The map the party walks on; the game ships no maps.</summary>
	public class Scene_Map : Scene_Base
	{
		public override Scene_Type scene_type { get { return Scene_Type.Map; } }
		public override Screen_Type screen_type { get { return Screen_Type.MapScreen; } }
	}

	/// <summary>
	/// The battle with Globals.game_troop: the troop's arrival shows in the battle message; ACCEPT
	/// or BACK ends it, the map music plays again and the scene below comes back.
	/// </summary>
	class Scene_Battle : Scene_Base
	{
		public Window_BattleMessage message_window;

		public Scene_Battle()
		{
			message_window = new Window_BattleMessage();
			foreach (Game_EnemyCharacter enemy in Globals.game_troop.members)
				message_window.add_instant_text(string.Format(Vocab.emerge, enemy.name));
		}

		public override void Update()
		{
			base.Update();
			message_window.Update();
			if (Globals.Input.click(Command.ACCEPT) || Globals.Input.click(Command.BACK))
			{
				StartTransitionOut();
				onTransitionOutFinished = () =>
				{
					Globals.game_temp.map_bgm?.play();
					Globals.game_temp.map_bgs?.play();
					Globals.scene_stack_pop_last();
				};
			}
		}

		protected override void draw_contents()
		{
			if (!message_window.visible) return;
			for (int i = Math.Max(0, message_window.line_number - 4); i < message_window.line_number; i++)
				message_window.draw_line(i);
		}

		public override Scene_Type scene_type { get { return Scene_Type.Battle; } }
		public override Screen_Type screen_type { get { return Screen_Type.BattleScreen; } }
	}

	/// <summary>The credits; ACCEPT or BACK goes back.</summary>
	public class Scene_Credits : Scene_Base
	{
		public override void Update()
		{
			base.Update();
			if (Globals.Input.click(Command.ACCEPT) || Globals.Input.click(Command.BACK))
				returnScene();
		}

		protected override void draw_contents()
		{
			var font = Globals.Graphics.font;
			for (int i = 0; i < Vocab.credits_text.Length; i++)
			{
				var size = font.MeasureString(Vocab.credits_text[i]);
				Globals.SpriteBatch.DrawString(font, Vocab.credits_text[i],
					new Vector2(Globals.screen.Center.X - size.X / 2, Globals.screen.Y + 48 + i * WLH * 1.5f), Window.normalFontColor);
			}
		}
	}

	/// <summary>
	/// The language list: ACCEPT takes the language and saves it; the menus come back in it,
	/// unless the game is starting, when the next scene goes on.
	/// </summary>
	public class Scene_Language : Scene_Base
	{
		bool first_start;
		Window_Command list;

		public Scene_Language(bool first_start)
		{
			this.first_start = first_start;
			list = new Window_Command(240, Vocab.language_names, 1, Vocab.language_names.Length, 0, 1);
			list.index = Math.Max(0, Array.IndexOf(Vocab.language_codes, Preferences.instance.language));
			reset_layout();
		}

		public override void reset_layout()
		{
			list.setXY(Globals.screen.Center.X - 120, Globals.screen.Center.Y - list.rectangle.Height / 2);
		}

		public override void Update()
		{
			base.Update();
			list.Update();
			if (Globals.Input.click(Command.ACCEPT))
			{
				Preferences.instance.language = Vocab.language_codes[list.index];
				Preferences.Save();
				Vocab.Load(Preferences.instance.language);
				leave();
			}
			else if (Globals.Input.click(Command.BACK))
				leave();
		}

		void leave()
		{
			Globals.scene_stack_pop_last();
			if (!first_start)
				Globals.scene_stack_push(new Scene_NewInterface(Scene_NewInterface.MainMenu()));
		}
	}
}
