using Android.App;
using Android.OS;
using Common;
using Gcm;
using Microsoft.Xna.Framework;

namespace ProjectOne
{
	[Activity(Label = "ProjectOne", MainLauncher = true)]
	public class MainActivity : AndroidGameActivity
	{
		// This build is the free version: the free analytics key, and adverts.
		const bool free = true;
		internal AdProvider ads;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			var game = new ProjectOneGame();
			SetContentView(game);
			StartServices();
			game.Run();
		}

		/// <summary>Starts analytics, registers for push messages and loads the adverts.</summary>
		internal void StartServices()
		{
			Flurry.init(Constants.game_version, free, this);
			GcmClient.Register(this, MyBroadcastReceiver.SENDER_IDS);
			if (free)
				ads = new AdProvider(this);
		}

		protected override void OnResume()
		{
			base.OnResume();
			Flurry.Activated();
		}

		protected override void OnPause()
		{
			base.OnPause();
			Flurry.Deactivated();
		}
	}
}
