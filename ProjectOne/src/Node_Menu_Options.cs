/*
 * Builds the options tree as child nodes of a main-menu entry, all at construction time.
 * Multi-choice nodes cover screen size, volumes, colours and cursor. Submenus hold performance
 * toggles, advanced settings and input settings, followed by credits and a problem-report entry.
 * Each node's callback writes straight into Globals.game_options, Preferences or RPG.Constants,
 * and the preference-backed ones save immediately.
 */
using System;
using Microsoft.Xna.Framework;
using JalraDex;
using RPG;

namespace ProjectOne
{
	class Node_Menu_Options: Node_Menu_MainMenu
	{       
        public Node_Menu_Options():base(Vocab.options,7)
        {
			int num_volume_options=11;

            // Overscan
            if (RPG.Constants.respect_tilesafe)
            {
                // The overscan choice is added only when tile-safe areas are respected. It offers
                // 11 steps of 0.5, labelled "0 %" to "5 %".
                add_child(
                    new Node_MultiChoice(
                        "Resize Screen",
                        (i) =>
                        {
                            return (0.5f * i).ToString() + " %";
                        },
                        11,
                        (int)(Preferences.overscanSizePercent * 2f + 0.0001f),
                        set_overscan)
                    );
            }
			
            //Sounds

            add_child(
                new Node_MultiChoice(
                    Vocab.options_names[0],
                    (i) =>
                    {
                        // With 11 options each step is 100/10 = 10, so the labels read "0" through
                        // "100". set_music_volume parses these labels back into the volume.
                        return (100f / (num_volume_options - 1) * i).ToString();
                    },
                    num_volume_options,
                    Globals.game_options.MusicVolume / 10,
                    set_music_volume
                )
            );
			
            add_child(
                new Node_MultiChoice(
                    Vocab.options_names[1],
                    (i) =>
                    {
                        return (100f / (num_volume_options - 1) * i).ToString();
                    },
                    num_volume_options,
                    Globals.game_options.SoundVolume / 10,
                    set_sound_volume
                )
            );

            //Look and Feel

            {
                add_child(
                    new Node_MultiChoice(
                        Vocab.options_names[4],
                        (i) =>
                        {
                            // Each colour choice stores only the index into
                            // Game_Options.colorNames. set_color decides which setting receives
                            // it.
                            return (Game_Options.colorNames)[i];
                        },
                        (Game_Options.colorNames).Length,
                        Globals.game_options.FontColor,
                        (t, i) =>
                        {
                            set_color(0, i);
                        })
                    );

                add_child(
                    new Node_MultiChoice(
                        Vocab.options_names[5],
                        (i) =>
                        {
                            return (Game_Options.colorNames)[i];
                        },
                        (Game_Options.colorNames).Length,
                        Globals.game_options.BorderColor,
                        (t, i) =>
                        {
                            set_color(1, i);
                        })
                    );

                add_child(
                    new Node_MultiChoice(
                        Vocab.options_names[6],
                    (i) =>
                        {
                            return (Game_Options.colorNames)[i];
                        },
                        (Game_Options.colorNames).Length,
                        Globals.game_options.HiGradientColor,
                        (t, i) =>
                        {
                            set_color(2, i);
                        })
                    );

                add_child(
                    new Node_MultiChoice(
                        Vocab.options_names[7],
                    (i) =>
                        {
                            return (Game_Options.colorNames)[i];
                        },
                        (Game_Options.colorNames).Length,
                        Globals.game_options.LowGradientColor,
                        (t, i) =>
                        {
                            set_color(3, i);
                        })
                    );


                //Cursor

                add_child(
                    new Node_MultiChoice(
                        Vocab.options_names[9],

                        (i) =>
                        {
                            // The cursor choice likewise stores the selected index directly as
                            // CursorIndex.
                            return Game_Options.cursor_names[i];
                        },
                        Game_Options.cursor_names.Length,
                        Globals.game_options.CursorIndex,
                        set_cursor
                    )
                );

            }

            //Performances           
            makePerformancesNode();

            makeAdvancedNode();

            add_child(new Node_Menu_CrowdTranslation());
			
            // The control-center entry appears only when developer mode is enabled.
            if (RPG.Constants.developer_mode_enabled)
            {
                add_child(new Node_Menu_ControlCenter());
            }

            Node_Menu nInput = new Node_Menu(Vocab.input_options[0]);
            add_child(nInput);

            nInput.add_child(new Node_Menu(
								    string.Format(Vocab.input_options[1]+": {0}", Preferences.instance.touchMode),
								    (n,i)=>
			                           {
					                     // Each activation cycles through three touch modes by
					                     // adding one modulo 3. The node's label is then rebuilt
					                     // so it shows the new mode, and the preference is saved.
					                     Preferences.instance.touchMode=(TouchMode)(((int)Preferences.instance.touchMode+1)%3);
					                     n.name=string.Format(Vocab.input_options[1]+": {0}", Preferences.instance.touchMode);
					                     Preferences.Save();
							            }));
			
            nInput.add_child(new Node_Menu(
				string.Format(Vocab.opt_touchScale + " : {0}/10", Preferences.inputScaleX),
								(n,i)=>
                                 {
					              // Input scale cycles 1..15: the current value modulo 15 plus
					              // one, so 3 becomes 4 and 15 wraps to 1.
					              Preferences.inputScaleX = Preferences.inputScaleX % 15+ 1; 
					              n.name=string.Format(Vocab.opt_touchScale + " : {0}/10", Preferences.inputScaleX);
					              Preferences.Save();
							 }));

            nInput.add_child(new Node_Menu(
				string.Format(Vocab.opt_touchOpacity + " : {0}/10", Preferences.touchOpacityX),
								(n,i)=>
                                 {
					              // Opacity cycles 1..10 the same way, with 10 wrapping back to 1.
					              Preferences.touchOpacityX= Preferences.touchOpacityX % 10+ 1; 
					              n.name=string.Format(Vocab.opt_touchOpacity + " : {0}/10", Preferences.touchOpacityX);
					              Preferences.Save();
							 }));

            // The toggle reads as on when the overlay is not hidden, so its getter and setter both
            // invert HiddenOverlay.
            nInput.add_child(new Node_Toggle(Vocab.input_options[2], ()=>{
					return !(Game_Options.HiddenOverlay);
			},(b)=>{
					Game_Options.HiddenOverlay= !b;
			}));

            nInput.add_child(new Node_Toggle("Force VKeyboard", ()=>{
                return (Game_Options.ForceVKeyboard);
            },(b)=>{
                Game_Options.ForceVKeyboard= b;
                // After the flag changes, the text-input window is reset so it picks up the new
                // keyboard setting.
                Globals.textInput_window.Reset();
            }));
			
            add_child(new Node_Menu(Vocab.credits,(n,p)=>
			          {
					        Node_Menu.scene.call_scene(
						        new Scene_Credits());
						
			          }
			          ));

            var nMail = new Node_Menu(
				Vocab.soc_report_problem [0],
							(n,p)=>
			             {
					           ApplicationUtilities.supportMail();

					           SocialUtilities.ShowMessage(Vocab.soc_report_problem[3]);
			             }
			             );
            
            add_child(nMail);
			
			// Whether the report entry can be used is decided once, when the menu is built, from
			// the cached online state.
			nMail.selectable=nMail.enabled = WebServices.isOnline_cached;

        }
		
