/*
 * Wraps the system WifiManager to expose the current connection's details, DHCP-supplied
 * addresses, adapter capability flags and on/off control. The constructor fetches the manager and
 * a first DhcpInfo snapshot. The connection info is only assigned in Refresh, so Refresh must run
 * before any getter that reads wifiInfo. Refresh re-fetches the manager and both snapshots, and
 * MainActivity calls it at the start of each update pass. Integer addresses are turned into dotted
 * text by intToIp.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Util;
using Android.Net.Wifi;

namespace Utility
{
    class WifiStatus
    { 
        WifiManager manager;
        DhcpInfo    dhcp;
        /// <summary>
        /// Null until Refresh runs; every connection getter reads it.
        /// </summary>
        WifiInfo    wifiInfo;
        Context     context;

        public WifiStatus(Context context)
        {
            this.context = context;
            manager = context.GetSystemService(Context.WifiService) as WifiManager;
            // First DHCP snapshot. The DNS, gateway, server and mask getters read it until Refresh
            // replaces it.
            dhcp    = manager.DhcpInfo;
        }

        /**
        * This method refreshes the Wifi manager, its Dhcp info and the connection
        * info, so every call gives us an up to date status of the network.
        */
        public void Refresh()
        {
            manager = context.GetSystemService(Context.WifiService) as WifiManager;
            dhcp = manager.DhcpInfo;
            wifiInfo = manager.ConnectionInfo;
        }


        /*
        * This method retrieves the raw SSID instance of the conneted network.
        * It returns the ssid instance
        */
        public string GetSSIDRaw()
        {
            return wifiInfo.SSID;
        }

        public string GetSSIDProcessed()
        {
            // Checks the adapter's enabled state. When Wi-Fi is enabled, the SSID from the last
            // Refresh is returned as reported.
            if(!IsWifiConnected())
            {
                return "Not Connected";
            }
            
            return wifiInfo.SSID;
        }

        public string GetBSSID()
        {
            return wifiInfo.BSSID;
        }
        
        public  int  GetFrequencyMhz()
        { 
            return wifiInfo.Frequency;
        }
        
        public  int  GetNetworkId()
        {
            return wifiInfo.NetworkId;
        }
        
        public  string GetMacAddress()
        {
            return wifiInfo.MacAddress;
        }

        public  int GetSignalStrengthDbm()
        {
            // RSSI in dBm: a negative number where values closer to zero mean a stronger signal.
            return wifiInfo.Rssi;
        }
        
        public  int GetLinkSpeedMBPS() 
        {
            // Link speed in Mbps, as stored by the last Refresh.
            return wifiInfo.LinkSpeed;
        }

        /* Address getters*/
        public int GetIpAddress()
        {
            return wifiInfo.IpAddress;
        }
        
        public  string GetIpAddressString()
        {
            return intToIp( wifiInfo.IpAddress);
        }
        
        public  int GetDns1()
        {
            // Each DHCP getter returns the raw int; the matching AsString method passes the same
            // value through intToIp.
            return dhcp.Dns1;
        }
        
        public  string GetDns1AsString()
        {
            return intToIp(dhcp.Dns1);
        }
        
        public  int GetDns2()
        {
            return dhcp.Dns2;
        }
        
        public  string GetDns2AsString() 
        { 
            return intToIp( dhcp.Dns2);
        }

        public  int GetGateway() 
        { 
            return dhcp.Gateway;
        }
        
        public  string GetGatewayAsString() 
        { 
            return intToIp( dhcp.Gateway);
        }
        
        public  int GetServerAdd()
        { 
            return dhcp.ServerAddress;
        }
        
        public  string GetServerAddAsString()
        { 
            return intToIp( dhcp.ServerAddress);
        }
        
        public  int GetSubnetMask()
        {
            return dhcp.Netmask;
        }
        
        public  string GetSubnetMaskAsString()
        {
            return intToIp( dhcp.Netmask);
        }

        public bool IsWifiConnected()
        {
            // Reads only the manager, never wifiInfo, so it can be called before Refresh.
            return manager.IsWifiEnabled;
        }

        public bool IsScanningAlwaysEnable()
        {
            return manager.IsScanAlwaysAvailable;
        }

        public bool IsP2pSupported()
        {
            return manager.IsP2pSupported;
        }

        public bool IsEnhancedPowerReportingSupported()
        {
            return manager.IsEnhancedPowerReportingSupported;
        }

        public bool IsWifi5GhzBandSupported()
        {
            return manager.Is5GHzBandSupported();
        }

        public bool IsWifiDeviceToApRttSupported()
        {
            return manager.IsDeviceToApRttSupported;
        }

        public bool IsTdlsSupported()
        {
            return manager.IsTdlsSupported;
        }

        public void DisconnectConnectedWifi() {
            // These act on the adapter straight away through the current manager reference.
            manager.Disconnect();
        }

        public void EnableWifi() {
            manager.SetWifiEnabled(true);
        }

        public void DisableWifi() {
            manager.SetWifiEnabled( false);
        }

        /*
        * This method converts an IPv4 address stored as an int, with the first
        * octet in the lowest byte, into its dotted string form.
        */
        public string intToIp(int i)
        {
            return ((i >> 0) & 0xFF) + "." +
                   ((i >> 8) & 0xFF) + "." +
                   ((i >> 16) & 0xFF) + "." +
                   ((i >> 24) & 0xFF);                                     
        }

    }
}
