using Android.App;
using Android.OS;
using Microsoft.Xna.Framework;

namespace ProjectOne
{
	[Activity(Label = "ProjectOne", MainLauncher = true)]
	public class MainActivity : AndroidGameActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			var game = new ProjectOneGame();
			SetContentView(game);
			game.Run();
		}
	}
}
