using Android.Content;
using Android.Gms.Ads;
using ProjectOne;

namespace Common
{
	/// <summary>
	/// The free version's full-screen adverts: loads an interstitial, and the next one once it is closed.
	/// </summary>
	public class AdProvider
	{
		InterstitialAd interstitial;
		public bool ready;

		public AdProvider(Context context)
		{
			interstitial = new InterstitialAd(context) { AdUnitId = "YOUR_AD_UNIT_ID" };
			interstitial.AdListener = new MyAdListener(this);
			load();
		}

		void load()
		{
			ready = false;
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}

		public void interstitial_ReceivedAd() { ready = true; }
		public void interstitial_FailedToReceiveAd() { ready = false; }
		public void interstitial_AdClosed() { load(); }
	}
}
