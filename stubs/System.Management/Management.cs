// Stand-in for WMI's System.Management (Mono's throws NotImplementedException on every query):
// only what NetworkImpairment calls. It answers Win32_NetworkAdapter from this machine's links
// (/sys/class/net) and switches them with `ip link`. Run it only inside a network namespace of
// its own, never on the machine's own adapters.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class SelectQuery
    {
        public readonly string ClassName;
        public readonly string Condition;

        /// <summary>A query for className's objects meeting condition, "Property=Value" pairs joined by AND.</summary>
        public SelectQuery(string className, string condition)
        {
            ClassName = className;
            Condition = condition;
        }
    }

    public class ManagementObjectSearcher : Component
    {
        private readonly SelectQuery query;

        public ManagementObjectSearcher(SelectQuery query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            if (query.ClassName != "Win32_NetworkAdapter")
            {
                throw new NotSupportedException("Only Win32_NetworkAdapter is answered: " + query.ClassName);
            }
            string[][] conditions = (query.Condition ?? "").Split(new[] { " AND ", " and " }, StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Split('=').Select(s => s.Trim().Trim('\'', '"')).ToArray()).ToArray();
            ManagementObjectCollection found = new ManagementObjectCollection();
            found.AddRange(Directory.GetDirectories("/sys/class/net").OrderBy(d => d).Select(d => new ManagementObject(Path.GetFileName(d)))
                .Where(mo => conditions.All(c => Convert.ToString(mo[c[0]]) == c[1])));
            return found;
        }
    }

    /// <summary>What a search found; disposing it lets go of the objects.</summary>
    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
            Clear();
        }
    }

    /// <summary>One Win32_NetworkAdapter: a link of this machine.</summary>
    public class ManagementObject : Component
    {
        private readonly string link;

        public ManagementObject(string link)
        {
            this.link = link;
        }

        private string Read(string file)
        {
            string path = Path.Combine("/sys/class/net", link, file);
            return File.Exists(path) ? File.ReadAllText(path).Trim() : "";
        }

        /// <summary>Name and NetConnectionID (the link's name), AdapterType and NetConnectionStatus.</summary>
        public object this[string property]
        {
            get
            {
                switch (property)
                {
                    case "Name":
                    case "NetConnectionID":
                        return link;
                    case "AdapterType":
                        return Directory.Exists(Path.Combine("/sys/class/net", link, "wireless")) ? "Wireless" : Read("type") == "1" ? "Ethernet 802.3" : "";
                    case "NetConnectionStatus":
                        // 2 Connected, 7 Media disconnected, 0 Disconnected (switched off).
                        bool switchedOn = (Convert.ToInt32(Read("flags"), 16) & 1) == 1;
                        return (ushort)(!switchedOn ? 0 : Read("operstate") == "up" ? 2 : 7);
                    default:
                        throw new NotSupportedException("Property not answered: " + property);
                }
            }
        }

        /// <summary>Disable and Enable set the link down and up; returns ip's exit code (0 on success).</summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "Disable" && methodName != "Enable")
            {
                throw new NotSupportedException("Method not answered: " + methodName);
            }
            ProcessStartInfo psi = new ProcessStartInfo("ip", "link set dev " + link + (methodName == "Disable" ? " down" : " up")) { UseShellExecute = false };
            using (Process ip = Process.Start(psi))
            {
                ip.WaitForExit();
                return (uint)ip.ExitCode;
            }
        }
    }
}
