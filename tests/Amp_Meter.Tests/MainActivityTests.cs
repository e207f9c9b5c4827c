using System;
using System.Linq;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Xunit;

// The stand-in device and MainActivity.isAD are process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Amp_Meter.Tests
{
    /// <summary>
    /// Each test sets the stand-in device and launches the MainLauncher activity as the launcher
    /// does, then reads its screen.
    /// </summary>
    public class MainActivityTests
    {
        /// <summary>
        /// The address that the rate item opens from either menu, and that the share text ends
        /// with.
        /// </summary>
        const string DetailsPage = "https://play.google.com/store/apps/details?id=com.example.ampmeter&hl=en";

        // The interstitial is taken as already shown, so only the ads test has its loop running.
        static Activity Launch(params string[] device)
        {
            // Each reading is split at its first '=' only, so a value may itself hold '='. An
            // unknown key makes Host.Set throw before the activity is launched, though readings
            // earlier in the list are already set.
            foreach (string reading in device)
            {
                string[] pair = reading.Split('=', 2);
                Host.Set(pair[0], pair[1]);
            }
            // This must be set before Host.Launch, which runs OnCreate and OnResume before it
            // returns, so the new activity sees the value from the start.
            MainActivity.isAD = false;
            return Host.Launch(typeof(MainActivity).Assembly);
        }

        // Launches with a battery broadcast that holds only this extra, or none.
        static Activity LaunchWithBattery(string extra, string value)
        {
            Intent battery = new Intent(Intent.ActionBatteryChanged);
            // A null value sends the intent with no extras at all, which is the case the null rows
            // of the theories below check.
            if (value != null)
            {
                battery.PutExtra(extra, int.Parse(value));
            }
            // The sticky broadcast is replaced whole by a copy of this intent, so extras that
            // earlier tests set through Host.Set are absent from it. They come back with the next
            // Host.Set of any battery key, which re-sends Host's own intent holding every battery
            // value set so far.
            Application.Context.SendStickyBroadcast(battery);
            return Launch();
        }

        static string Text(Activity activity, int id)
        {
            // FindViewById gives null for an id the layout lacks, so reading Text then throws. A
            // view that is not a TextView fails the cast instead. Either exception is rethrown to
            // the test by the main thread's Send.
            return Host.OnMain(() => activity.FindViewById<TextView>(id).Text);
        }

        // Waits up to two seconds for the view to show the text.
        static string WaitForText(Activity activity, int id, string text)
        {
            // Twenty tries 100 ms apart give about two seconds. The text is read once more after
            // the loop, so on a timeout the assert reports what the view shows.
            for (int i = 0; i < 20 && Text(activity, id) != text; i++)
            {
                Thread.Sleep(100);
            }
            return Text(activity, id);
        }

        static string Started(Activity activity, int index)
        {
            return Host.OnMain(() =>
            {
                // Intents are kept in the order the app started them; an index past the last one
                // throws.
                Intent intent = activity.started[index];
                // A missing EXTRA_TEXT adds an empty string, so a VIEW intent reads as its action,
                // its address and a trailing space.
                return intent.Action + " " + (intent.Data?.ToString() ?? intent.Type) + " " + intent.GetStringExtra(Intent.ExtraText);
            });
        }

        [Fact]
        public void LaunchShowsTheLayoutTheTintedActionBarAndBothMenus()
        {
            Activity activity = Launch();

            // The count of 21 covers only layout elements that have an android:id, since
            // SetContentView skips the rest.
            Assert.Equal(21, activity.views.Count);
            Assert.NotNull(activity.FindViewById<View>(Resource.Id.popupAnchor));
            Assert.NotNull(activity.FindViewById<AdView>(Resource.Id.bannerAd));
            // Color is a struct, so Equal compares its red, green and blue fields, here 229, 76
            // and 76.
            Assert.Equal(new Android.Graphics.Color(229, 76, 76), ((ColorDrawable)activity.ActionBar.background).Color);
            Assert.NotNull(activity.optionsMenu.FindItem(Resource.Id.menuOverflow));
            // Share is not on the action bar. Tapping overflow shows a popup anchored on
            // popupAnchor, and that popup holds the share item.
            Assert.Null(activity.optionsMenu.FindItem(Resource.Id.menuShareApp));
            Host.Tap("menuOverflow");
            Assert.NotNull(activity.shownPopup.Menu.FindItem(Resource.Id.menuShareApp));
            Assert.Equal(Resource.Id.popupAnchor, activity.shownPopup.anchor.Id);
        }

        [Fact]
        public void BatteryReadingsComeFromTheStickyBroadcast()
        {
            Activity activity = Launch("level=73", "status=2", "plugged=1", "health=2", "temperature=254", "voltage=4400", "technology=Li-ion");

            Assert.Equal("Plugged (AC)", Text(activity, Resource.Id.connectionStatuse));
            Assert.Equal("73%", Text(activity, Resource.Id.chargeLevelTextView));
            Assert.Equal("27%", Text(activity, Resource.Id.remmainingChargeTextView));
            Assert.Equal("Charging", Text(activity, Resource.Id.chargingCurrentTextView));
            Assert.Equal("Li-ion", Text(activity, Resource.Id.technologyTextView));
            Assert.Equal("Good", Text(activity, Resource.Id.batteryHealthTextView));
            Assert.Equal("25°C | 78°Fh", Text(activity, Resource.Id.batteryTempratureTextView));
            Assert.Equal("4400.0mV", Text(activity, Resource.Id.voltageTextleView));
            Assert.Equal("AC", Text(activity, Resource.Id.powerSourceTextView));
        }

        [Fact]
        public void WifiShowsTheSsidWhileOnAndNotConnectedWhileOff()
        {
            Assert.Equal("HomeNet", Text(Launch("wifi=on", "ssid=HomeNet"), Resource.Id.wifiSsidTextView));
            Assert.Equal("Not Connected", Text(Launch("wifi=off"), Resource.Id.wifiSsidTextView));
        }

        [Fact]
        public void DeviceDetailsComeFromBuildAndTheDisplay()
        {
            // Model x200 comes back capitalised as X200. Sdk 33 is BuildVersionCodes.Tiramisu.
            // Density 2.625 gives a DensityDpi of 2.625 × 160 = 420.
            Activity activity = Launch("model=x200", "board=b1", "id=AB1.230101", "sdk=33", "release=13", "density=2.625");

            Assert.Equal("X200", Text(activity, Resource.Id.deviceModelTextView));
            Assert.Equal("33", Text(activity, Resource.Id.androidVersionTextView));
            Assert.Equal("AB1.230101", Text(activity, Resource.Id.buildIdTextView));
            Assert.Equal("b1", Text(activity, Resource.Id.deviceBoardTextView));
            Assert.Equal("420", Text(activity, Resource.Id.screenDPIText));
            Assert.Equal("Tiramisu", Text(activity, Resource.Id.osNameTextView));
            Assert.Equal("13", Text(activity, Resource.Id.osRealeeaseTextView));
        }

        [Fact]
        public void MemoryAndStorageAreShownInUnits()
        {
            // 1610612736 bytes / 1048576 = 1536 MB of free memory. Storage is 4096 × 1000000 =
            // 4096000000 bytes, and 4096000000 / 1073741824 = 3.8147, shown as 3.81 GB.
            Activity activity = Launch("availMem=1610612736", "blockSize=4096", "availableBlocks=1000000");

            Assert.Equal("1536MB", Text(activity, Resource.Id.aviableMemoryTextView));
            Assert.Equal("3.81 GB", Text(activity, Resource.Id.intrnalStoragTextView));
        }

        [Fact]
        public void ReadingsFollowTheDeviceOnlyWhileInTheForeground()
        {
            Activity activity = Launch("level=73");

            // Each Host.Set of the level re-sends the sticky battery broadcast with the new value.
            Host.Set("level", "50");
            Assert.Equal("50%", WaitForText(activity, Resource.Id.chargeLevelTextView, "50%"));
            Host.Pause();
            Host.Set("level", "40");
            // The 400 ms leave time for an update that must not come while paused. After Resume,
            // the level set during the pause has to show.
            Thread.Sleep(400);
            Assert.Equal("50%", Text(activity, Resource.Id.chargeLevelTextView));
            Host.Resume();
            Assert.Equal("40%", WaitForText(activity, Resource.Id.chargeLevelTextView, "40%"));
        }

        [Fact]
        public void ActionBarOpensThePopupRatesAndExits()
        {
            Activity activity = Launch();

            Host.Tap("menuOverflow");
            Assert.NotNull(activity.shownPopup);
            // The popup must be closed first. While one shows, Tap goes to its menu, which holds
            // menuRateThisApp too, so the action bar's item would not be the one tapped.
            Host.OnMain(() => { activity.shownPopup.Dismiss(); return 0; });
            Host.Tap("menuRateThisApp");
            Assert.Equal("android.intent.action.VIEW " + DetailsPage + " ", Started(activity, 0));
            Assert.False(activity.IsFinishing);
            Host.Tap("menubExit");
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void PopupItemsStartTheirIntentsAndExit()
        {
            Activity activity = Launch();

            // Each tap on a popup item dismisses the popup, so overflow is tapped again for every
            // item. The intents are started in the order of this array.
            foreach (string item in new[] { "menuDeveloper", "menuRateThisApp", "menuShareApp" })
            {
                Host.Tap("menuOverflow");
                Host.Tap(item);
                Assert.Null(activity.shownPopup);
            }
            Assert.Equal("android.intent.action.VIEW https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en ", Started(activity, 0));
            Assert.Equal("android.intent.action.VIEW " + DetailsPage + " ", Started(activity, 1));
            // The share intent has no data, so its type, text/plain, is shown, followed by its
            // text with a newline before the address.
            Assert.Equal("android.intent.action.SEND text/plain Check out this usefull battery app.\n" + DetailsPage, Started(activity, 2));
            Host.Tap("menuOverflow");
            Host.Tap("menubExit");
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void OneInterstitialIsShownAboutFiveSecondsAfterLoadingInTheForeground()
        {
            // The shown list is static and never cleared, so counts are taken relative to the
            // entries that earlier tests left.
            int before = Host.OnMain(() => InterstitialAd.shown.Count);
            MainActivity.isAD = true;
            // Host.Launch is called directly because the Launch helper would set isAD back to
            // false.
            Activity activity = Host.Launch(typeof(MainActivity).Assembly);
            // The activity is paused straight after launch. The banner already has its request,
            // but no interstitial may show while the activity is in the background.
            Host.Pause();

            Assert.NotNull(activity.FindViewById<AdView>(Resource.Id.bannerAd).request);
            Thread.Sleep(1500);
            Assert.Equal(before, Host.OnMain(() => InterstitialAd.shown.Count));
            // A pause that falls inside the delay after the load holds the ad back too.
            Host.Resume();
            Thread.Sleep(1500);
            Host.Pause();
            Thread.Sleep(5000);
            Assert.Equal(before, Host.OnMain(() => InterstitialAd.shown.Count));
            // Timing starts at this Resume. The bounds of 4900 to 7000 ms mean the roughly
            // five-second delay starts again after the last resume. Had the 1500 ms spent resumed
            // earlier counted, the ad would show after about 3500 ms and fail the lower bound.
            System.Diagnostics.Stopwatch sinceResume = System.Diagnostics.Stopwatch.StartNew();
            Host.Resume();
            // The loop polls every 50 ms and gives up after 8000 ms, so a missing ad fails the
            // InRange check instead of hanging the test.
            while (Host.OnMain(() => InterstitialAd.shown.Count) == before && sinceResume.ElapsedMilliseconds < 8000)
            {
                Thread.Sleep(50);
            }
            Assert.InRange(sinceResume.ElapsedMilliseconds, 4900, 7000);
            // There must be exactly one new entry, and it must carry the interstitial's unit id.
            Assert.Equal(new[] { "ca-app-pub-3940256099942544/1033173712" }, Host.OnMain(() => InterstitialAd.shown.Skip(before).ToArray()));

            // A second launch in the same process shows none.
            Host.Launch(typeof(MainActivity).Assembly);
            // The 6.5 s outlast the delay just measured, and isAD is still true here, yet the
            // count must stay at before + 1.
            Thread.Sleep(6500);
            Assert.Equal(before + 1, Host.OnMain(() => InterstitialAd.shown.Count));
        }

        [Theory]
        [InlineData("2", "Plugged (USB)", "USB")]
        [InlineData("4", "Wireless", "Wireless")]
        [InlineData("0", "UnPlugged", "UnPlugged")]
        [InlineData(null, "UnPlugged", "UnPlugged")]
        public void PlugCodesGiveTheConnectionAndPowerSource(string plugged, string connection, string source)
        {
            // In BatteryPlugged, code 2 is Usb and 4 is Wireless. Code 0 matches no member and,
            // like an absent extra, reads as UnPlugged.
            Activity activity = LaunchWithBattery("plugged", plugged);

            Assert.Equal(connection, Text(activity, Resource.Id.connectionStatuse));
            Assert.Equal(source, Text(activity, Resource.Id.powerSourceTextView));
        }

        [Theory]
        [InlineData("3", "OverHeat")]
        [InlineData("4", "Dead")]
        [InlineData("5", "OverVoltage")]
        [InlineData("7", "Cold")]
        [InlineData("6", "Unknown")]
        [InlineData(null, "Unknown")]
        public void HealthCodesGiveTheirWords(string health, string words)
        {
            // Code 6 is UnspecifiedFailure in BatteryHealth, yet the expected text is Unknown, the
            // same as with no extra.
            Assert.Equal(words, Text(LaunchWithBattery("health", health), Resource.Id.batteryHealthTextView));
        }

        [Theory]
        [InlineData("3", "DisCharching", "Not Charching")]
        [InlineData("4", "Not Charging", "Not Charging")]
        [InlineData("5", "Full", "Full")]
        [InlineData(null, "UnKnown", "Not Charging")]
        public void StatusCodesGiveTheStatusAndTheRemainingChargeWords(string status, string words, string remaining)
        {
            // Status 3 is Discharging, 4 is NotCharging and 5 is Full. With no extra, the status
            // reads UnKnown while the remaining-charge view reads Not Charging.
            Activity activity = LaunchWithBattery("status", status);

            Assert.Equal(words, Text(activity, Resource.Id.chargingCurrentTextView));
            Assert.Equal(remaining, Text(activity, Resource.Id.remmainingChargeTextView));
        }

        /// <summary>
        /// Free storage is block size × available blocks, shown in the largest power-of-1024 unit
        /// not above it. For example: 1 × 512 = 512 byte; 512 × 3 = 1536 = 1.5 KB; 4096 × 256 =
        /// 2^20 = 1 MB; 4096 × 300000000 = 1228800000000, and / 2^40 = 1.1176, so 1.12 TB; 2^30 ×
        /// 2^20 = 2^50 = 1 PB; 2^30 × 2^30 = 2^60 = 1 EB.
        /// </summary>
        [Theory]
        [InlineData("1", "512", "512 byte")]
        [InlineData("512", "3", "1.5 KB")]
        [InlineData("4096", "256", "1 MB")]
        [InlineData("4096", "300000000", "1.12 TB")]
        [InlineData("1073741824", "1048576", "1 PB")]
        [InlineData("1073741824", "1073741824", "1 EB")]
        public void StorageIsShownInTheLargestUnitBelowIt(string blockSize, string availableBlocks, string storage)
        {
            Activity activity = Launch("blockSize=" + blockSize, "availableBlocks=" + availableBlocks);

            Assert.Equal(storage, Text(activity, Resource.Id.intrnalStoragTextView));
        }

        [Fact]
        public void AModelAlreadyCapitalisedStaysAsItIs()
        {
            // Pixel already starts with a capital, and the text is expected unchanged, unlike x200
            // above.
            Assert.Equal("Pixel", Text(Launch("model=Pixel"), Resource.Id.deviceModelTextView));
        }
    }
}
