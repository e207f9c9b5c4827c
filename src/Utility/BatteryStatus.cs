using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Utility
{
    /// <summary>
    /// Reads battery values from the last sticky ACTION_BATTERY_CHANGED intent. Values are a
    /// snapshot and change only when RegisterBatteryReciver runs again.
    /// </summary>
    class BatteryStatus
    {
        IntentFilter filter;
        /// <summary>
        /// Every getter reads this intent, so it must be set before any getter runs.
        /// </summary>
        Intent      batteryStatus;

        public BatteryStatus()
        {
            /**
            *     Instantiate android.intent.action.BATTERY_CHANGED to the IntentFilter
            *     filter variable.
            */
            filter = new IntentFilter(Intent.ActionBatteryChanged);

            /**
            *   HACKING TIP:
            *   If we are passing null as the ReceiverBrroadcast parameter to the method
            *   RegisterReceiver(), nothing is registered and the method simply returns
            *   the last sticky Intent matching the filter.
            */
            batteryStatus = Application.Context.RegisterReceiver(null, filter);
        }

        /// <summary>
        /// Re-reads the sticky intent so the getters see current values. The update loop calls this
        /// on every pass before it reads anything.
        /// </summary>
        public void RegisterBatteryReciver()
        {
            /**
            *     Instantiate android.intent.action.BATTERY_CHANGED to the IntentFilter
            *     filter variable.
            */
            filter = new IntentFilter(Intent.ActionBatteryChanged);

            /**
            *   HACKING TIP:
            *   If we are passing null as the ReceiverBrroadcast parameter to the method
            *   RegisterReceiver(), nothing is registered and the method simply returns
            *   the last sticky Intent matching the filter.
            */
           batteryStatus = Application.Context.RegisterReceiver(null, filter);
        }

        /*
        * This method retrieves a string value for the device's
        * battery technology instance such as Li-ion or Li-poly.
        */
        public string GetTechnology()
        {
            return batteryStatus.GetStringExtra(BatteryManager.ExtraTechnology);
        }
        
        public string GetBatteryTempratureInDegree()
        {
            // -1 is used when the extra is absent. The "0" format rounds to a whole degree, so 254
            // gives "25".
            int temperatureInTenths = batteryStatus.GetIntExtra(BatteryManager.ExtraTemperature, -1);
            /**
            * Approximately the temperature of the battery in tenths of a defree 
            *  celsius BatteryManager.EXTRA_TEMPERATURE, e.g a battery temperature 
            *     of 25.4°C, will report 254, this value must be divided by 10.
            */
            return (temperatureInTenths / 10.0f).ToString("0");
        }

        public string GetBatteryTempratureInFH()
        {
            // Converts tenths of a degree Celsius to Fahrenheit: 254 gives 25.4 * 1.8 + 32 =
            // 77.72, shown as "78".
            int temperatureInTenths = batteryStatus.GetIntExtra(BatteryManager.ExtraTemperature, -1);
            /**
            *   This is approximately the temperature of the battery in tenths of a 
            *   degree celsiums BatteryManager.EXTRA_TEMPERATURE, e.g. a battery temperature
            *   of 25.4c, will report 254, however, 254 will be in centigrade and we will have
            *   get a fahrenheit temperature equivalent value conversion.
            */
            return ((temperatureInTenths / 10.0f) * 1.8 + 32).ToString("0");
        }
        
        public string GetBatteryVoltageInVolts()
        {
            // Millivolts to volts with one decimal: 4400 gives "4.4".
            int milliVolts = batteryStatus.GetIntExtra(BatteryManager.ExtraVoltage, -1);
            /**
            *   The current battery voltage level BatteryManager.EXTRA_VOLTAGE is reported
            *   in mili-volts, e.g. a voltage of 4.4v will report 4400, so the value
            *   must be converted by dividing the intenger value by 1000.0f and is
            *   shown with one decimal place.
            */
            return (milliVolts / 1000.0f).ToString("0.0");
        }
        
        public string GetBatteryVoltageInMiliVolts()
        {
            int milliVolts = batteryStatus.GetIntExtra(BatteryManager.ExtraVoltage, -1);
            // No scaling happens here, so 4400 is shown as "4400.0".
            return milliVolts.ToString("0.0");
        }
        
        public string GetPluggedStatus()
        {
            // Are we charging / charged?
            int status = batteryStatus.GetIntExtra(BatteryManager.ExtraPlugged, -1);
            // Only AC, USB and wireless are mapped. 0 (running on battery), the -1 default and any
            // other code all give "UnPlugged".
            switch (status)
            {
                case ((int)BatteryPlugged.Ac):
                    return "AC";
                case ((int)BatteryPlugged.Usb):
                    return "USB";
                case ((int)BatteryPlugged.Wireless):
                    return "Wireless";
            }

            return "UnPlugged";
        }

        public string GetBatteryHealth()
        {
            //How is the battery ?
            int health = batteryStatus.GetIntExtra(BatteryManager.ExtraHealth, 0);

            // The default 0 matches no case, and neither do the unlisted health codes, so both
            // give "Unknown".
            switch (health) {
                case ((int)BatteryHealth.Cold):
                    return "Cold";
                case ((int) BatteryHealth.Dead):
                    return "Dead";
                case ((int) BatteryHealth.Good):
                    return "Good";
                case ((int)BatteryHealth.OverHeat):
                    return "OverHeat";
                case ((int)BatteryHealth.OverVoltage):
                    return "OverVoltage";
            }

            return "Unknown";
        }

        public string GetChargeLevel()
        {
            // Gives "-1%" when the extra is absent. The level is shown as a percentage without
            // reading the scale extra.
            return batteryStatus.GetIntExtra(BatteryManager.ExtraLevel, -1)+"%";
        }

        public string GetCurrentValue()
        {
            return batteryStatus.GetIntExtra("current_avg", -1).ToString();
        }

        public string GetRemainingChargeLevel()
        {
            int status = batteryStatus.GetIntExtra(BatteryManager.ExtraStatus, 0);
            switch (status)
            {
                case ((int)Android.OS.BatteryStatus.Charging):
                    // Only while charging is a percentage shown: 100 minus the level, so a level
                    // of 73 gives "27%".
                    return Java.Lang.Math.Abs(batteryStatus.GetIntExtra(BatteryManager.ExtraLevel, -1)-100).ToString()+"%";
                case ((int)Android.OS.BatteryStatus.Discharging):
                    return "Not Charching";
                case ((int)Android.OS.BatteryStatus.Full):
                    return "Full";
                case ((int)Android.OS.BatteryStatus.NotCharging):
                    return "Not Charging";
                default:
                    return "Not Charging";
            }
        }

        public string GetCharegerConnectionStatus()
        {
            int chargePlug = batteryStatus.GetIntExtra(BatteryManager.ExtraPlugged, -1);
            // Reads the same plug extra as GetPluggedStatus and differs only in its labels.
            switch (chargePlug)
            {
                case ((int)BatteryPlugged.Ac):
                    return "Plugged (AC)";
                case ((int)BatteryPlugged.Usb):
                    return "Plugged (USB)";
                case ((int)BatteryPlugged.Wireless):
                    return "Wireless";
                default:
                    return "UnPlugged";
            }
        }

        public string GetBatteryStatus()
        {
            int batteryStatusValue = batteryStatus.GetIntExtra(BatteryManager.ExtraStatus, 0);
            // The default 0 matches no status case, so a missing extra gives "UnKnown".
            switch (batteryStatusValue)
            {
                case ((int)Android.OS.BatteryStatus.Charging):
                    return "Charging";
                case ((int)Android.OS.BatteryStatus.Discharging):
                    return "DisCharching";
                case ((int)Android.OS.BatteryStatus.Full):
                    return "Full";
                case ((int)Android.OS.BatteryStatus.NotCharging):
                    return "Not Charging";
                default:
                    return "UnKnown";
            }
        }

    }
}
