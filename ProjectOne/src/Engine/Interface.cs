using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RPG;

namespace ProjectOne
{
	/// <summary>
	/// A node of the menu tree: its value (a label or an object), how it draws and what it does.
	/// </summary>
	class ThreeNode
	{
		public string name;
		public object value;
		public ThreeNode parent;
		public List<ThreeNode> children = new List<ThreeNode>();
		public bool enabled = true, selectable = true, selected, execute_on_select;
		/// <summary>The row the cursor stands on inside this node.</summary>
		public int sub_menu_index;
		/// <summary>Space under the row, in eighths of a row.</summary>
		public int padding;
		public Scene_NewInterface.DrawHandler drawer;
		public Scene_NewInterface.ActionHandler action;
		/// <summary>Runs when the node is about to be shown, to fill in its rows.</summary>
		public Action<ThreeNode> on_populate;

		public ThreeNode(object value, Scene_NewInterface.DrawHandler draw = null, Scene_NewInterface.ActionHandler action = null)
		{
			this.value = value;
			name = value?.ToString() ?? "";
			drawer = draw;
			this.action = action;
		}

		public ThreeNode get_child(int index) { return children[index]; }

		public void add_child(ThreeNode node)
		{
			node.parent = this;
			children.Add(node);
		}

		/// <summary>Where the node fills its rows in, makes them again.</summary>
		public void populate()
		{
			if (on_populate == null) return;
			children.Clear();
			on_populate(this);
		}

		public ThreeNode sub_menu_selected_node
		{
			get { return children.Count > 0 ? children[Math.Min(sub_menu_index, children.Count - 1)] : null; }
		}

		public int index_on_parent() { return parent.children.IndexOf(this); }

		public bool can_open { get { return children.Count > 0 || on_populate != null; } }

		/// <summary>With no position, the row's height; else draws the row and gives the Y below it.</summary>
		public int Draw(Point? pos) { return draw(this, pos); }

		protected virtual int draw(ThreeNode node, Point? pos)
		{
			return drawer != null ? drawer(node, pos) : 0;
		}
	}

	/// <summary>A menu row showing its name, with an arrow where it opens a submenu.</summary>
	class Node_Menu : ThreeNode
	{
		public const int LIST_ITEM_HEIGHT = 32;
		/// <summary>The menu scene showing the nodes.</summary>
		public static Scene_NewInterface scene;
		public static Window_Base smart_window { get { return scene.smart_window; } }

		public Node_Menu(object value, Scene_NewInterface.ActionHandler action = null) : base(value, null, action) { }

		protected override int draw(ThreeNode node, Point? pos)
		{
			if (drawer != null) return drawer(node, pos);
			int h = LIST_ITEM_HEIGHT + padding * LIST_ITEM_HEIGHT / 8;
			if (!pos.HasValue) return h;
			Point p = pos.Value;
			smart_window.fontColor = node.enabled ? smart_window.normal_color : Window.disabledFontColor;
			smart_window.draw_text_now(p.X + 8, p.Y + 4, smart_window.contents.Width - 40, LIST_ITEM_HEIGHT, row_text);
			if (node.can_open)
				smart_window.draw_extended_arrow(new Vector2(p.X, p.Y + 4), node.selected ? smart_window.fontColor : Scene_NewInterface.dimColor);
			return p.Y + h;
		}

		protected virtual string row_text { get { return name; } }

		/// <summary>Removes every row.</summary>
		public void clear() { children.Clear(); }

		public void add_new_child(string name, Scene_NewInterface.ActionHandler action)
		{
			add_child(new Node_Menu(name, action));
		}
	}

	/// <summary>An on/off row: ACCEPT flips it.</summary>
	class Node_Toggle : Node_Menu
	{
		Func<bool> get;

		public Node_Toggle(string name, Func<bool> get, Action<bool> set) : base(name, (n, i) => set(!get()))
		{
			this.get = get;
		}

		protected override string row_text { get { return name + ": " + (get() ? Vocab.on : Vocab.off); } }
	}

	/// <summary>A row with an icon from a sheet of ww by hh icons.</summary>
	class Node_Icon : Node_Menu
	{
		public int icon_id, ww = 24, hh = 24;
		public string icon_file_name = "Iconset";
		public bool disabled_text_transparent;

		public Node_Icon(int icon_id, string name, Scene_NewInterface.ActionHandler action) : base(name, action)
		{
			this.icon_id = icon_id;
		}

		protected override int draw(ThreeNode node, Point? pos)
		{
			int h = Math.Max(LIST_ITEM_HEIGHT, hh + 8);
			if (!pos.HasValue) return h;
			Point p = pos.Value;
			smart_window.draw_icon(Cache.System(icon_file_name), ww, hh, icon_id, p.X + 4, p.Y + 4, true);
			smart_window.fontColor = enabled || !disabled_text_transparent ? smart_window.normal_color : Window.disabledFontColor;
			smart_window.draw_text_now(p.X + ww + 12, p.Y + (h - Window_Base.WLH) / 2, smart_window.contents.Width - ww - 40, h, name);
			if (can_open)
				smart_window.draw_extended_arrow(new Vector2(p.X, p.Y + (h - Window_Base.WLH) / 2), selected ? smart_window.fontColor : Scene_NewInterface.dimColor);
			return p.Y + h;
		}
	}

