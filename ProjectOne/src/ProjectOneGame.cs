/*
 * Sets up MonoGame's 640 by 480 resizable window and its content folder, then hands each frame's
 * update and draw to Globals. Initialize sets up GameState and routes typed characters to the text
 * input window before base.Initialize, which calls LoadContent. LoadContent makes the sprite
 * batch, and the graphics with the font, before Globals.Initialize, so the drawing code in
 * Windows.cs finds them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ProjectOne
{
	/// <summary>
	/// The game: sets up the window and Globals, then each frame updates and draws the current scene.
	/// </summary>
	public class ProjectOneGame : Game
	{
		GraphicsDeviceManager graphics;

		public ProjectOneGame()
		{
			graphics = new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 640, PreferredBackBufferHeight = 480 };
			Content.RootDirectory = "Content";
			Window.AllowUserResizing = true;
		}

		protected override void Initialize()
		{
			GameState.Initialize(Window);
			Window.TextInput += (s, e) => Globals.textInput_window.type(e.Character);
			base.Initialize();
		}

		protected override void LoadContent()
		{
			Globals.SpriteBatch = new SpriteBatch(GraphicsDevice);
			Globals.Graphics = new Game_Graphics(GraphicsDevice, Content.Load<SpriteFont>("Font"));
			Globals.Initialize(true);
		}

		protected override void Update(GameTime gameTime)
		{
			Globals.Update(Keyboard.GetState());
			base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			Globals.Draw();
			base.Draw(gameTime);
		}
	}
}