		/// <summary>
		/// Adds a performance submenu with three toggles. Each toggle reads one bit of
		/// RPG.Constants.EnabledFeatures and flips it through ToggleFeature.
		/// </summary>
		void makePerformancesNode()
		{
			Node_Menu nPerf = 
					new Node_Menu(Vocab.opt_performances);
		
		    add_child(nPerf);
			nPerf.add_child(new Node_Toggle(Vocab.opt_menu_background, ()=>
				{
					return (RPG.Constants.EnabledFeatures).HasFlag(Features.Menus);
				},(b)=>
				{
					RPG.Constants.ToggleFeature(Features.Menus,b);
				}
				)
				);
			nPerf.add_child(new Node_Toggle(Vocab.opt_lighting, ()=>
				{
					return (RPG.Constants.EnabledFeatures).HasFlag(Features.MaterialMaps);
				},(b)=>
				{
					RPG.Constants.ToggleFeature(Features.MaterialMaps,b);
				}
				)
				);
			nPerf.add_child(new Node_Toggle(Vocab.opt_tile_buffering, ()=>
				{
					return (RPG.Constants.EnabledFeatures).HasFlag(Features.InitAll);
				},(b)=>
				{
					RPG.Constants.ToggleFeature(Features.InitAll,b);
				}
				)
				);
		}
		/// <summary>
		/// Adds the advanced submenu: notifications and silent mode (both saved immediately),
		/// language selection, a forced integrity check and a reset of the game options.
		/// </summary>
		void makeAdvancedNode()
		{
			Node_Menu nAdvanced = 
					new Node_Menu(Vocab.opt_advanced);

			add_child(nAdvanced);

            nAdvanced.add_child(new Node_Toggle(Vocab.notifications,()=>
				{
					return (Preferences.instance.check_online_messages);
				},(b)=>
                {
                    Preferences.instance.check_online_messages=b;
					RPG.Preferences.Save();
				}));

            nAdvanced.add_child(new Node_Toggle(Vocab.silent_mode,
				()=>
			{
				return Preferences.IsMuted;
			},b=>
			{
				Preferences.IsMuted=b;
				Preferences.Save();
			}));


            Scene_NewInterface.ActionHandler launchLanguage= (n,l)=>
            {
                // The current top scene is popped before the language scene is pushed, so the
                // language screen replaces it rather than stacking on top.
                Globals.scene_stack_pop_last();
                Globals.scene_stack_push(new Scene_Language(false));
            };
            nAdvanced.add_child(new Node_Menu(Vocab.language, launchLanguage));
			
			nAdvanced.add_child(new Node_Menu(Vocab.opt_forceIntegrityCheck[0],(n,p)=>
			          {
				Insights.ForceIntegrityCheck();
				
				// The confirmation message stays up until the user closes it.
				SocialUtilities.ShowMessage(Vocab.opt_forceIntegrityCheck[1], 0, SocialUtilities.CloseMode.UserClose);                
			}));

			nAdvanced.add_child(new Node_Menu(Vocab.opt_reset,(a,b)=>
			                                  {
			 	Globals.game_options.Reset();
			 }));
			
			}
		
