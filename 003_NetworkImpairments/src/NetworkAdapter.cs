using System;
using System.Management;

namespace ROOT.CIMV2.Win32
{
    /// <summary>
    /// Typed view of one WMI Win32_NetworkAdapter object: its adapter type, and switching it off
    /// and on.
    /// </summary>
    public class NetworkAdapter
    {
        private readonly ManagementObject PrivateLateBoundObject;

        public NetworkAdapter(ManagementObject theObject)
        {
            PrivateLateBoundObject = theObject;
        }

        public string AdapterType
        {
            get { return (string)PrivateLateBoundObject["AdapterType"]; }
        }

        /// <summary>Returns WMI's ReturnValue: 0 on success.</summary>
        public uint Disable()
        {
            return Convert.ToUInt32(PrivateLateBoundObject.InvokeMethod("Disable", null));
        }

        public uint Enable()
        {
            return Convert.ToUInt32(PrivateLateBoundObject.InvokeMethod("Enable", null));
        }
    }
}
