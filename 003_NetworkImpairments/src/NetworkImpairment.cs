using System;
using System.Diagnostics;
using System.Management;
using System.Threading;

namespace NetworkImpairments
{
    /// <summary>
    /// Toggles wired adapters off and back on through WMI to simulate a brief network outage.
    /// </summary>
    public class NetworkImpairment
    {
        public void DisableEnableNetworkAdapter(int disconnectTime)
        {
            // NetConnectionStatus=2 limits the search to adapters that are currently connected, so
            // disconnected adapters are never touched.
            SelectQuery q = new SelectQuery("Win32_NetworkAdapter", "NetConnectionStatus=2");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(q);

            foreach (ManagementObject mo in searcher.Get())
            {
                ROOT.CIMV2.Win32.NetworkAdapter adapter = new ROOT.CIMV2.Win32.NetworkAdapter(mo);
                // Only Ethernet 802.3 adapters are cycled; wireless and other adapter types are
                // left up.
                if (adapter.AdapterType.Contains("Ethernet 802.3"))
                {
                    try
                    {
                        adapter.Disable();
                        Thread.Sleep(disconnectTime);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // Enable runs in finally so the adapter comes back even if Disable or the
                        // sleep throws.
                        adapter.Enable();
                    }
                }
            }
        }
    }
}
