// Stand-in for the device and its user: reads one command a line from standard input and plays it
// on the app through stubs/Android's host side. This is the app's start.
using System;
using System.Reflection;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Launcher
{
    class Program
    {
        static void Main()
        {
            Assembly app = Assembly.Load("Amp_Meter");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Trim().Split(' ', 2);
                try
                {
                    if (words[0].Contains('='))
                    {
                        string[] pair = words[0].Split('=', 2);
                        Host.Set(pair[0], pair[1]);
                    }
                    else if (words[0] == "launch")
                    {
                        Host.Launch(app);
                    }
                    else if (words[0] == "screen")
                    {
                        Console.Write(Host.OnMain(() => Screen(Host.Current)));
                    }
                    else if (words[0] == "tap")
                    {
                        Host.Tap(words[1]);
                    }
                    else if (words[0] == "pause")
                    {
                        Host.Pause();
                    }
                    else if (words[0] == "resume")
                    {
                        Host.Resume();
                    }
                    else if (words[0] == "wait")
                    {
                        Thread.Sleep(int.Parse(words[1]));
                    }
                    else if (words[0] != "")
                    {
                        Console.WriteLine("unknown command: " + line);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(line + ": " + e.Message);
                }
            }
        }

        static string Screen(Activity activity)
        {
            string screen = "title: " + activity.GetType().GetCustomAttribute<ActivityAttribute>().Label + "\n";
            screen += "action bar: " + (activity.ActionBar.background as ColorDrawable)?.Color + "\n";
            foreach (View view in activity.views)
            {
                string text = view is TextView textView ? textView.Text : view is AdView adView ? (adView.request != null ? "banner loaded" : "no banner") : "";
                screen += Host.ResourceName("Id", view.Id) + ": " + text + "\n";
            }
            screen += "popup: " + (activity.shownPopup != null ? "showing on " + Host.ResourceName("Id", activity.shownPopup.anchor.Id) : "hidden") + "\n";
            screen += "interstitials shown: " + InterstitialAd.shown.Count + (InterstitialAd.shown.Count > 0 ? " (" + string.Join(", ", InterstitialAd.shown) + ")" : "") + "\n";
            foreach (Intent intent in activity.started)
            {
                string text = intent.GetStringExtra(Intent.ExtraText);
                screen += "started: " + intent.Action + " " + (intent.Data?.ToString() ?? intent.Type) + (text != null ? " text \"" + text.Replace("\n", "\\n") + "\"" : "") + "\n";
            }
            return screen + "finishing: " + (activity.IsFinishing ? "yes" : "no") + "\n";
        }
    }
}