	enum ShowMode
	{
		Fraction,
		Percent
	}

	/// <summary>A row with a gauge of current over maxValue, written as a fraction or a percent.</summary>
	class Node_ProgressBar : Node_Menu
	{
		public int minValue, maxValue, current, bar_height, bar_inset;
		public ShowMode mode;

		public Node_ProgressBar(string name, int min, int max, int value, ShowMode mode, int bar_height, int bar_inset) : base(name)
		{
			minValue = min;
			maxValue = max;
			current = value;
			this.mode = mode;
			this.bar_height = bar_height;
			this.bar_inset = bar_inset;
		}

		public string progress_text
		{
			get { return mode == ShowMode.Fraction ? current + "/" + maxValue : (maxValue > minValue ? 100 * (current - minValue) / (maxValue - minValue) : 0) + "%"; }
		}

		protected override int draw(ThreeNode node, Point? pos)
		{
			int h = LIST_ITEM_HEIGHT + bar_height;
			if (!pos.HasValue) return h;
			Point p = pos.Value;
			base.draw(node, p);
			int w = smart_window.contents.Width - 2 * bar_inset;
			smart_window.draw_generic_gauge(p.X + bar_inset, p.Y + LIST_ITEM_HEIGHT, w, maxValue - minValue, current - minValue, bar_height / 2, 2);
			smart_window.draw_text_now(p.X + bar_inset, p.Y + LIST_ITEM_HEIGHT - 6, w, bar_height, progress_text, 2);
			return p.Y + h;
		}
	}

	/// <summary>The journal: the achievements, synced and (in developer mode) reset from here.</summary>
	class Node_Menu_Journal : Node_Menu_MainMenu
	{
		public Node_Menu_Journal() : base(Vocab.journal, 3)
		{
			add_child(new Node_Achievement(Vocab.achievements));
		}

		public void sync_achi(ThreeNode node, int index)
		{
			Globals.game_achieves.Save();
			SocialUtilities.ShowMessage(Vocab.achi_synced);
		}

		public void reset_local_achi(ThreeNode node, int index)
		{
			foreach (AchievementData a in Globals.game_achieves.Values)
				a.steps = 0;
			Globals.game_achieves.Save();
			node.parent.populate();
		}
	}

	/// <summary>Invites the player to send corrections of the game's texts.</summary>
	class Node_Menu_CrowdTranslation : Node_Menu
	{
		public Node_Menu_CrowdTranslation() : base(Vocab.crowd_translation, (n, i) =>
		{
			ApplicationUtilities.supportMail();
			SocialUtilities.ShowMessage(Vocab.crowd_translation_info);
		})
		{
		}
	}

	/// <summary>The developer's tools: developer switches, the battle tester and the game log.</summary>
	class Node_Menu_ControlCenter : Node_Menu
	{
		public Node_Menu_ControlCenter() : base(Vocab.control_center)
		{
			add_child(new Node_Toggle(Vocab.developer_switches, () => Globals.game_switches.developer_mode, b => Globals.game_switches.developer_mode = b));
			add_child(new Node_Menu(Vocab.battle_tester, (n, i) => scene.call_scene(new Scene_BattleTester())));
			var log = new Node_Menu(Vocab.game_log);
			log.on_populate = n =>
			{
				foreach (string line in Globals.Log.readDataFromFile())
					log.add_child(new Node_Menu(line.TrimEnd('\n')) { selectable = false });
			};
			add_child(log);
		}
	}

	static class TextCache
	{
		public static Dictionary<int, List<string>> achi_Desc = new Dictionary<int, List<string>>();
		public static Dictionary<Feedback, List<string>> feedbacks = new Dictionary<Feedback, List<string>>();
	}

	/// <summary>
	/// The menu scene: shows the rows of one node of the tree; UP and DOWN move the cursor, ACCEPT
	/// opens a row or runs its action, BACK goes up a level.
	/// </summary>
	class Scene_NewInterface : Scene_Base
	{
		public delegate void ActionHandler(ThreeNode node, int index);
		public delegate int DrawHandler(ThreeNode node, Point? pos);
		public static Color dimColor = Color.Gray;

		public ThreeNode root, current;
		/// <summary>The procedures started from the menu.</summary>
		public List<Procedure> procs = new List<Procedure>();
		public Window_Base smart_window;
		int first_row;

		/// <summary>The main menu's tree.</summary>
		public static ThreeNode MainMenu()
		{
			var root = new ThreeNode("root");
			root.add_child(new Node_Menu_Social());
			root.add_child(new Node_Menu_Journal());
			root.add_child(new Node_Menu_Options());
			return root;
		}

		public Scene_NewInterface(ThreeNode root)
		{
			Node_Menu.scene = this;
			smart_window = new Window_Base(Rectangle.Empty);
			reset_layout();
			this.root = root;
			open(root);
		}

