using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using NetworkImpairments;
using WinDivertSharp;

namespace NetworkImpairmentsExample
{
    /// <summary>
    /// impair OPTION [DIRECTION]: starts NetImpair with that option (Lag, Drop, Duplicate,
    /// OutOfOrder or Tamper) and direction (inbound, outbound or both; default both), hitting
    /// every other packet (TargetPercentage 2), sends numbered TCP packets to and from the SIP
    /// port 12345 across the WinDivert stand-in's wire, prints which got through, in order, then
    /// stops it. adapters MS: turns the connected wired adapters off for MS milliseconds, then on.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "adapters")
            {
                new NetworkImpairment().DisableEnableNetworkAdapter(int.Parse(args[1]));
                return 0;
            }
            if ((args.Length != 2 && args.Length != 3) || args[0] != "impair")
            {
                Console.Error.WriteLine("usage: NetworkImpairmentsExample.exe impair Lag|Drop|Duplicate|OutOfOrder|Tamper [inbound|outbound|both]\n" +
                                        "       NetworkImpairmentsExample.exe adapters MILLISECONDS");
                return 1;
            }
            NetImpair.TamperOptions option = (NetImpair.TamperOptions)Enum.Parse(typeof(NetImpair.TamperOptions), args[1]);
            NetImpair.Direction direction = args.Length == 3 ? (NetImpair.Direction)Enum.Parse(typeof(NetImpair.Direction), args[2]) : NetImpair.Direction.both;
            NetImpair impair = new NetImpair(direction, option) { TargetPercentage = 2 };
            if (!impair.Start())
            {
                Console.Error.WriteLine("NetImpair did not start: see NetImpair_Log.txt");
                return 1;
            }
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 1; i <= 6; i++) Wire.Arrive(Wire.TcpPacket(50000, 12345, Encoding.ASCII.GetBytes("out " + i)));
            for (int i = 1; i <= 6; i++) Wire.Arrive(Wire.TcpPacket(12345, 50000, Encoding.ASCII.GetBytes("in " + i)));
            Dictionary<string, List<string>> through = new Dictionary<string, List<string>> { { "out", new List<string>() }, { "in", new List<string>() } };
            for (byte[] packet; (packet = Wire.TakePassedOn(1500)) != null;)
            {
                string[] payload = Encoding.ASCII.GetString(packet, 40, packet.Length - 40).Split(' ');
                through[payload[0]].Add(string.Format("{0} ({1} ms)", payload[1], clock.ElapsedMilliseconds));
            }
            impair.Stop();
            Console.WriteLine("{0}, {1}, every other packet:", option, direction);
            Console.WriteLine("  to port 12345 (outbound), sent 1-6:   " + string.Join(", ", through["out"]));
            Console.WriteLine("  from port 12345 (inbound), sent 1-6:  " + string.Join(", ", through["in"]));
            return 0;
        }
    }
}