		/// <summary>
		/// The node passed in is the chosen child. Its parent's child at the same index is looked
		/// up and its label parsed as an integer; for example index 7 → "70" → MusicVolume 70.
		/// </summary>
		internal static void set_music_volume(ThreeNode node, int index)
		{
			Globals.game_options.MusicVolume = int.Parse(node.parent.get_child(index).value.ToString());
		}

		internal static void set_overscan(ThreeNode node, int index)
		{
			// Only the text before the first space is parsed, so "2.5 %" gives 2.5. Globals are
			// then reinitialised so the new screen size takes effect.
			Preferences.overscanSizePercent = float.Parse(node.parent.get_child(index).value.ToString().Split(' ')[0]);
			Globals.Initialize(false);
		}

		internal static void set_sound_volume(ThreeNode node, int index)
		{
			// Same label-parsing approach as the music volume, applied to the sound-effects
			// volume.
			Globals.game_options.SoundVolume = int.Parse(node.parent.get_child(index).value.ToString());
		}
		
		internal void set_color(int colortype, int index)
		{
			// Colour type 0 is font, 1 is border, 2 is the high gradient and 3 is the low
			// gradient. Any other value changes nothing.
			switch(colortype)
			{
			case 0:
				Globals.game_options.FontColor = index;
				// Only the font colour also reassigns the shared window's current font colour from
				// Window.normalFontColor, so text drawn afterwards uses it.
				Node_Menu.smart_window.fontColor = Window.normalFontColor;
				break;
                
			case 1:
				Globals.game_options.BorderColor = index;
				break;
                
			case 2:
				Globals.game_options.HiGradientColor = index;
				break;
                
			case 3:
				Globals.game_options.LowGradientColor = index;
				break;
			}
		}
		internal static void set_cursor(ThreeNode parent, int index)
		{
			Globals.game_options.CursorIndex = index;
		}  
    }
}
