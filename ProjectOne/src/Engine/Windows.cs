/*
 * Draws framed boxes with SpriteBatch, using the colours chosen in the options, and draws text,
 * icons and gauges at points inside their padding. Window paints the gradient and the border, and
 * Window_Base adds helpers that all draw through the shared fontColor field, so a caller sets that
 * colour before it draws text. Window_Command adds a scrolling cursor over a grid of strings.
 * Window_TextInput wraps a Window_Base around typed text and a callback. Game_Message measures
 * text and wraps it at spaces, and it falls back to an estimate before the font is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using RPG;

namespace ProjectOne
{
	/// <summary>
	/// A framed box on screen, drawn by the scene that made it, in its player-chosen colours.
	/// </summary>
	public class Window
	{
		/// <summary>
		/// Position and outer size on screen; the contents and every draw helper use coordinates
		/// relative to its top-left corner plus padding.
		/// </summary>
		public Rectangle rectangle;
		/// <summary>
		/// openness runs from 0 to 255: 0 hides the window, values in between squash its height
		/// about its centre, and 255 is fully open.
		/// </summary>
		public int z, openness = 255, padding = 16;
		public bool visible = true, active = true, disposed;
		public Color fontColor = Color.White;

		/// <summary>
		/// An index into Game_Options.colors that is read on each access, so a change of option
		/// shows at the next draw.
		/// </summary>
		public static Color normalFontColor { get { return Game_Options.colors[Globals.game_options.FontColor]; } }
		public static Color disabledFontColor { get { return normalFontColor * 0.5f; } }
		public Color normal_color { get { return normalFontColor; } }

		/// <summary>The inside of the frame, less the padding.</summary>
		public Rectangle contents
		{
			// Only the size is meaningful here, since the helpers add the origin. For example, a
			// 640-wide window with padding 16 gives a Width of 608.
			get { return new Rectangle(0, 0, rectangle.Width - 2 * padding, rectangle.Height - 2 * padding); }
		}

		public void setXY(int x, int y)
		{
			rectangle.X = x;
			rectangle.Y = y;
		}

		public virtual void open() { openness = 255; }
		public virtual void close() { openness = 0; }
		public virtual void Update() { }

		/// <summary>
		/// Only sets the flag; Draw and Update here do not read it.
		/// </summary>
		public virtual void Dispose()
		{
			disposed = true;
		}

		public virtual void Draw()
		{
			// Nothing is drawn before LoadContent has made Globals.Graphics, nor while the window
			// is hidden or closed.
			if (!visible || openness == 0 || Globals.Graphics == null) return;
			var o = Globals.game_options;
			var r = rectangle;
			// Example: a height of 120 at openness 128 gives 120*128/255 = 60 by integer division,
			// and Y moves down by 30, so the frame grows from its middle.
			r.Height = r.Height * openness / 255;
			r.Y += (rectangle.Height - r.Height) / 2;
			var batch = Globals.SpriteBatch;
			var px = Globals.Graphics.pixel;
			// Paints the background as bands 4 pixels tall, each shaded from the high to the low
			// gradient colour by its position and drawn at 85% opacity; on a 30-high window the
			// last band is cut to 2 pixels.
			for (int i = 0; i < r.Height; i += 4)
				batch.Draw(px, new Rectangle(r.X, r.Y + i, r.Width, Math.Min(4, r.Height - i)),
					Color.Lerp(Game_Options.colors[o.HiGradientColor], Game_Options.colors[o.LowGradientColor], i / (float)r.Height) * 0.85f);
			// The border is four strips, 2 pixels thick, drawn over the background inside the
			// squashed rectangle.
			Color border = Game_Options.colors[o.BorderColor];
			batch.Draw(px, new Rectangle(r.X, r.Y, r.Width, 2), border);
			batch.Draw(px, new Rectangle(r.X, r.Bottom - 2, r.Width, 2), border);
			batch.Draw(px, new Rectangle(r.X, r.Y, 2, r.Height), border);
			batch.Draw(px, new Rectangle(r.Right - 2, r.Y, 2, r.Height), border);
		}
	}

	public class Window_Base : Window
	{
		/// <summary>
		/// Height of one text line; the row counts and window heights below are multiples of it.
		/// </summary>
		public const int WLH = 24;

		/// <summary>
		/// Leaves rectangle empty and does not call Scene_Base.register; Window_TextInput and
		/// SocialUtilities set the rectangle themselves.
		/// </summary>
		public Window_Base() { }

		public Window_Base(Rectangle rect)
		{
			initialize(rect);
		}

		public void initialize(Rectangle rect)
		{
			rectangle = rect;
			fontColor = normal_color;
			Scene_Base.register(this);
		}

		Vector2 origin { get { return new Vector2(rectangle.X + padding, rectangle.Y + padding); } }

		/// <summary>Text at x, y of the contents; align 0 left, 1 centre, 2 right of the width w.</summary>
		public void draw_text_now(int x, int y, int w, int h, string text, int align = 0)
		{
			// Returns without drawing before the font is loaded, or when the text is null.
			var font = Globals.Graphics?.font;
			if (font == null || text == null) return;
			float tw = font.MeasureString(text).X;
			// Example: with w 100 and text 60 wide, centring gives dx 20 and right alignment gives
			// 40. Text wider than w gets a negative dx and spills to the left; h is not used.
			float dx = align == 1 ? (w - tw) / 2 : align == 2 ? w - tw : 0;
			Globals.SpriteBatch.DrawString(font, text, origin + new Vector2(x + dx, y), fontColor);
		}

		/// <summary>Icon id of a sheet of w by h icons, read left to right and row by row.</summary>
		public void draw_icon(Texture2D icons, int w, int h, int id, int x, int y, bool enabled)
		{
			if (icons == null) return;
			// Example: a 384-wide sheet of 24-pixel icons has 16 columns, so id 35 is column 3,
			// row 2, at source point (72, 48).
			int cols = icons.Width / w;
			var src = new Rectangle(id % cols * w, id / cols * h, w, h);
			Globals.SpriteBatch.Draw(icons, origin + new Vector2(x, y), src, Color.White * (enabled ? 1f : 0.5f));
		}

		/// <summary>The submenu arrow at the right end of the row starting at pos.</summary>
		/// <summary>The rank badge, 36 wide.</summary>
		public void draw_rank(int x, int y, int rank)
		{
			// Centred in 36 pixels and drawn 4 pixels below y.
			draw_text_now(x, y + 4, 36, WLH, rank.ToString(), 1);
		}

		public void draw_extended_arrow(Vector2 pos, Color c)
		{
			// draw_text_now reads fontColor, so it is swapped for the arrow and restored
			// afterwards.
			var keep = fontColor;
			fontColor = c;
			// The arrow sits in the last 24 pixels of the contents width, counted from pos.X.
			draw_text_now((int)pos.X + contents.Width - 24, (int)pos.Y, 24, WLH, ">");
			fontColor = keep;
		}

		public void draw_generic_gauge(int x, int y, int w, int max, int current, int h, int border)
		{
			if (Globals.Graphics == null) return;
			var at = origin + new Vector2(x, y);
			var px = Globals.Graphics.pixel;
			Globals.SpriteBatch.Draw(px, new Rectangle((int)at.X, (int)at.Y, w, h), Color.Black);
			// Scales the inner width by current/max, with current capped at max. Example: w 100,
			// border 2, max 50 and current 20 give 96*20/50 = 38. A max of 0 or less draws an
			// empty gauge.
			int fill = max > 0 ? (w - 2 * border) * Math.Min(current, max) / max : 0;
			Globals.SpriteBatch.Draw(px, new Rectangle((int)at.X + border, (int)at.Y + border, fill, h - 2 * border), normal_color);
		}

		public void draw_item_name(BaseItem item, int x, int y, bool enabled, int align, int w)
		{
			// The name starts 26 pixels right of the icon's left edge, which is 2 pixels past the
			// 24-pixel icon.
			draw_icon(Cache.System("Iconset"), 24, 24, item.icon_index, x, y, enabled);
			// Leaves fontColor set afterwards, so it also colours any later text the caller draws.
			fontColor = enabled ? normal_color : disabledFontColor;
			draw_text_now(x + 26, y, w - 26, WLH, item.name, align);
		}

		public void draw_actor_name(Game_Battler actor, int x, int y) { draw_text_now(x, y, 108, WLH, actor.name); }
		public void draw_actor_level(Game_Actor actor, int x, int y) { draw_text_now(x, y, 96, WLH, Vocab.level_a + " " + actor.level); }
		public void draw_actor_hp(Game_Battler actor, int x, int y) { draw_text_now(x, y, 120, WLH, Vocab.hp_a + " " + actor.hp + "/" + actor.maxhp); }
		public void draw_actor_mp(Game_Battler actor, int x, int y) { draw_text_now(x, y, 120, WLH, Vocab.mp_a + " " + actor.mp + "/" + actor.maxmp); }
	}

	/// <summary>
	/// A list of commands in columns and rows, with a cursor that UP and DOWN move.
	/// </summary>
	public class Window_Command : Window_Base
	{
		public string[] commands;
		/// <summary>
		/// index is the selected command, top_row is the first row shown, and row_max is the number
		/// of rows visible at once.
		/// </summary>
		public int index, top_row, column_max, row_max, spacing, align;
		public bool force_resize;

		public Window_Command(Rectangle rect, string[] commands, int column_max, int row_max, int spacing)
		{
			this.column_max = column_max;
			this.row_max = row_max;
			this.spacing = spacing;
			initialize(rect);
			setup(commands);
		}

		/// <summary>
		/// The height fits row_max lines plus 32, which is twice the default padding.
		/// </summary>
		public Window_Command(int width, string[] commands, int column_max, int row_max, int spacing, int align)
			: this(new Rectangle(0, 0, width, row_max * WLH + 32), commands, column_max, row_max, spacing)
		{
			this.align = align;
		}

		public void setup(string[] commands)
		{
			this.commands = commands;
			// Keeps the cursor inside a shorter list; for an empty list it becomes 0.
			index = Math.Min(index, Math.Max(0, commands.Length - 1));
			// The constructors call setup before a caller can set force_resize, so it only takes
			// effect on a later setup call.
			if (force_resize)
			{
				// Example: row_max 6 with 3 commands gives 3 rows and a height of 3*24+32 = 104;
				// an empty list still keeps one row.
				row_max = Math.Max(1, Math.Min(row_max, commands.Length));
				rectangle.Height = row_max * WLH + 32;
			}
		}

		public override void Update()
		{
			// Skipping input for an empty list also keeps the modulo below from dividing by zero.
			if (!active || commands.Length == 0) return;
			if (Globals.Input.click(Command.DOWN))
				index = (index + column_max) % commands.Length;
			if (Globals.Input.click(Command.UP))
				index = (index - column_max + commands.Length) % commands.Length;
			int row = index / column_max;
			// Scrolls just far enough that the selected row lies between top_row and top_row +
			// row_max - 1.
			if (row < top_row) top_row = row;
			if (row >= top_row + row_max) top_row = row - row_max + 1;
		}

		public override void Draw()
		{
			base.Draw();
			// Commands are drawn only when the window is fully open.
			if (!visible || openness < 255 || Globals.Graphics == null) return;
			// Column width after the gaps; contents 608 wide with 2 columns and spacing 16 gives
			// 296.
			int w = (contents.Width - spacing * (column_max - 1)) / column_max;
			for (int i = top_row * column_max; i < commands.Length && i < (top_row + row_max) * column_max; i++)
			{
				int x = i % column_max * (w + spacing), y = (i / column_max - top_row) * WLH;
				if (i == index && active)
					Globals.SpriteBatch.Draw(Globals.Graphics.pixel, new Rectangle(rectangle.X + padding + x, rectangle.Y + padding + y, w, WLH), normal_color * 0.3f);
				// fontColor is reset for every command, which overrides any colour the caller set.
				fontColor = normal_color;
				draw_text_now(x + 4, y, w - 8, WLH, commands[i], align);
			}
		}
	}

	/// <summary>A message box at the bottom of the screen, or at the top.</summary>
	public class Window_Message : Window_Base
	{
		public void initialize(bool at_top)
		{
			var s = Globals.screen;
			// Four lines of text plus padding make it 4*24+32 = 128 high, across the full screen
			// width.
			initialize(new Rectangle(s.X, at_top ? s.Y : s.Bottom - (4 * WLH + 32), s.Width, 4 * WLH + 32));
		}
	}

	/// <summary>
	/// Text typed by the player, with the on-screen keyboard where it is forced. Ask shows a title
	/// and takes the window's typed characters; Enter hands the text on, Escape hands on null.
	/// </summary>
	public class Window_TextInput
	{
		public string text = "", title;
		public bool virtual_keyboard;
		/// <summary>
		/// The callback of the open request; it is non-null while asking, and active reports
		/// exactly that.
		/// </summary>
		Action<string> done;
		Window_Base window;

		public bool active { get { return done != null; } }

		public void Ask(string title, Action<string> done)
		{
			Reset();
			this.title = title;
			this.done = done;
			var s = Globals.screen;
			// Made with an object initializer rather than initialize, so it is not registered with
			// Scene_Base and is drawn only by Draw here, at z 1000.
			window = new Window_Base { rectangle = new Rectangle(s.X + 32, s.Center.Y - 48, s.Width - 64, 2 * Window_Base.WLH + 32), z = 1000 };
		}

		/// <summary>A character typed in the game's window.</summary>
		public void type(char c)
		{
			// Characters from the game window's TextInput event arrive here every time but are
			// ignored while no request is open. Backspace removes one character, and other control
			// characters are dropped.
			if (!active) return;
			if (c == '\b')
				text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			else if (!char.IsControl(c))
				text += c;
		}

		public void Update()
		{
			// done is cleared before the callback runs, so a callback that calls Ask again keeps
			// its new request open.
			Action<string> finished = done;
			bool enter = Globals.Input.click(Keys.Enter);
			if (enter || Globals.Input.click(Keys.Escape))
			{
				done = null;
				finished(enter ? text : null);
			}
		}

		public void Draw()
		{
			if (!active) return;
			window.Draw();
			window.fontColor = Window.normalFontColor;
			window.draw_text_now(0, 0, window.contents.Width, Window_Base.WLH, title);
			// The underscore after the text acts as a cursor.
			window.draw_text_now(0, Window_Base.WLH, window.contents.Width, Window_Base.WLH, text + "_");
		}

		public void Reset()
		{
			text = "";
			// Only the text and the keyboard choice are reset here; the title and the callback
			// come from Ask.
			virtual_keyboard = Game_Options.ForceVKeyboard;
		}
	}

	public static class Game_Message
	{
		public static float text_width(string text)
		{
			var font = Globals.Graphics?.font;
			// Before the font is loaded, the width is estimated at 10 pixels a character.
			return font != null ? font.MeasureString(text).X : text.Length * 10;
		}

		/// <summary>Wraps each line at spaces so that no line is wider than width.</summary>
		public static List<string> Fit_text_to_width(int width, List<string> lines)
		{
			var result = new List<string>();
			foreach (string line in lines)
			{
				string current = "";
				// Splits on single spaces, so a double space gives an empty word and the extra
				// space is kept.
				foreach (string word in line.Split(' '))
				{
					string next = current.Length == 0 ? word : current + " " + word;
					// A word moves to a new line only when the current line already holds text, so
					// a word wider than width stays whole on its own line. Example, at 10 pixels a
					// character and width 100: "aaaa bbbb cccc" becomes "aaaa bbbb" (90 wide) and
					// "cccc".
					if (current.Length > 0 && text_width(next) > width)
					{
						result.Add(current);
						next = word;
					}
					current = next;
				}
				// Each input line gives at least one output line, even when it is empty.
				result.Add(current);
			}
			return result;
		}
	}
}
