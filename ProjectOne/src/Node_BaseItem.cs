/*
 * Draws one list row for an item and, when called without a position, only reports the row height.
 * Skills show just their name, while other items also show how many the party holds.
 */
using Microsoft.Xna.Framework;
using ProjectOne;
using RPG;

namespace ProjectOne
{
	sealed class Node_BaseItem:Node_Menu
	{
		BaseItem item;

		public Node_BaseItem(BaseItem item, Scene_NewInterface.ActionHandler action):base(item,action)
		{
			this.item = item;
		}

		public Node_BaseItem(BaseItem item):base(item,null)
		{
			this.item = item;
		}

		protected override int draw(ThreeNode node, Point? pos)
		{

			int h = LIST_ITEM_HEIGHT;	
			if (!pos.HasValue)	return h;			

			Point p = pos.Value;

			if(item is Skill)
			{
				smart_window.draw_item_name(item, p.X, p.Y,node.enabled,0,233);
			}
			else
			{
				int numberHeld = Globals.game_party.item_number(item);
				// The held count and the name share the same row origin. The name is drawn with
				// width 209, slightly wider than the count's 201.
				smart_window.draw_text_now(p.X, p.Y, 201, LIST_ITEM_HEIGHT, numberHeld.ToString(),2);
				smart_window.draw_item_name(item, p.X, p.Y,node.enabled,0,209);
			}

			return p.Y + h;


		}
	}
}
