/*
 * A single-row window, 544 wide and WLH + 32 tall, that draws the actor's name, level, HP and MP,
 * each offset by half a line height.
 */
namespace ProjectOne
{
	internal class Window_SkillStatus : Window_Base
	{
		Game_Actor actor;
		public Window_SkillStatus( int x, int y, Game_Actor actor )
		{
			this.initialize( new Microsoft.Xna.Framework.Rectangle( x, y, 544, WLH + 32));
			this.actor = actor;
			refresh();
		}

		public void refresh()
		{
		}

		public override void Draw()
		{
		    base.Draw();
		    draw_actor_name(actor, 4 + WLH / 2, WLH / 2);
		    draw_actor_level(actor, 140 + WLH / 2, WLH / 2);
		    draw_actor_hp(actor, 240 + WLH / 2, WLH / 2);
		    draw_actor_mp(actor, 392 + WLH / 2, WLH / 2);
		}

	}
}
