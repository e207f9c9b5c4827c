/*
 * Shows a live dashboard of battery, device, memory, storage and Wi-Fi readings in one activity,
 * with a banner ad, a one-time interstitial and an overflow popup menu. OnCreate binds the
 * TextViews, wires the popup and starts the ads. It then starts Update, an async loop that
 * refreshes the helper objects and rewrites every TextView every 100 ms on the UI thread. The
 * isUpdate flag is the loop's only stop signal: OnPause clears it and OnResume sets it again
 * through StartUpdating. The static MyAdmob.shouldShowInterstitial flag is toggled in the same
 * lifecycle methods so the interstitial loop holds off while the activity is paused.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Ads;
using Android.Util;
using Android;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Threading.Tasks;
using Utility;
using Android.Net;
using static Android.Gms.Ads.AdView;
using static Android.Widget.PopupMenu;

namespace Amp_Meter
{
    [Activity(Label = "Ampere Meter", MainLauncher = true, Icon = "@drawable/icon")]
    public class MainActivity : Activity
    {

        private MyAdmob myAdMob;
        /// <summary>
        /// Shared with MyAdmob.ShowInterstitialAd, whose loop runs while this is true and clears it
        /// after showing one interstitial. Being static, it stays false for the rest of the
        /// process, so later instances of this activity show no interstitial.
        /// </summary>
        public static bool isAD = true;
        /// <summary>
        /// Stop flag for Update, checked before each pass, so clearing it ends the loop once the
        /// current 100 ms delay finishes.
        /// </summary>
        public bool isUpdate;
        AdView bannerAD;

        View popUpMenuAchor;

        /// <summary>
        /// These helpers are built when the activity object is constructed, before OnCreate, and
        /// use Application.Context rather than the activity. WifiStatus and RamManager fetch their
        /// system services at this point.
        /// </summary>
        Utility.BatteryStatus batteryStatus = new Utility.BatteryStatus();
        DeviceInfo deviceInfo = new DeviceInfo();
        WifiStatus wifiStatus = new WifiStatus(Application.Context);
        RamManager ramManager = new RamManager(Application.Context);

        TextView connectionStatus;
        TextView chrgLvlTextview;
        TextView remainingChrgLvlTextView;
        TextView chargingStatusTextView;
        TextView technologyTextView;
        TextView btryHealthTextView;
        TextView btryTempratureTextView;
        TextView voltageTextView;
        TextView chargerTypeTextView;
        TextView deviceModelTextView;
        TextView wifiSsidTextView;
        TextView androidVersionTextView;
        TextView buildIdTextView;
        TextView avaiableMemoryTextView;
        TextView deviceBoardTextView;
        TextView screenDPiTextView;
        TextView osNameTextView;
        TextView osRealeTextView;
        TextView intrnlStorageTextView;
        /// <summary>
        /// Holds the menuPopup items, is anchored to popUpMenuAchor and is opened from
        /// OnOptionsItemSelected when the overflow action is tapped.
        /// </summary>
        PopupMenu popupMenu;
        

        /// <summary>
        /// Inflates menuMain into the action bar; the items it adds are handled in
        /// OnOptionsItemSelected.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menuMain, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_main);

            // Tints the action bar with a solid colour of RGB 229, 76, 76.
            ActionBar.SetBackgroundDrawable(new ColorDrawable(new Android.Graphics.Color(229, 76, 76)));


            // Every lookup must match an id in activity_main. A missing id leaves the field null,
            // and Update's catch then silently drops the rest of every pass from that TextView on.
            connectionStatus            = FindViewById<TextView>(Resource.Id.connectionStatuse);
            chrgLvlTextview             = FindViewById<TextView>(Resource.Id.chargeLevelTextView);
            remainingChrgLvlTextView    = FindViewById<TextView>(Resource.Id.remmainingChargeTextView);
            chargingStatusTextView      = FindViewById<TextView>(Resource.Id.chargingCurrentTextView);
            technologyTextView          = FindViewById<TextView>(Resource.Id.technologyTextView);
            btryHealthTextView          = FindViewById<TextView>(Resource.Id.batteryHealthTextView);
            btryTempratureTextView      = FindViewById<TextView>(Resource.Id.batteryTempratureTextView);
            voltageTextView             = FindViewById<TextView>(Resource.Id.voltageTextleView);
            chargerTypeTextView         = FindViewById<TextView>(Resource.Id.powerSourceTextView);
            deviceModelTextView         = FindViewById<TextView>(Resource.Id.deviceModelTextView);
            wifiSsidTextView            = FindViewById<TextView>(Resource.Id.wifiSsidTextView);
            androidVersionTextView      = FindViewById<TextView>(Resource.Id.androidVersionTextView);
            buildIdTextView             = FindViewById<TextView>(Resource.Id.buildIdTextView);
            avaiableMemoryTextView      = FindViewById<TextView>(Resource.Id.aviableMemoryTextView);
            deviceBoardTextView         = FindViewById<TextView>(Resource.Id.deviceBoardTextView);
            screenDPiTextView           = FindViewById<TextView>(Resource.Id.screenDPIText);
            osNameTextView              = FindViewById<TextView>(Resource.Id.osNameTextView);
            osRealeTextView             = FindViewById<TextView>(Resource.Id.osRealeeaseTextView);
            intrnlStorageTextView       = FindViewById<TextView>(Resource.Id.intrnalStoragTextView);

            popUpMenuAchor = FindViewById<View>(Resource.Id.popupAnchor);
            popupMenu = new PopupMenu(this, popUpMenuAchor);
            popupMenu.MenuItemClick += PopupMenu_MenuItemClick;
            // The handler is attached and the items are inflated here, before the first Show call
            // in OnOptionsItemSelected can open the popup.
            popupMenu.MenuInflater.Inflate(Resource.Menu.menuPopup, popupMenu.Menu);

            bannerAD = FindViewById<AdView>(Resource.Id.bannerAd);

            // Creating MyAdmob starts loading the interstitial at once, using the ad unit id from
            // the string resources.
            myAdMob = new MyAdmob(GetString(Resource.String.ad_intrnalstitial));
            myAdMob.LoadBannerAd(bannerAD);
            // The flag must be true for the wait loop to show anything; while it is false the loop
            // keeps polling every 500 ms.
            MyAdmob.shouldShowInterstitial = true;
            // Fire-and-forget: the async call returns at its first await, so OnCreate carries on.
            // The ad appears 5000 ms after it has loaded, provided the flag is still set.
            myAdMob.ShowInterstitialAd(5000);
            // Starts the refresh loop. OnResume also calls StartUpdating, so the loop restarts on
            // every return to the foreground.
            StartUpdating();
        }

        /// <summary>
        /// Each matched branch returns. The exit item finishes the activity, which passes through
        /// OnPause and so stops the Update loop.
        /// </summary>
        private void PopupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            if (e.Item.ItemId == Resource.Id.menuDeveloper)
            {
                // Opens the developer's page on the app store in whichever app handles the view
                // intent.
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en"));
                StartActivity(intent);
                return;
                
            }

            if (e.Item.ItemId == Resource.Id.menuRateThisApp)
            {

                // The listing link is built from this app's package name at run time, so it always
                // points at the installed package.
                Intent intent = new Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + Application.Context.PackageName + "&hl=en"));
                StartActivity(intent);
                return;
            }

            if (e.Item.ItemId == Resource.Id.menuShareApp)
            {
                // A plain-text send intent carrying the store link, passed to the system so the
                // user can share it through another app.
                Intent sendIntent = new Intent();
                sendIntent.SetAction(Intent.ActionSend);
                sendIntent.PutExtra(Intent.ExtraText, "Check out this usefull battery app.\nhttps://play.google.com/store/apps/details?id=" + Application.Context.PackageName + "&hl=en");
                sendIntent.SetType("text/plain");
                StartActivity(sendIntent);
                return;
            }

            if (e.Item.ItemId == Resource.Id.menubExit)
            {
                Finish();
            }
        }

        /// <summary>
        /// Sets the flag before calling Update so the loop's first check passes; Update runs
        /// synchronously until its first await.
        /// </summary>
        public void StartUpdating()
        {
            isUpdate = true;
            Update();
        }
        
        /// <summary>
        /// Overflow opens the popup. Rate and exit repeat the popup's handling for the same ids
        /// when they appear directly in the action bar. The base call runs for every item, handled
        /// or not.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {

            if (item.ItemId == Resource.Id.menuOverflow)
            {
                popupMenu.Show();
            }
            else if (item.ItemId == Resource.Id.menuRateThisApp)
            {

                Intent intent = new Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + Application.Context.PackageName + "&hl=en"));
                StartActivity(intent);
            }
            else if (item.ItemId == Resource.Id.menubExit)
            {
                Finish();
            }


            return base.OnOptionsItemSelected(item);
        }


        /*
        * This method updates the TextViews every 100 miliseconds while isUpdate is set,
        * awaiting Task.Delay between passes instead of blocking a thread.
        * It is started from OnCreate and OnResume, and OnPause stops it by
        * clearing isUpdate.
        */


        public async void Update()
        {
            while (isUpdate)
            {
                try
                {
                    // Sources are refreshed first so every TextView in this pass reads one
                    // snapshot. WifiStatus re-reads the connection info, BatteryStatus re-fetches
                    // the sticky battery intent and RamManager refills its memory info.
                    wifiStatus.Refresh();
                    batteryStatus.RegisterBatteryReciver();
                    ramManager.Refresh();
                    connectionStatus.Text   = batteryStatus.GetCharegerConnectionStatus();
                    chrgLvlTextview.Text    = batteryStatus.GetChargeLevel();
                    remainingChrgLvlTextView.Text   = batteryStatus.GetRemainingChargeLevel();

                    chargingStatusTextView.Text = batteryStatus.GetBatteryStatus();
                    technologyTextView.Text     = batteryStatus.GetTechnology();
                    btryHealthTextView.Text     = batteryStatus.GetBatteryHealth();
                    // Both temperatures are rounded to whole degrees. For example, a reported 254
                    // (25.4 °C) gives "25°C | 78°Fh", since 25.4 × 1.8 + 32 = 77.72.
                    btryTempratureTextView.Text = batteryStatus.GetBatteryTempratureInDegree() + "°C | " +
                        batteryStatus.GetBatteryTempratureInFH() + "°Fh";
                    // The millivolt int is formatted with "0.0", so 4200 shows as "4200.0mV".
                    voltageTextView.Text        = batteryStatus.GetBatteryVoltageInMiliVolts() + "mV";
                    chargerTypeTextView.Text    = batteryStatus.GetPluggedStatus();
                    wifiSsidTextView.Text       = wifiStatus.GetSSIDProcessed();
                    deviceModelTextView.Text    = deviceInfo.GetDeviceModel();

                    androidVersionTextView.Text = deviceInfo.GetApiLevel();
                    buildIdTextView.Text        = deviceInfo.GetDeviceBuildId();
                    // RamManager divides with whole-number arithmetic, so this is always a whole
                    // number of megabytes.
                    avaiableMemoryTextView.Text = ramManager.GetAvailMemory() + "MB";
                    deviceBoardTextView.Text    = deviceInfo.GetDeviceBoard();
                    // Concatenation turns the int into text; density 2.0 shows as "320".
                    screenDPiTextView.Text      = "" + deviceInfo.GetScreenDpi();
                    osNameTextView.Text         = deviceInfo.GetOsName();
                    osRealeTextView.Text        = deviceInfo.GetOsRelease();
                    intrnlStorageTextView.Text  = deviceInfo.GetAvailableStorage();

                }
                catch { }
                // The await frees the UI thread between passes and resumes on it through the
                // captured synchronization context, so the TextView writes stay on the UI thread.
                await Task.Delay(100);
            }

        }
        
        /// <summary>
        /// Clearing both flags stops the refresh loop and makes the interstitial loop wait until
        /// OnResume sets its flag again.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            MyAdmob.shouldShowInterstitial = false;
            isUpdate = false;
        }

        /// <summary>
        /// Runs after OnCreate as well as after each pause, re-arming the interstitial flag and
        /// restarting the refresh loop.
        /// </summary>
        protected override void OnResume()
        {
            MyAdmob.shouldShowInterstitial = true;
           base.OnResume();
            StartUpdating();
        }
    }
}
