/*
 * Turns a menu node into a list of choices: it generates one child per option from a label
 * function and marks where the selection starts. Picking a child runs the supplied action with
 * that child's index.
 */
using Microsoft.Xna.Framework;
using RPG;

namespace ProjectOne
{
	class Node_MultiChoice :Node_Menu
	{
    public delegate string NameGenerator(int index);

		protected void generateListNodes(NameGenerator generaNome, int max, Scene_NewInterface.ActionHandler action)
		{
			// The short overload uses default child nodes and sets every child to execute as soon
			// as it is selected.
			generateListNodes (generaNome, max, action, null, true);
		}

		protected void generateListNodes(NameGenerator generaNome, int max, Scene_NewInterface.ActionHandler action, Scene_NewInterface.DrawHandler draw, bool execute_on_select)
		{
			for (int index = 0; index < max; ++index) 
			{
				// With no draw handler each option is a plain menu node; otherwise a ThreeNode is
				// created with the custom drawing. An option count of zero or less adds nothing.
				if (draw==null)
				{
					add_child(
						new Node_Menu(generaNome(index), action)
						);
				}
				else
				{
					add_child(
                        new ThreeNode(generaNome(index), draw, action)
						);
				}
			}
			// This pass sets the flag on every child in the list, including any that existed
			// before this call, not only the ones just generated.
			foreach(ThreeNode node in this.children)
			{
				node.execute_on_select=execute_on_select;
			}
		}

		public Node_MultiChoice(string name, 
		                        NameGenerator nameGen, 
		                        int nopts, 
		                        int startingOpt, 
		                        Scene_NewInterface.ActionHandler action):
		base(name)
		{
			generateListNodes(nameGen, nopts,action);
			// The starting index is set after the children exist. It is not range-checked here
			// against nopts.
			sub_menu_index=startingOpt;
		}			
	}
}
