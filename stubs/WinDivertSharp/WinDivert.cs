// Stand-in for the WinDivert driver and its wrapper WinDivertSharp: only the members that
// NetImpair calls, over an in-process wire (Wire) instead of the Windows network stack.
using System;
using System.Collections.Generic;
using System.Threading;

namespace WinDivertSharp
{
    public enum WinDivertLayer
    {
        Network = 0
    }

    /// <summary>Where a packet was captured; the wire has one place only.</summary>
    public struct WinDivertAddress
    {
    }

    /// <summary>What parsing a packet found: its TCP ports.</summary>
    public struct WinDivertParseResult
    {
        public ushort SrcPort;
        public ushort DstPort;
    }

    public class WinDivertBuffer
    {
        internal readonly byte[] Bytes;

        public WinDivertBuffer(int size)
        {
            Bytes = new byte[size];
        }

        public byte this[int index]
        {
            get { return Bytes[index]; }
            set { Bytes[index] = value; }
        }
    }

    public static class WinDivert
    {
        public static bool WinDivertHelperCheckFilter(string filter, WinDivertLayer layer, out string errorStr, ref uint errorPos)
        {
            try
            {
                Filter.Parse(filter);
                errorStr = null;
                return true;
            }
            catch (FilterException e)
            {
                errorStr = e.Message;
                errorPos = e.Position;
                return false;
            }
        }

        /// <summary>Opens a handle that captures the wire's packets matching filter; -1 when the filter is bad.</summary>
        public static IntPtr WinDivertOpen(string filter, WinDivertLayer layer, short priority, ulong flags)
        {
            try
            {
                return Wire.Open(Filter.Parse(filter));
            }
            catch (FilterException)
            {
                return new IntPtr(-1);
            }
        }

        /// <summary>Blocks until a captured packet comes (true) or the handle is closed (false, readLen 0).</summary>
        public static bool WinDivertRecv(IntPtr handle, WinDivertBuffer buffer, ref WinDivertAddress address, ref uint readLen)
        {
            byte[] packet = Wire.Receive(handle);
            readLen = packet == null ? 0 : (uint)Math.Min(packet.Length, buffer.Bytes.Length);
            if (packet != null) Array.Copy(packet, buffer.Bytes, readLen);
            return packet != null;
        }

        /// <summary>Injects a packet: it passes on along the wire, after those injected before it.</summary>
        public static bool WinDivertSend(IntPtr handle, WinDivertBuffer buffer, uint length, ref WinDivertAddress address)
        {
            if (!Wire.IsOpen(handle)) return false;
            byte[] packet = new byte[length];
            Array.Copy(buffer.Bytes, packet, length);
            Wire.PassOn(packet);
            return true;
        }

        public static bool WinDivertClose(IntPtr handle)
        {
            return Wire.Close(handle);
        }

        /// <summary>Parses an IPv4/TCP packet; throws on anything else.</summary>
        public static WinDivertParseResult WinDivertHelperParsePacket(WinDivertBuffer buffer, uint length)
        {
            return Parse(buffer.Bytes, length);
        }

        internal static WinDivertParseResult Parse(byte[] packet, uint length)
        {
            int ipHeader = length > 0 ? (packet[0] & 0x0F) * 4 : 0;
            if (length < 20 || packet[0] >> 4 != 4 || packet[9] != 6 || ipHeader < 20 || length < ipHeader + 20)
            {
                throw new ArgumentException("WinDivertHelperParsePacket: not an IPv4/TCP packet");
            }
            return new WinDivertParseResult
            {
                SrcPort = (ushort)(packet[ipHeader] << 8 | packet[ipHeader + 1]),
                DstPort = (ushort)(packet[ipHeader + 2] << 8 | packet[ipHeader + 3])
            };
        }
    }

    /// <summary>
    /// The stand-in's network: whoever plays it makes packets arrive; each IPv4/TCP packet that an
    /// open handle's filter matches is queued for that handle, any other passes straight on. What
    /// passes on can be taken in order.
    /// </summary>
    public static class Wire
    {
        private class Handle
        {
            public Func<WinDivertParseResult, bool> Matches;
            public Queue<byte[]> Captured = new Queue<byte[]>();
            public bool Closed;
        }

        private static readonly object sync = new object();
        private static readonly Dictionary<IntPtr, Handle> handles = new Dictionary<IntPtr, Handle>();
        private static readonly Queue<byte[]> passedOn = new Queue<byte[]>();
        private static int lastHandle;

        /// <summary>An IPv4/TCP packet from srcPort to dstPort on this machine carrying payload.</summary>
        public static byte[] TcpPacket(ushort srcPort, ushort dstPort, byte[] payload)
        {
            byte[] packet = new byte[40 + payload.Length];
            packet[0] = 0x45;
            packet[2] = (byte)(packet.Length >> 8);
            packet[3] = (byte)packet.Length;
            packet[8] = 64;
            packet[9] = 6;
            packet[12] = packet[16] = 127;
            packet[15] = packet[19] = 1;
            packet[20] = (byte)(srcPort >> 8);
            packet[21] = (byte)srcPort;
            packet[22] = (byte)(dstPort >> 8);
            packet[23] = (byte)dstPort;
            packet[32] = 0x50;
            packet[33] = 0x18;
            Array.Copy(payload, 0, packet, 40, payload.Length);
            return packet;
        }

        public static void Arrive(byte[] packet)
        {
            lock (sync)
            {
                WinDivertParseResult ports;
                try
                {
                    ports = WinDivert.Parse(packet, (uint)packet.Length);
                }
                catch (ArgumentException)
                {
                    PassOn(packet);
                    return;
                }
                foreach (Handle handle in handles.Values)
                {
                    if (handle.Matches(ports))
                    {
                        handle.Captured.Enqueue(packet);
                        Monitor.PulseAll(sync);
                        return;
                    }
                }
                PassOn(packet);
            }
        }

        /// <summary>Takes the next packet that passed on, waiting up to timeout ms; null when none came.</summary>
        public static byte[] TakePassedOn(int timeout)
        {
            lock (sync)
            {
                DateTime end = DateTime.Now.AddMilliseconds(timeout);
                while (passedOn.Count == 0)
                {
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0) return null;
                    Monitor.Wait(sync, left);
                }
                return passedOn.Dequeue();
            }
        }

        internal static void PassOn(byte[] packet)
        {
            lock (sync)
            {
                passedOn.Enqueue(packet);
                Monitor.PulseAll(sync);
            }
        }

        internal static IntPtr Open(Func<WinDivertParseResult, bool> matches)
        {
            lock (sync)
            {
                IntPtr id = new IntPtr(++lastHandle);
                handles[id] = new Handle { Matches = matches };
                return id;
            }
        }

        internal static bool IsOpen(IntPtr id)
        {
            lock (sync) return handles.ContainsKey(id);
        }

        internal static byte[] Receive(IntPtr id)
        {
            lock (sync)
            {
                Handle handle;
                if (!handles.TryGetValue(id, out handle)) return null;
                while (handle.Captured.Count == 0 && !handle.Closed) Monitor.Wait(sync);
                return handle.Closed ? null : handle.Captured.Dequeue();
            }
        }

        internal static bool Close(IntPtr id)
        {
            lock (sync)
            {
                Handle handle;
                if (!handles.TryGetValue(id, out handle)) return false;
                handles.Remove(id);
                handle.Closed = true;
                foreach (byte[] packet in handle.Captured) PassOn(packet);
                Monitor.PulseAll(sync);
                return true;
            }
        }
    }
}
