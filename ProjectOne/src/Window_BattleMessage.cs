/*
 * A message window that keeps battle text as a list of lines and starts fully open at z 190. Its
 * close does nothing, so it stays shown. Lines are appended, replaced or trimmed from the end, and
 * each change is followed by Update. draw_line renders one stored line in its row.
 */
using System.Collections.Generic;
using ProjectOne;

namespace ProjectOne
{
	internal class Window_BattleMessage : Window_Message
	{
		public List<string> lines;
		private int life;

		public Window_BattleMessage()
		{
			initialize();
		}

		public void initialize() {
			initialize(false);
			openness = 255;
			z = 190;
			lines = new List<string>();
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void Update()
		{
			base.Update();
		}

		public override void open()
		{
			base.open();
		}

		public override void close()
		{
			//nothing
		}

		public void clear()
		{
			lines.Clear();
			base.Update();
		}

		public int line_number
		{
			get {
				return lines.Count;
			}
		}

		public void back_one()
		{
			lines.pop();
			Update();
		}

		public void back_to( int line_number )
		{
			// Pops from the end until at most line_number lines remain, so a larger line_number
			// removes nothing.
			while( lines.Count > line_number ) 
				lines.pop();

			Update();
		}

		public void add_instant_text( string text )
		{
			lines.Add( text );
			// life grows by 240 for each added or replaced line.
			life += 240;
			Update();
		}

		public void replace_instant_text( string text )
		{
			life += 240;
			// Replaces the newest line: it pops that line and then appends the new text.
			lines.pop();
			lines.Add( text );
			Update();
		}

		public string last_instant_text
		{
			get {
				return "";
			}
		}

		public void refresh() {}

		public override void Draw()
		{
			if( visible ) {
				base.Draw();
			}
		}

		public void draw_line( int index ) {
			var rect = new Microsoft.Xna.Framework.Rectangle(0,0,0,0);
			rect.X += 4;
			// Rows are stacked WLH pixels apart and inset 4 pixels on each side, so index 2 draws
			// at y = 2*WLH.
			rect.Y += index * WLH;
			rect.Width = contents.Width - 8;
			rect.Height = WLH;
			fontColor = normal_color;
			draw_text_now( rect.X, rect.Y, rect.Width, rect.Height, lines[index] );
		}
	}
}
