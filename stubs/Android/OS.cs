// Stand-in for Android's API (Mono.Android): the device's build, battery, storage, display and
// Wi-Fi readings, and the few Java types the app calls. The values are the stand-in device's,
// set by the host side (Host.Set).
using Android.Util;

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class BatteryManager
    {
        public const string ExtraLevel = "level";
        public const string ExtraStatus = "status";
        public const string ExtraPlugged = "plugged";
        public const string ExtraHealth = "health";
        public const string ExtraTemperature = "temperature";
        public const string ExtraVoltage = "voltage";
        public const string ExtraTechnology = "technology";
    }

    public enum BatteryStatus
    {
        Unknown = 1, Charging = 2, Discharging = 3, NotCharging = 4, Full = 5
    }

    public enum BatteryHealth
    {
        Unknown = 1, Good = 2, OverHeat = 3, Dead = 4, OverVoltage = 5, UnspecifiedFailure = 6, Cold = 7
    }

    public enum BatteryPlugged
    {
        Ac = 1, Usb = 2, Wireless = 4
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30,
        S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34, VanillaIceCream = 35
    }

    public static class Build
    {
        public static string Model { get; internal set; }
        public static string Manufacturer { get; internal set; }
        public static string Board { get; internal set; }
        public static string Id { get; internal set; }
        public static string Hardware { get; internal set; }

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; internal set; }
            public static string Sdk => ((int)SdkInt).ToString();
            public static string Release { get; internal set; }
        }
    }

    public class Environment
    {
        public static Java.IO.File DataDirectory { get; } = new Java.IO.File("/data");
    }

    // Reads the device's storage when it is made, as statvfs does.
    public class StatFs
    {
        internal static int deviceBlockSize, deviceAvailableBlocks;

        /// <summary>
        /// The path is ignored: every StatFs gives the one device's storage, where Android reads
        /// the file system that holds the path.
        /// </summary>
        public StatFs(string path)
        {
            BlockSize = deviceBlockSize;
            AvailableBlocks = deviceAvailableBlocks;
        }

        public int BlockSize { get; }
        public int AvailableBlocks { get; }
    }
}

namespace Android.Util
{
    public enum DisplayMetricsDensity
    {
    }

    public class DisplayMetrics
    {
        public float Density { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class DhcpInfo
    {
        public int Dns1 { get; }
        public int Dns2 { get; }
        public int Gateway { get; }
        public int ServerAddress { get; }
        public int Netmask { get; }
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        const string UnknownSsid = "<unknown ssid>";
        internal string ssid = UnknownSsid;

        public bool IsWifiEnabled { get; private set; }
        /// <summary>
        /// The SSID is given bare, while Android's WifiInfo.SSID wraps a name that decodes as UTF-8
        /// in double quotes.
        /// </summary>
        public WifiInfo ConnectionInfo => new WifiInfo(IsWifiEnabled ? ssid : UnknownSsid);
        public DhcpInfo DhcpInfo { get; } = new DhcpInfo();
        public bool IsScanAlwaysAvailable { get; }
        public bool IsP2pSupported { get; }
        public bool IsEnhancedPowerReportingSupported { get; }
        public bool IsDeviceToApRttSupported { get; }
        public bool IsTdlsSupported { get; }

        public bool Is5GHzBandSupported()
        {
            return false;
        }

        public bool Disconnect()
        {
            ssid = UnknownSsid;
            return true;
        }

        public bool SetWifiEnabled(bool enabled)
        {
            // This always succeeds here. From API level 29 (BuildVersionCodes.Q), Android returns
            // false to ordinary apps and leaves Wi-Fi as it was.
            IsWifiEnabled = enabled;
            return true;
        }
    }

    public class WifiInfo
    {
        internal WifiInfo(string ssid)
        {
            SSID = ssid;
        }

        public string SSID { get; }
        public string BSSID { get; }
        public int Frequency { get; }
        public int NetworkId { get; } = -1;
        public string MacAddress { get; } = "02:00:00:00:00:00";
        public int Rssi { get; }
        public int LinkSpeed { get; }
        public int IpAddress { get; }
    }
}

namespace Java.Lang
{
    public class Object
    {
    }

    public static class Math
    {
        public static int Abs(int a)
        {
            // For int.MinValue this throws OverflowException, while Java's Math.abs returns
            // int.MinValue unchanged.
            return System.Math.Abs(a);
        }
    }

    public static class Character
    {
        public static bool IsUpperCase(char ch)
        {
            return char.IsUpper(ch);
        }

        public static char ToUpperCase(char ch)
        {
            return char.ToUpperInvariant(ch);
        }
    }
}

namespace Java.IO
{
    public class File : Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
