using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RPG;

namespace ProjectOne
{
	public enum Command
	{
		ACCEPT,
		BACK,
		UP,
		DOWN,
		LEFT,
		RIGHT
	}

	/// <summary>
	/// The player's commands, read from the keyboard once a frame.
	/// </summary>
	public class Input
	{
		static readonly Dictionary<Command, Keys[]> keymap = new Dictionary<Command, Keys[]>
		{
			{ Command.ACCEPT, new[] { Keys.Enter, Keys.Space, Keys.Z } },
			{ Command.BACK, new[] { Keys.Escape, Keys.Back, Keys.X } },
			{ Command.UP, new[] { Keys.Up } },
			{ Command.DOWN, new[] { Keys.Down } },
			{ Command.LEFT, new[] { Keys.Left } },
			{ Command.RIGHT, new[] { Keys.Right } },
		};

		KeyboardState previous, current;

		public void Update(KeyboardState state)
		{
			previous = current;
			current = state;
		}

		public bool press(Command cmd)
		{
			foreach (Keys k in keymap[cmd])
				if (current.IsKeyDown(k)) return true;
			return false;
		}

		/// <summary>True on the frame the command's key goes down.</summary>
		public bool click(Keys key)
		{
			return current.IsKeyDown(key) && previous.IsKeyUp(key);
		}

		public bool click(Command cmd)
		{
			foreach (Keys k in keymap[cmd])
				if (current.IsKeyDown(k) && previous.IsKeyUp(k)) return true;
			return false;
		}
	}

	/// <summary>
	/// Music, ambient sound and effects. The game ships no audio: this keeps what is playing and
	/// at which volume.
	/// </summary>
	public class Sound
	{
		public AudioFile LastBGM, LastBGS, LastSE;
		public float music_volume, sound_volume;

		public void play_BGM(AudioFile bgm) { LastBGM = bgm; }
		public void play_BGS(AudioFile bgs) { LastBGS = bgs; }
		public void stop_BGM() { LastBGM = null; }
		public void stop_BGS() { LastBGS = null; }
		public void play_battle_start() { LastSE = new AudioFile("Battle1"); }

		public void apply_volumes()
		{
			float on = Preferences.IsMuted ? 0 : 1;
			music_volume = on * (Globals.game_options?.MusicVolume ?? 100) / 100f;
			sound_volume = on * (Globals.game_options?.SoundVolume ?? 100) / 100f;
		}
	}

	public static class Ext_Xna
	{
		/// <summary>The colour at the given alpha, premultiplied as the sprite batch draws it.</summary>
		public static Color preMultiplied(Color c, byte alpha)
		{
			return c * (alpha / 255f);
		}

		/// <summary>Removes and returns the last element; an empty list gives the default.</summary>
		public static T pop<T>(this List<T> list)
		{
			if (list.Count == 0) return default(T);
			T last = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return last;
		}
	}
}
