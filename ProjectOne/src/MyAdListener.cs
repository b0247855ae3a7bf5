/*
 * Relays Google Mobile Ads listener callbacks to an AdProvider: load success, close and load
 * failure each run the base callback, then the matching interstitial handler, while opening only
 * runs the base.
 */
using Android.Gms.Ads;

using Common;

namespace ProjectOne
{
    public class MyAdListener : AdListener
    {

        /// <summary>
        /// Set once by the constructor with no null check, so a null provider makes the forwarding
        /// callbacks throw.
        /// </summary>
        private AdProvider provider;

        public MyAdListener(AdProvider adProvider)
        {

            provider = adProvider;

        }

        public override void OnAdClosed()
        {

            base.OnAdClosed();

            provider.interstitial_AdClosed();

        }

        public override void OnAdLoaded()
        {

            base.OnAdLoaded();

            provider.interstitial_ReceivedAd();

        }

        public override void OnAdOpened()
        {

            base.OnAdOpened();

        }

        public override void OnAdFailedToLoad(LoadAdError error)
        {

            base.OnAdFailedToLoad(error);

            // Logs the error text before the provider hears of the failure.
            Common.MyDebug.WriteLine(error.ToString());

            provider.interstitial_FailedToReceiveAd();

        }

    }
}
