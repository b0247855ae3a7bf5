// Stand-in for Google Mobile Ads (Android.Gms.Ads: AdListener, LoadAdError, AdRequest and the interstitial).
// No ad network is reached and no ad is served: each load asked for is kept, and the network's answers are the
// calls a run or a test makes on the interstitial's listener.
using System.Collections.Generic;
using Android.Content;

namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdClosed() { }
        public virtual void OnAdLoaded() { }
        public virtual void OnAdOpened() { }
        public virtual void OnAdFailedToLoad(LoadAdError error) { }
    }

    public class LoadAdError
    {
        public int Code { get; }
        public string Message { get; }

        public LoadAdError(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public override string ToString() { return "Code: " + Code + ", Message: " + Message; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        /// <summary>The interstitials asked to load, once for each load.</summary>
        public static readonly List<InterstitialAd> Requested = new List<InterstitialAd>();

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }

        public InterstitialAd(Context context) { }

        public void LoadAd(AdRequest request) { Requested.Add(this); }
    }
}
