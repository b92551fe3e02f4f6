using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using NetworkImpairments;
using WinDivertSharp;
using Xunit;

namespace Tests
{
    public class NetImpairTests
    {
        /// <summary>Sends "out N" packets to port 12345 and "in N" packets from it across the wire; returns what got through.</summary>
        private static List<string> Send(params string[] packets)
        {
            // Packets starting with "out" go from port 50000 to 12345 and the others the reverse
            // way, so an impairment watching port 12345 can tell their direction.
            foreach (string p in packets)
            {
                bool outbound = p.StartsWith("out");
                Wire.Arrive(Wire.TcpPacket((ushort)(outbound ? 50000 : 12345), (ushort)(outbound ? 12345 : 50000), Encoding.ASCII.GetBytes(p)));
            }
            List<string> through = new List<string>();
            // Keeps taking packets until none has passed on for 1000 ms. This lets held or lagged
            // packets that are released later still be collected, and it means each Send lasts at
            // least about a second.
            for (byte[] packet; (packet = Wire.TakePassedOn(1000)) != null;)
            {
                // The payload starts at byte 40, after the 20-byte IP and 20-byte TCP headers that
                // TcpPacket writes.
                through.Add(Encoding.ASCII.GetString(packet, 40, packet.Length - 40));
            }
            return through;
        }

        private static string[] Numbered(string prefix, params int[] numbers)
        {
            return numbers.Select(n => prefix + " " + n).ToArray();
        }

        [Theory]
        [InlineData(NetImpair.TamperOptions.Drop, new[] { 2, 4, 6 }, 0)]
        [InlineData(NetImpair.TamperOptions.Duplicate, new[] { 1, 1, 2, 3, 3, 4, 5, 5, 6 }, 0)]
        [InlineData(NetImpair.TamperOptions.OutOfOrder, new[] { 2, 1, 4, 3, 6, 5 }, 0)]
        [InlineData(NetImpair.TamperOptions.Lag, new[] { 1, 2, 3, 4, 5, 6 }, 600)]
        public void EachOptionImpairsEveryOtherPacketAtTargetPercentage2(NetImpair.TamperOptions option, int[] expected, int minimumMs)
        {
            // With TargetPercentage 2 the data expects packets 1, 3 and 5 to be hit. Drop loses
            // them, Duplicate doubles them, and OutOfOrder lets each one through after the next
            // packet. Lag delays them by 200 ms each, so the run takes at least 3 × 200 = 600 ms.
            NetImpair impair = new NetImpair(NetImpair.Direction.outbound, option) { TargetPercentage = 2, LagTime = 200, OnceOnly = false };
            Assert.True(impair.Start());
            Stopwatch clock = Stopwatch.StartNew();
            List<string> through = Send(Numbered("out", 1, 2, 3, 4, 5, 6));
            Assert.True(clock.ElapsedMilliseconds >= minimumMs);
            impair.Stop();
            Assert.Equal(Numbered("out", expected), through);
        }

        [Theory]
        [InlineData(NetImpair.Direction.outbound, new[] { 2, 4 }, new[] { 1, 2, 3, 4 })]
        [InlineData(NetImpair.Direction.inbound, new[] { 1, 2, 3, 4 }, new[] { 2, 4 })]
        [InlineData(NetImpair.Direction.both, new[] { 2, 4 }, new[] { 2, 4 })]
        public void TheDirectionPicksThePacketsThatAreDiverted(NetImpair.Direction direction, int[] outThrough, int[] inThrough)
        {
            // For each direction, the data expects packets 1 and 3 to be dropped, while packets
            // going the other way pass untouched.
            NetImpair impair = new NetImpair(direction, NetImpair.TamperOptions.Drop) { TargetPercentage = 2, OnceOnly = false };
            Assert.True(impair.Start());
            List<string> through = Send(Numbered("out", 1, 2, 3, 4).Concat(Numbered("in", 1, 2, 3, 4)).ToArray());
            impair.Stop();
            Assert.Equal(Numbered("out", outThrough), through.Where(p => p.StartsWith("out")));
            Assert.Equal(Numbered("in", inThrough), through.Where(p => p.StartsWith("in")));
        }

        [Theory]
        [InlineData(NetImpair.TamperOptions.Drop, NetImpair.TamperOptions.Duplicate, new[] { 2 }, new[] { 1, 1, 2 })]
        [InlineData(NetImpair.TamperOptions.OutOfOrder, NetImpair.TamperOptions.OutOfOrder, new[] { 2, 1 }, new[] { 2, 1 })]
        public void TwoInstancesEachImpairTheirOwnPacketsWithTheirOwnOption(NetImpair.TamperOptions outOption, NetImpair.TamperOptions inOption, int[] outThrough, int[] inThrough)
        {
            NetImpair outbound = new NetImpair(NetImpair.Direction.outbound, outOption) { TargetPercentage = 2, OnceOnly = false };
            // No settings are given here, so this instance runs on NetImpair's defaults.
            NetImpair inbound = new NetImpair(NetImpair.Direction.inbound, inOption);
            Assert.True(outbound.Start());
            Assert.True(inbound.Start());
            // Both instances hold their first packet before the second ones come.
            List<string> through = Send("out 1", "in 1").Concat(Send("out 2", "in 2")).ToList();
            outbound.Stop();
            inbound.Stop();
            Assert.Equal(Numbered("out", outThrough), through.Where(p => p.StartsWith("out")));
            Assert.Equal(Numbered("in", inThrough), through.Where(p => p.StartsWith("in")));
        }

