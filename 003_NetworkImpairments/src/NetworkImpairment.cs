/*
 * Briefly cuts the network on each connected Ethernet 802.3 adapter found through WMI: it is
 * disabled, kept off for disconnectTime milliseconds, then re-enabled, one adapter after another.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Threading;

namespace NetworkImpairments
{
    public class NetworkImpairment
    {
        public void DisableEnableNetworkAdapter(int disconnectTime)
        {
            // NetConnectionStatus 2 limits the query to connected adapters.
            SelectQuery q = new SelectQuery("Win32_NetworkAdapter", "NetConnectionStatus=2");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(q))
            using (ManagementObjectCollection adapters = searcher.Get())
            foreach (ManagementObject mo in adapters)
            using (mo)
            {
                ROOT.CIMV2.Win32.NetworkAdapter adapter = new ROOT.CIMV2.Win32.NetworkAdapter(mo);
                if (adapter.AdapterType.Contains("Ethernet 802.3"))
                {
                    try
                    {
                        uint result = adapter.Disable();
                        if (result != 0)
                        {
                            // A nonzero result becomes an exception; the finally block still
                            // re-enables the adapter.
                            throw new Exception("Disabling the adapter failed with " + result);
                        }
                        Thread.Sleep(disconnectTime);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.Message);
                        // Rethrowing ends the loop, so adapters after the failing one are left
                        // untouched.
                        throw;
                    }
                    finally
                    {
                        // Runs even after a throw, so the adapter is not left disabled; Enable's
                        // own result is not checked.
                        adapter.Enable();
                    }
                }
            }
        }
    }
}
