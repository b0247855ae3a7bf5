/*
 * Draws main-menu entries as a 32×32 icon taken from the system MenuIcons sheet, followed by the
 * entry name. Entries that have children also get an arrow, which is dimmed unless the entry is
 * selected.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace ProjectOne
{
	class Node_Menu_MainMenu : Node_Menu
	{
		Texture2D menuIcons;
		int icon_id;
		public Node_Menu_MainMenu(string name, int icon) :base(name)
		{
			icon_id=icon;
			if(menuIcons==null)
			{
				menuIcons = Cache.System("MenuIcons");
			}
		}

		protected override int  draw(ThreeNode node, Point? pos)
		{

			int h = LIST_ITEM_HEIGHT;	
			// An entry with no grandparent is a top-level item and gets a taller 48-pixel row.
			// Deeper entries use the standard list height.
			if(node.parent.parent==null)
			{
				h=48;
			}
			if (!pos.HasValue)	return h;			

			Point p = pos.Value;
			smart_window.fontColor = smart_window.normal_color;
            // Disabled entries are drawn at half alpha (128 instead of 255), so they stay visible
            // but faded.
            smart_window.fontColor = Ext_Xna.preMultiplied(smart_window.fontColor, 
			                                   node.enabled ? (byte)255 : (byte)128); 

			// The text starts 44 pixels right of the row origin (12 plus the 32-pixel icon width).
			// It is centred vertically by subtracting 12 from half the row height.
			smart_window.draw_text_now(p.X+12+32, p.Y+h/2-12,
			                              153, LIST_ITEM_HEIGHT, node.name);

			smart_window.draw_icon(menuIcons, 32,32, icon_id,p.X,p.Y+8,true);


			if(node.children==null || node.children.Count==0)return p.Y + h;
			Color c = smart_window.fontColor;
			if (!node.selected) 
			{
				c = Scene_NewInterface.dimColor;
			}
			smart_window.draw_extended_arrow(new Vector2(pos.Value.X, pos.Value.Y+ h / 2 - 12), c);

			return p.Y + h;

		}
	}
}
