/*
 * Reads device facts from Build and Build.VERSION, screen figures from the system DisplayMetrics,
 * and free space on the data partition, returning most of them as display strings. The metrics
 * field is taken once when the object is created, and every screen method reads that same
 * instance. Capitalize and BytesToHuman are the shared formatters: model and manufacturer pass
 * through Capitalize, and the storage figure passes through BytesToHuman.
 */
using System;
using Android.App;
using Android.OS;
using Android.Util;
using Android.Content.Res;

namespace Utility
{
    class DeviceInfo
    {
        /*
         * Declare the Environment
         */
        Android.OS.Environment environment;
        /// <summary>
        /// System-wide metrics that are not tied to any activity's context.
        /// </summary>
        DisplayMetrics metrics = Resources.System.DisplayMetrics;
        
        public string GetDeviceModel()
        {
            return Capitalize(Build.Model);
        }
        
        public string GetDeviceManufecturer()
        {
            return Capitalize(Build.Manufacturer);
        }
        
        public string GetDeviceBoard()
        {
            return Build.Board;
        }
        
        public string GetDeviceBuildId()
        {
            return Build.Id;
        }
        
        public string GetDevicehardare()
        {
            return Build.Hardware; 
        }
        
        public string GetScreenResolution() 
        {
            
            int width   = metrics.WidthPixels;
            int height  = metrics.HeightPixels;
            
            return width +" x "+ height + " Pixels";
        }
        
        public int GetScreenDpi()
        {
            // Density is the scale relative to a 160 dpi baseline, so 2.0 gives 320 and 0.75 gives
            // 120; the cast drops any fraction.
            return (int)(metrics.Density * 160);
        }

        public string GetScreenDpiString()
        {
            // Unlike GetScreenDpi, this formats the DensityDpi value directly instead of deriving
            // it from Density.
            return metrics.DensityDpi.ToString();
        }


        /**
        * Estimates the screen diagonal in inches from the width and height in pixels
        * divided by the screen density, rounded to one decimal place plus 0.4.
        */

        public float GetScreenSizeInches()
        {
            
            int width   = metrics.WidthPixels;
            int height  = metrics.HeightPixels;
            
            int dpi     = (int)metrics.DensityDpi; // THIS CAN BE 160

            // Example: 1080 × 1920 pixels at 480 dpi gives 2.25 and 4.0 inches, and a diagonal of
            // about 4.59. That rounds to 4.6, so 5.0 is returned.
            double x    = (double)width / dpi;
            double y    = (double)height / dpi;
            
            double x2   = Math.Pow(x, 2);
            
            double y2   = Math.Pow(y, 2);
            double sum  = x2 + y2;
            
            double diag = Math.Sqrt(sum);
            
            // Math.Round uses banker's rounding at exact halves, so 45.5 becomes 46 but 44.5
            // becomes 44.
            return (float)(Math.Round(diag * 10) / 10) + 0.4f;
        }
        
        public string GetApiLevel()
        {
            // The API level as a string, for example "29".
            return Build.VERSION.Sdk;
        }
        public string GetOsName()
        {
            return Build.VERSION.SdkInt.ToString();
        }
        
        public string GetOsRelease()
        {
            return Build.VERSION.Release;
        }

        public string GetAvailableStorage()
        {
            // Measures the partition holding the app data directory.
            string stringPath   = Android.OS.Environment.DataDirectory.Path;
            StatFs statFs       = new StatFs(stringPath);

            // Both values are widened to long before multiplying, so the product cannot overflow
            // an int. For example, 1,000,000 blocks of 4096 bytes give 4,096,000,000 bytes, shown
            // as "3.81 GB".
            long blockSize = statFs.BlockSize;
            long availableBlock = statFs.AvailableBlocks;

            return BytesToHuman(availableBlock * blockSize);

        }

        /**
        * This method accepts, byte instance value of the inner storage and carries out
        * conversation to return legible format of the byte count of the device's internal
        * storage, by extension converting it to a human readable format.
        */
        public String BytesToHuman(long size)
        {

            // Each unit is 1024 times the one below it.
            long KB = 1024;
            long MB = KB * 1024;
            long GB = MB * 1024;
            long TB = GB * 1024;
            long PB = TB * 1024;
            long EB = PB * 1024;

            // Ranges are tested in ascending order and each one returns, so a size lands in the
            // largest unit it reaches. For example, 1536 takes the KB branch and gives "1.5 KB".
            if (size < KB)
            {
                // "#.##" keeps at most two decimals and drops trailing zeros, so 512 gives "512
                // byte".
                return ((float)size).ToString("#.##")+ " byte";
            }

            if (size >= KB && size < MB)
            {
                return ((float)size / KB).ToString("#.##")+ " KB";
            }

            if (size >= MB && size < GB)
            {
                return ((float)size / MB).ToString("#.##")+ " MB";
            }
 
            if (size >= GB && size < TB)
            {
               return ((float)size / GB).ToString("#.##") + " GB";
            }

            if (size >= TB && size < PB)
            {
                return ((float)size / TB).ToString("#.##") + " TB";
            }

            if (size >= PB && size < EB)
            {
               return ((float)size / PB).ToString("#.##") + " PB";
            }

            if (size >= EB)
            {
                return ((float)size / EB).ToString("#.##") + " EB";
            }

            return "???";


        }

        /*
        * Return the input string with the first character converted to upper case.
        */
        private string Capitalize(string s)
        {
        // Null and empty input both give an empty string. An input whose first character is
        // already upper case is returned unchanged; otherwise only that first character is
        // upper-cased, so "model x" becomes "Model x".
        return (s == null || s.Length == 0) ? "" : Java.Lang.Character.IsUpperCase(s[0]) ? s
                :  Java.Lang.Character.ToUpperCase(s[0]) + s.Substring(1);
        }
    }
    
}
