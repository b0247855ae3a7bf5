using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ProjectOne
{
	/// <summary>
	/// The messages the game shows above every scene: the player closes them, or they close
	/// by themselves after their time.
	/// </summary>
	static partial class SocialUtilities
	{
		public enum CloseMode
		{
			UserClose,
			AutoClose
		}

		static Window_Base message_window;
		static List<string> message_lines;
		static CloseMode message_close;
		static int message_frames;
		static string[] message_choices;
		static Action<int> message_chosen;
		static int message_choice;
		static Queue<Action> queued = new Queue<Action>();

		public static List<string> message { get { return message_lines; } }

		public static void ShowMessage(string text, int seconds = 0, CloseMode mode = CloseMode.UserClose)
		{
			ShowMessage(new List<string> { text }, seconds, mode);
		}

		/// <summary>Shows the lines; with seconds above 0 it closes after them.</summary>
		public static void ShowMessage(List<string> lines, int seconds, CloseMode mode)
		{
			message_lines = Game_Message.Fit_text_to_width(Globals.screen.Width - 96, lines);
			message_close = mode;
			message_frames = seconds * 60;
			message_choices = null;
			var s = Globals.screen;
			int h = (message_lines.Count + 1) * Window_Base.WLH + 32;
			message_window = new Window_Base { rectangle = new Rectangle(s.X + 32, s.Center.Y - h / 2, s.Width - 64, h), z = 1000 };
		}

		public static void TerminateMessage()
		{
			message_lines = null;
			message_window = null;
			if (queued.Count > 0)
				queued.Dequeue()();
		}

		public static void EnqueueMessage(string text)
		{
			EnqueueMessage(new List<string> { text }, 0, CloseMode.UserClose, null, null);
		}

		/// <summary>
		/// Shows the lines after the open message. With choices, LEFT and RIGHT pick one and ACCEPT
		/// hands its index to chosen; BACK chooses the first.
		/// </summary>
		public static void EnqueueMessage(List<string> lines, int seconds, CloseMode mode, string[] choices, Action<int> chosen)
		{
			Action show = () =>
			{
				ShowMessage(lines, seconds, mode);
				message_choices = choices;
				message_chosen = chosen;
				message_choice = 0;
			};
			if (message_lines == null)
				show();
			else
				queued.Enqueue(show);
		}

		/// <summary>Runs the open message for a frame; false when none is open.</summary>
		public static bool UpdateMessage()
		{
			if (message_lines == null) return false;
			if (message_choices != null)
			{
				if (Globals.Input.click(Command.LEFT) || Globals.Input.click(Command.RIGHT))
					message_choice = (message_choice + 1) % message_choices.Length;
				bool back = Globals.Input.click(Command.BACK);
				if (back || Globals.Input.click(Command.ACCEPT))
				{
					int choice = back ? 0 : message_choice;
					Action<int> chosen = message_chosen;
					TerminateMessage();
					chosen?.Invoke(choice);
				}
			}
			else if (message_frames > 0 && --message_frames == 0)
				TerminateMessage();
			else if (message_close == CloseMode.UserClose && (Globals.Input.click(Command.ACCEPT) || Globals.Input.click(Command.BACK)))
				TerminateMessage();
			return true;
		}

		public static void DrawMessage()
		{
			if (message_lines == null) return;
			message_window.Draw();
			message_window.fontColor = Window.normalFontColor;
			for (int i = 0; i < message_lines.Count; i++)
				message_window.draw_text_now(0, i * Window_Base.WLH, message_window.contents.Width, Window_Base.WLH, message_lines[i], 1);
			if (message_choices != null)
				message_window.draw_text_now(0, message_lines.Count * Window_Base.WLH, message_window.contents.Width, Window_Base.WLH,
					string.Join("   ", message_choices.Select((c, i) => i == message_choice ? "[" + c + "]" : c)), 1);
		}
	}
}
