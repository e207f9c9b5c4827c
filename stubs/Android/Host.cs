// Stand-in for the side that Android itself plays, for the launcher and the tests only: the app's
// main thread, launching the MainLauncher activity and driving its lifecycle, taps on menu items,
// the device's state, and the app's resources as the package holds them.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android
{
    internal static class Host
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly MainThread main = new MainThread();
        static readonly Intent battery = new Intent(Intent.ActionBatteryChanged);
        static Assembly app;

        internal static Activity Current { get; private set; }

        // Creates the activity whose [Activity] says MainLauncher = true, runs OnCreate, makes its
        // options menu and runs OnResume. An activity still in the foreground is paused first.
        internal static Activity Launch(Assembly appAssembly)
        {
            return OnMain(() =>
            {
                if (Current != null)
                {
                    Pause();
                }
                app = appAssembly;
                Type type = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                Activity activity = (Activity)Activator.CreateInstance(type);
                Current = activity;
                activity.OnCreate(null);
                activity.optionsMenu = new MenuBuilder();
                activity.OnCreateOptionsMenu(activity.optionsMenu);
                Resume();
                return activity;
            });
        }

        internal static void Pause()
        {
            OnMain(() =>
            {
                if (Current.resumed)
                {
                    Current.resumed = false;
                    Current.OnPause();
                }
                return 0;
            });
        }

        internal static void Resume()
        {
            OnMain(() =>
            {
                if (!Current.resumed)
                {
                    Current.resumed = true;
                    Current.OnResume();
                }
                return 0;
            });
        }

        // Taps the menu item of that id name: the popup's while it shows, else the action bar's.
        internal static void Tap(string idName)
        {
            OnMain(() =>
            {
                int id = ResourceId("Id", idName);
                if (Current.shownPopup != null)
                {
                    Current.shownPopup.Click(Current.shownPopup.Menu.FindItem(id) ?? throw new ArgumentException("The popup has no item " + idName));
                }
                else
                {
                    Current.OnOptionsItemSelected(Current.optionsMenu.FindItem(id) ?? throw new ArgumentException("The action bar has no item " + idName));
                }
                return 0;
            });
        }

        // Sets one reading of the device. A battery value sends the sticky ACTION_BATTERY_CHANGED
        // again, with every battery value set so far.
        internal static void Set(string key, string value)
        {
            OnMain(() =>
            {
                WifiManager wifi = (WifiManager)Application.Context.GetSystemService(Context.WifiService);
                DisplayMetrics metrics = Content.Res.Resources.System.DisplayMetrics;
                switch (key)
                {
                    case BatteryManager.ExtraTechnology:
                        battery.PutExtra(key, value);
                        break;
                    case BatteryManager.ExtraLevel: case BatteryManager.ExtraStatus: case BatteryManager.ExtraPlugged:
                    case BatteryManager.ExtraHealth: case BatteryManager.ExtraTemperature: case BatteryManager.ExtraVoltage:
                        battery.PutExtra(key, int.Parse(value));
                        break;
                    case "wifi": wifi.SetWifiEnabled(value == "on"); return 0;
                    case "ssid": wifi.ssid = value; return 0;
                    case "availMem": ((ActivityManager)Application.Context.GetSystemService(Context.ActivityService)).availMem = long.Parse(value); return 0;
                    case "blockSize": StatFs.deviceBlockSize = int.Parse(value); return 0;
                    case "availableBlocks": StatFs.deviceAvailableBlocks = int.Parse(value); return 0;
                    case "model": Build.Model = value; return 0;
                    case "board": Build.Board = value; return 0;
                    case "id": Build.Id = value; return 0;
                    case "sdk": Build.VERSION.SdkInt = (BuildVersionCodes)int.Parse(value); return 0;
                    case "release": Build.VERSION.Release = value; return 0;
                    case "density":
                        metrics.Density = float.Parse(value, CultureInfo.InvariantCulture);
                        metrics.DensityDpi = (DisplayMetricsDensity)(int)(metrics.Density * 160);
                        return 0;
                    default: throw new ArgumentException("Unknown device reading " + key);
                }
                Application.Context.SendStickyBroadcast(battery);
                return 0;
            });
        }

        // Runs the work on the app's main thread and waits for it.
        internal static T OnMain<T>(Func<T> work)
        {
            T result = default;
            main.Send(_ => result = work(), null);
            return result;
        }

        internal static string ResourceName(string kind, int id)
        {
            return ResourceFields(kind).First(f => (int)f.GetRawConstantValue() == id).Name;
        }

        internal static int ResourceId(string kind, string name)
        {
            return (int)ResourceFields(kind).First(f => f.Name == name).GetRawConstantValue();
        }

        // The number of an element's android:id="@+id/name".
        internal static int IdOf(XElement element)
        {
            string id = (string)element.Attribute(AndroidNs + "id");
            return ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
        }

        static FieldInfo[] ResourceFields(string kind)
        {
            return app.GetTypes().First(t => t.Name == "Resource").GetNestedType(kind).GetFields();
        }

        internal static XDocument Xml(string folder, string kind, int id)
        {
            return Xml(folder, ResourceName(kind, id));
        }

        internal static XDocument Xml(string folder, string name)
        {
            return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", folder, name + ".xml"));
        }

        internal static XDocument Manifest()
        {
            return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
        }

        // The app's main thread: runs posted work one item at a time, and is the
        // SynchronizationContext there, so an await in the app resumes on it as on Android.
        sealed class MainThread : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

            internal MainThread()
            {
                Thread thread = new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (Action work in queue.GetConsumingEnumerable())
                    {
                        work();
                    }
                });
                thread.IsBackground = true;
                thread.Start();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add(() => d(state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (SynchronizationContext.Current == this)
                {
                    d(state);
                    return;
                }
                ExceptionDispatchInfo error = null;
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    queue.Add(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception e)
                        {
                            error = ExceptionDispatchInfo.Capture(e);
                        }
                        done.Set();
                    });
                    done.Wait();
                }
                error?.Throw();
            }
        }
    }
}