		public override void reset_layout()
		{
			var s = Globals.screen;
			smart_window.rectangle = new Rectangle(s.X + 16, s.Y + 16, Math.Min(400, s.Width - 32), s.Height - 32);
		}

		public int cursor { get { return current.sub_menu_index; } }

		public ThreeNode current_node { get { return current; } set { open(value); } }
		public ThreeNode base_node { get { return root; } }

		public int index
		{
			get { return cursor; }
			set
			{
				current.sub_menu_index = value;
				mark_selected();
			}
		}

		/// <summary>Makes the node's rows again; a view inside it goes back to the node.</summary>
		public void repopulate(ThreeNode node)
		{
			bool inside = false;
			for (ThreeNode n = current.parent; n != null; n = n.parent)
				inside |= n == node;
			node.populate();
			foreach (ThreeNode child in node.children.ToList())
				child.populate();
			if (inside || current == node)
				open(node);
		}

		/// <summary>Leaves the menu.</summary>
		public void Esci()
		{
			onTransitionOutFinished = returnScene;
			StartTransitionOut();
		}

		public ThreeNode selected_node { get { return current.children.Count > 0 ? current.children[cursor] : null; } }

		/// <summary>Shows the node's rows, the cursor where it stood.</summary>
		public void open(ThreeNode node)
		{
			node.populate();
			foreach (ThreeNode child in node.children.ToList())
				child.populate();
			current = node;
			node.sub_menu_index = Math.Max(0, Math.Min(node.sub_menu_index, node.children.Count - 1));
			first_row = 0;
			mark_selected();
			if (selected_node != null && !selected_node.selectable)
				move(1);
		}

		void mark_selected()
		{
			for (int i = 0; i < current.children.Count; i++)
				current.children[i].selected = i == cursor;
		}

		public void call_scene(Scene_Base scene)
		{
			Globals.scene_stack_push(scene);
		}

		public override void start()
		{
			Node_Menu.scene = this;
			open(current);
		}

		public override void Update()
		{
			base.Update();
			Node_Menu.scene = this;
			if (AccountUtilities.request_global_refresh)
			{
				AccountUtilities.request_global_refresh = false;
				open(current.on_populate == null && current.parent != null ? current.parent : current);
			}
			if (Globals.Input.click(Command.DOWN)) move(1);
			if (Globals.Input.click(Command.UP)) move(-1);
			if (Globals.Input.click(Command.ACCEPT)) accept();
			else if (Globals.Input.click(Command.BACK) && current.parent != null)
				open(current.parent);
		}

		void move(int step)
		{
			int n = current.children.Count;
			for (int i = 1; i <= n; i++)
			{
				int next = ((cursor + step * i) % n + n) % n;
				if (!current.children[next].selectable) continue;
				current.sub_menu_index = next;
				mark_selected();
				if (selected_node.execute_on_select)
					selected_node.action?.Invoke(selected_node, next);
				return;
			}
		}

		void accept()
		{
			var node = selected_node;
			if (node == null || !node.enabled || !node.selectable) return;
			if (node.can_open)
				open(node);
			else if (node.action != null)
			{
				node.action(node, cursor);
				if (node.execute_on_select)
					open(current.parent);
			}
		}

		protected override void draw_contents()
		{
			int top = 0, bottom = smart_window.contents.Height;
			var heights = current.children.Select(c => c.Draw(null)).ToList();
			if (cursor < first_row) first_row = cursor;
			while (heights.Skip(first_row).Take(cursor - first_row + 1).Sum() > bottom) first_row++;
			int y = top;
			for (int i = first_row; i < current.children.Count && y + heights[i] <= bottom; i++)
			{
				var node = current.children[i];
				if (node.selected)
					draw_cursor(new Rectangle(smart_window.rectangle.X + 16, smart_window.rectangle.Y + 16 + y, smart_window.contents.Width, heights[i]));
				node.Draw(new Point(12, y));
				y += heights[i];
			}
		}

		/// <summary>The cursor in the player's style: an arrow, a bar or a frame.</summary>
		void draw_cursor(Rectangle r)
		{
			var px = Globals.Graphics.pixel;
			Color c = smart_window.normal_color;
			switch (Globals.game_options.CursorIndex)
			{
			case 0:
				Globals.SpriteBatch.DrawString(Globals.Graphics.font, "\u00bb", new Vector2(r.X - 4, r.Y + (r.Height - WLH) / 2), c);
				break;
			case 1:
				Globals.SpriteBatch.Draw(px, r, c * 0.3f);
				break;
			default:
				foreach (var edge in new[] { new Rectangle(r.X, r.Y, r.Width, 1), new Rectangle(r.X, r.Bottom - 1, r.Width, 1), new Rectangle(r.X, r.Y, 1, r.Height), new Rectangle(r.Right - 1, r.Y, 1, r.Height) })
					Globals.SpriteBatch.Draw(px, edge, c);
				break;
			}
		}
	}
}
