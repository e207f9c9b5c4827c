// Stand-in for Android's API (Mono.Android): the activity, the application's one context,
// intents, sticky broadcasts and the system services, with only the members the app calls.
// Resources are read from the files the app's build copies to the output, through the numbers in
// the app's Resource class.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Graphics.Drawables;
using Android.Net.Wifi;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Gms.Ads;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
    }

    public class Application : Content.Context
    {
        public static Content.Context Context { get; } = new Application();
    }

    public class ActionBar
    {
        internal Drawable background;

        public void SetBackgroundDrawable(Drawable d)
        {
            background = d;
        }
    }

    public class Activity : Content.Context
    {
        internal readonly List<View> views = new List<View>();
        internal readonly List<Content.Intent> started = new List<Content.Intent>();
        internal IMenu optionsMenu;
        internal PopupMenu shownPopup;
        internal bool resumed;

        public ActionBar ActionBar { get; } = new ActionBar();
        public MenuInflater MenuInflater => new MenuInflater();
        public bool IsFinishing { get; private set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        public void SetContentView(int layoutResID)
        {
            views.Clear();
            foreach (XElement e in Host.Xml("layout", "Layout", layoutResID).Descendants())
            {
                if (e.Attribute(Host.AndroidNs + "id") == null)
                {
                    continue;
                }
                string tag = e.Name.LocalName;
                View view = tag == "TextView" ? new TextView() : tag.EndsWith("AdView") ? new AdView() : new View();
                view.Id = Host.IdOf(e);
                views.Add(view);
            }
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)views.Find(v => v.Id == id);
        }

        /// <summary>
        /// The intent is only recorded here. Android would start the matching activity, or throw
        /// ActivityNotFoundException when no activity handles it.
        /// </summary>
        public void StartActivity(Content.Intent intent)
        {
            started.Add(intent);
        }

        /// <summary>
        /// Only the flag is set here. On Android, Finish also goes on to pause, stop and destroy
        /// the activity.
        /// </summary>
        public void Finish()
        {
            IsFinishing = true;
        }
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal long availMem;

        /// <summary>
        /// Only AvailMem is filled here. Android also fills TotalMem, the threshold and the
        /// low-memory flag.
        /// </summary>
        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            outInfo.AvailMem = availMem;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long AvailMem { get; set; }
            public long TotalMem { get; set; }
        }
    }
}

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string WifiService = "wifi";

        // The device's one set of sticky broadcasts and system services. The battery's is there
        // from boot, with no extras until the device sets them.
        static readonly Dictionary<string, Intent> sticky = new Dictionary<string, Intent> { [Intent.ActionBatteryChanged] = new Intent(Intent.ActionBatteryChanged) };
        static readonly App.ActivityManager activityManager = new App.ActivityManager();
        static readonly WifiManager wifiManager = new WifiManager();

        public string PackageName => (string)Host.Manifest().Root.Attribute("package");

        public string GetString(int resId)
        {
            string name = Host.ResourceName("String", resId);
            foreach (XElement e in Host.Xml("values", "strings").Root.Elements("string"))
            {
                if ((string)e.Attribute("name") == name)
                {
                    return e.Value;
                }
            }
            // A name missing from strings.xml throws KeyNotFoundException here, where Android
            // throws Resources.NotFoundException.
            throw new KeyNotFoundException("No string resource " + name);
        }

        // With a null receiver nothing is registered: the last sticky intent for the filter's
        // action is returned, or null.
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            // A non-null receiver is ignored too. Unlike on Android, it is never registered, so no
            // later broadcast reaches it.
            lock (sticky)
            {
                return sticky.GetValueOrDefault(filter.action);
            }
        }

        public void SendStickyBroadcast(Intent intent)
        {
            lock (sticky)
            {
                // Only a copy is stored and no receiver is told, unlike Android, which delivers a
                // sticky broadcast to matching receivers.
                sticky[intent.Action] = new Intent(intent);
            }
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            return name == ActivityService ? activityManager : name == WifiService ? wifiManager : null;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly string action;

        public IntentFilter(string action)
        {
            this.action = action;
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraText = "android.intent.extra.TEXT";

        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public Intent(Intent o) : this(o.Action, o.Data)
        {
            Type = o.Type;
            extras = new Dictionary<string, object>(o.extras);
        }

        public string Action { get; private set; }
        public Net.Uri Data { get; }
        public string Type { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras.GetValueOrDefault(name) as string;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras.GetValueOrDefault(name) is int value ? value : defaultValue;
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public static Resources System { get; } = new Resources();
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
    }
}