        [Fact]
        public void OnceOnlyHitsJustTheNextPacketAndAfterStopNothingIsDiverted()
        {
            // So high a target percentage that only OnceOnly hits.
            NetImpair impair = new NetImpair(NetImpair.Direction.outbound, NetImpair.TamperOptions.Drop) { TargetPercentage = int.MaxValue, OnceOnly = true };
            Assert.True(impair.Start());
            Assert.Equal(Numbered("out", 2, 3, 4), Send(Numbered("out", 1, 2, 3, 4)));
            // Set again just before Stop. After Stop, packets 5 and 6 must pass untouched even
            // with OnceOnly on.
            impair.OnceOnly = true;
            Assert.True(impair.Stop());
            Assert.Equal(Numbered("out", 5, 6), Send(Numbered("out", 5, 6)));
            impair.OnceOnly = false;
        }

        [Fact]
        public void TheLogFileBesideTheAssemblyTellsWhatHappened()
        {
            string logFile = Path.Combine(Path.GetDirectoryName(typeof(NetImpair).Assembly.Location), "NetImpair_Log.txt");
            NetImpair impair = new NetImpair(NetImpair.Direction.None, NetImpair.TamperOptions.Drop);
            Assert.False(impair.Start());
            Assert.Contains("FATAL ERROR: WinDivertHelperCheckFilter failed at position 0", File.ReadAllText(logFile));

            impair = new NetImpair(NetImpair.Direction.inbound, NetImpair.TamperOptions.Drop) { TargetPercentage = 2, OnceOnly = false };
            Assert.True(impair.Start());
            Send("in 1");
            impair.Stop();
            string log = File.ReadAllText(logFile);
            // The inbound filter has to match packets whose source port is 12345, which is how
            // Send marks "in" packets.
            Assert.Contains("Built Filter: tcp.SrcPort == 12345", log);
            Assert.Contains("Dropping this packet: 101", log);
            Assert.DoesNotContain("FATAL ERROR", log);
        }
    }

    public class NetworkImpairmentTests
    {
        private static void Ip(string arguments)
        {
            Paths.Run("ip", arguments, "/");
        }

        private static string State(string link)
        {
            return File.ReadAllText("/sys/class/net/" + link + "/operstate").Trim();
        }

        [Fact]
        public void ConnectedWiredAdaptersGoDownForTheGivenTimeThenUp()
        {
            // Only inside the test run's own network namespace, never on the machine's own adapters.
            Assert.Equal(new[] { "lo" }, Directory.GetDirectories("/sys/class/net").Select(Path.GetFileName));
            // Deleting vt0 in the finally block removes its peer vt1 as well.
            Ip("link add vt0 type veth peer name vt1");
            try
            {
                Ip("link set vt0 up");
                Ip("link set vt1 up");
                // Waits up to 5 s, because a veth end reports up only once both ends are up.
                for (int i = 0; i < 50 && State("vt0") != "up"; i++) Thread.Sleep(100);
                // Taken so the test can check afterwards that lo's flags are unchanged.
                string loFlags = File.ReadAllText("/sys/class/net/lo/flags");

                List<string> seen = new List<string>();
                Thread cycle = new Thread(() => new NetworkImpairment().DisableEnableNetworkAdapter(1000));
                Stopwatch clock = Stopwatch.StartNew();
                cycle.Start();
                // Samples vt0's state every 50 ms while the cycle runs, so a "down" lasting at
                // least that long shows up in seen.
                while (cycle.IsAlive)
                {
                    seen.Add(State("vt0"));
                    Thread.Sleep(50);
                }
                // With an argument of 1000, the whole cycle must take at least 2000 ms.
                Assert.True(clock.ElapsedMilliseconds >= 2000);
                Assert.Contains("down", seen);
                // Waits up to 5 s more for both ends to report up again.
                for (int i = 0; i < 50 && (State("vt0") != "up" || State("vt1") != "up"); i++) Thread.Sleep(100);
                Assert.Equal("up", State("vt0"));
                Assert.Equal("up", State("vt1"));
                Assert.Equal(loFlags, File.ReadAllText("/sys/class/net/lo/flags"));
            }
            finally
            {
                Ip("link del vt0");
            }
        }
    }
}
