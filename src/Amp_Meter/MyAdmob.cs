using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Ads;
using System.Threading.Tasks;

namespace Amp_Meter
{
    /// <summary>
    /// Loads the banner and one interstitial. The interstitial state is shared through static
    /// flags.
    /// </summary>
    class MyAdmob
    {
        public static bool shouldShowInterstitial = false;

        InterstitialAd interstitialAd;
        string interstitialId;


        public MyAdmob(string interstitialId)
        {
            this.interstitialId = interstitialId;
            InitInterstitialAd();
        }

        public void LoadBannerAd(AdView bannerView)
        {
            AdRequest.Builder builder = new AdRequest.Builder();
            bannerView.LoadAd(builder.Build());
        }

        private void InitInterstitialAd()
        {
            interstitialAd = new InterstitialAd(Application.Context);
            interstitialAd.AdUnitId = interstitialId;

            AdRequest.Builder builder = new AdRequest.Builder();
            interstitialAd.LoadAd(builder.Build());
        }

        /// <summary>
        /// Polls every 500 ms until the ad is loaded and the activity is in the foreground. It then
        /// waits delayInMills and, if the activity is still in the foreground, shows the ad and
        /// clears MainActivity.isAD so the loop ends for good; otherwise it goes on polling.
        /// </summary>
        public async void ShowInterstitialAd(int delayInMills)
        {
            while (MainActivity.isAD)
            {
                if (interstitialAd.IsLoaded && shouldShowInterstitial)
                {
                    await Task.Delay(delayInMills);
                    if (!shouldShowInterstitial)
                    {
                        continue;
                    }
                    interstitialAd.Show();
                    // Replaces the shown ad with a new instance and starts loading it.
                    InitInterstitialAd();
                    MainActivity.isAD = false;
                    break;
                }
                else
                {
                    await Task.Delay(500);
                }
            }
        }
    }
}
