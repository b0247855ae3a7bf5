/*
 * A menu scene that lists every entry of Globals.data_troops in a command window. On accept it
 * sets up the highlighted troop, clears the scene stack and pushes a battle scene. On back it
 * transitions out and pops itself.
 */
using System.Collections.Generic;
using ProjectOne;

namespace ProjectOne
{
	internal class Scene_BattleTester : Scene_Base
	{
		Window_Command troops_window;

		public Scene_BattleTester()
		{
			start();
		}

		public override void start()
		{
			create_windows();
		}

		void create_windows() {
			var names = new List<string>();
			for( var i = 0; i < Globals.data_troops.Length; i++ ) {
				// Each label is the zero-padded array index and then the troop name, so index 7
				// named Slimes becomes 007_Slimes.
				names.Add( string.Format("{0:000}_{1}", i, Globals.data_troops[i].name ) );
			}

			troops_window = new Window_Command(new Microsoft.Xna.Framework.Rectangle(0,0,544,416),
												names.ToArray(), 1, 416/WLH, 4);
		}

		public override void Update()
		{
			troops_window.Update();
			if( Globals.Input.click( Command.ACCEPT ) ) {
				call_battle();
			}
			if( Globals.Input.click( Command.BACK ) ) {
				returnScene();
			}
			base.Update();
		}

		public void call_battle ()
		{
			Globals.game_player.straighten ();
		    // The current map BGM and BGS are read here, before the stop calls below end them.
		    Globals.game_temp.map_bgm = Globals.Sound.LastBGM;
		    Globals.game_temp.map_bgs = Globals.Sound.LastBGS;
		    // The window index is zero-based but setup gets index + 1, so the first row (000_...)
		    // sets up troop 1.
		    Globals.game_troop.setup( troops_window.index + 1 );
		    Globals.Sound.stop_BGM();
		    Globals.Sound.stop_BGS();
		    Globals.Sound.play_battle_start();
		    ((global::RPG.AudioFile)Globals.game_system.battle_bgm).play();
		    Globals.clear_stack();
		    Globals.scene_stack_push(new Scene_Battle());
		    Globals.Initialize(false);

		}

		public override Scene_Type scene_type{ get{ return Scene_Type.Menu; } }
		public override Screen_Type screen_type{ get{ return Screen_Type.MenuScreen; } }

		override protected void returnScene() {
			StartTransitionOut();
			// The pop waits until the transition ends, because it is stored as the finish
			// callback.
			onTransitionOutFinished = Globals.scene_stack_pop_last;
		}
	}
}
