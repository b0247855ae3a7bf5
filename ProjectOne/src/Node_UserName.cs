/*
 * Draws the player-name row. The name uses normal or disabled colour depending on whether the node
 * is enabled, rank badges appear when the player has a positive rank, and an arrow is added if the
 * node has children.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace ProjectOne
{
	sealed class Node_UserName : Node_Menu
	{
		public Node_UserName(object value)
		:base(value)
		{
		}

		protected override int  draw(ThreeNode node, Point? pos)
		{

			int h = LIST_ITEM_HEIGHT;	
			// With no position the call only measures the row, returning its height.
			if (!pos.HasValue)	return h;			

			Point p = pos.Value;
			if (node.enabled) 
			{
				smart_window.fontColor = smart_window.normal_color;
			} 
			else
			{
				smart_window.fontColor = Window.disabledFontColor;
			}
			smart_window.draw_text_now(p.X, p.Y+h/2-12, 197, LIST_ITEM_HEIGHT, node.name,1);
			// The rank is drawn twice, once at the row's left edge and once 173 pixels in (209 −
			// 36).
			if (SocialUtilities.Rank > 0) 
			{
				// Display rank
				smart_window.draw_rank(p.X, p.Y, SocialUtilities.Rank);
				smart_window.draw_rank(p.X+209-36, p.Y, SocialUtilities.Rank);
			}

			if (node.children != null && node.children.Count > 0)
			{
				Color c = smart_window.fontColor;
				if (!node.selected) 
				{
					c = Scene_NewInterface.dimColor;
				}
				// Unlike the main-menu arrow, this one is placed at the row's top edge rather than
				// centred vertically.
				smart_window.draw_extended_arrow(new Vector2(pos.Value.X, pos.Value.Y), c);
			}

			return p.Y + h;

		}

	}
}
