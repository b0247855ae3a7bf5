/*
 * Records the game window, starts in the full window state, and forwards every client size change
 * to Globals.reset_resize.
 */
using System;
using Microsoft.Xna.Framework;
using RPGData_Droid;

namespace ProjectOne
{
    public enum WindowState
    {
        Full,
        Snap1Quarter,
        Snap3Quarter
    }

    public static class GameState
    {
        public static WindowState _windowState;
        public static GameWindow _window;

        static Rectangle _windowsBounds;

        /// <summary>
        /// Call once; each further call adds another handler, so reset_resize would run repeatedly
        /// on every resize.
        /// </summary>
        public static void Initialize(GameWindow win)
        {
            _window = win;
            _windowsBounds = _window.ClientBounds;

            _windowState = WindowState.Full;

            _window.ClientSizeChanged += _window_SizeChanged;
        }

        static void _window_SizeChanged(object sender, EventArgs args)
        {
            Globals.reset_resize();
        }
    }
}
