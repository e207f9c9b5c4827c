// Stand-in for the Play-services ads service (Android.Gms.Ads): fetches nothing. A banner keeps
// the request it is given; an interstitial loads a moment after LoadAd, as a network load would,
// and each one shown is recorded for the screen.
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdView : View
    {
        internal AdRequest request;

        public void LoadAd(AdRequest request)
        {
            this.request = request;
        }
    }

    public class InterstitialAd : Java.Lang.Object
    {
        // The unit id of each interstitial shown in this process.
        internal static readonly List<string> shown = new List<string>();

        public InterstitialAd(Context context)
        {
        }

        public string AdUnitId { get; set; }
        public bool IsLoaded { get; private set; }

        public async void LoadAd(AdRequest request)
        {
            await Task.Delay(200);
            IsLoaded = true;
        }

        public void Show()
        {
            if (IsLoaded)
            {
                IsLoaded = false;
                shown.Add(AdUnitId);
            }
        }
    }
}
