using System;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using System.IO;

using WinDivertSharp;

namespace NetworkImpairments
{
    /// <summary>
    /// Diverts TCP traffic on SIPport through WinDivert and drops, duplicates, delays or reorders a
    /// share of the packets.
    /// </summary>
    public class NetImpair
    {
        #region Enums

        [Flags]
        public enum TamperOptions
        {
            None = 0x00,
            Lag = 0x01,
            Drop = 0x02,
            Throttle = 0x04,
            Duplicate = 0x08,
            OutOfOrder = 0x10,
            Tamper = 0x20
        }

        [Flags]
        public enum Direction
        {
            None = 0x00,
            inbound = 0x01,
            outbound = 0x02,
            both = 0x04
        }

        // depricated
        [Flags]
        public enum Destination
        {
            None = 0x00,
            Mirage = 0x01,
            Device = 0x02
        }

        #endregion

        #region Constants

        private const int MAX_PACKETSIZE = 4096;    // Max Ethernet Size by Default. May need to be modified for WLAN.
        private const int PKT_COUNT_START = 100;    // Start with arbitrary number so we dont have only single digit numbers in logs.
        #endregion

        #region Member Variables

        /// <summary>
        /// Holding buffer for one deferred out-of-order packet of this instance.
        /// </summary>
        private WinDivertBuffer _tmpwdBuffer = new WinDivertBuffer(MAX_PACKETSIZE);

        private bool _bTempBuffer = false;
        private UInt32 _tmpwdLen = 0;

        /// <summary>
        /// Static counter, so every instance shares one packet count and Init resets it for all of
        /// them.
        /// </summary>
        private static int _pktCount = PKT_COUNT_START;

        IntPtr pWinDiv = IntPtr.Zero;

        private bool _bChance = false;

        private static string _LogFileName;

        [Description("Depricated - IPAddress of SIP")]
        public string IPAddress { get; set; }

        // Main controls for this library.
        // Select _TamperOptions & _Direction
        private TamperOptions _TamperOptions = TamperOptions.None;
        private Direction _Direction = Direction.None;
        private Destination _Destination = Destination.None; // depricated

        [Description("TCP Port for SIP. Default = 12345. Change with caution!")]
        public string SIPport
        {
            get { return _SIPport; }
            set { _SIPport = value; }
        }

        [Description("Choose impairment operation: Lag, Drop, Duplicate, OutOfOrder or Tamper.")]
        public void SetTamperOptions(TamperOptions t)
        {
            //These are probably not needed.
            _bDropPkt = false;
            _bDupePkt = false;
            _bOutOrderPkt = false;

            _TamperOptions = t;
        }
        [Description("Lag time in milliseconds. Default = 50. Used with TamperOption: Lag.")]
        public int LagTime
        {
            get { return _LagTime; }
            set { _LagTime = value; }
        }

        [Description("Set to true for file logging. File NetImpair_Log.txt located in exe directory.")]
        public bool LogToFile
        {
            get { return _LogToFile; }
            set { _LogToFile = value; }
        }

        [Description("Direction of TCP traffic to capture. inbound, outboud or both.")]
        public void SetDirection(Direction d)
        {
            _Direction = d;
        }

        [Description("Destination for POS commands. Mirage(local) or Device(different IP).")]
        public void SetDestination(Destination dest)
        {
            _Destination = dest;
        }
        // Depricated - Not used at this time. 


        [Description("Arbitrary number for hit percentage of packets to impair. Default = 10.")]
        public int TargetPercentage
        {
            get { return _impPct; }
            set { _impPct = value; }
        }
        [Description("OnceOnly ignores _impPct. Used mostly in SytaVio automation.")]
        public bool OnceOnly
        {
            get { return _OnceOnly; }
            set { _OnceOnly = value; }
        }

        private bool _bDropPkt = false;
        private bool _bDupePkt = false;
        private bool _bOutOrderPkt = false;

        /// <summary>
        /// Static, so setting TargetPercentage on one instance changes the hit rate for every
        /// instance.
        /// </summary>
        private static int _impPct = 10;    // arbitrary number for hit percentage of packets to impair

        private int _LagTime = 400;   // lagtime in milliseconds, default = 400, settable

        private string _SIPport = "12345"; // local communication TCP port : default value

        // static lock object used to synchronize Logging
        private static readonly object _syncObject = new object();

        /// <summary>
        /// Static, so a LogToFile change or a constructor call affects logging for all instances.
        /// </summary>
        private static bool _LogToFile = false;         // help in debugging
        private static bool _OnceOnly = false;          // dont use this unless necessary
        #endregion

        #region Constructors

        public NetImpair() // minimal constructor
        {
            InitLogFile();      // so we have a good start for new logs
            _LogToFile = true;  // log by default

            _rnd = new Random();
        }

        public NetImpair(Direction direction, TamperOptions t) // more straight forward
            : this() // first calls the constructor above ^
        {
            // Setup filter to Listen on SIPport for incoming or outgoing data. 
            SetDirection(direction);
            SetTamperOptions(t);
        }

        public NetImpair(string ip, Destination destination, Direction direction, TamperOptions t) // depricated - kept for reference and compatibilty. ignore ip,dest params
            : this()
        {
            if (String.Compare(ip, "localhost", true) == 0)
            {
                ip = "127.0.0.1";
            }

            _LogToFile = true;  // log by default

            // Cache arguments in case we want to Start/Stop Impairment operation w/paramaters set
            IPAddress = ip; // cache this just in case we want it later
            SetDestination(destination);
            SetDirection(direction);
            SetTamperOptions(t);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an empty filter when Direction is None or a combination of flags, because only
        /// exact single values are matched. CheckFilter in Init then decides whether an empty
        /// filter is accepted.
        /// </summary>
        private string BuildFilter()
        {
            // Setup filter to Listen to SIPport for incoming or outgoing data or both. 
            string filter = string.Empty;
            if (_Direction == Direction.inbound)
                filter = string.Format("tcp.SrcPort == {0}", _SIPport);
            else if (_Direction == Direction.outbound)
                filter = string.Format("tcp.DstPort == {0}", _SIPport);
            else if (_Direction == Direction.both)
                filter = string.Format("(tcp.DstPort == {0}) or (tcp.SrcPort == {0} )", _SIPport);

            Log(string.Format("Built Filter: {0}", filter));
            return filter;
        }

        private bool Init()
        {
            bool bSuccess = true;
            // check status of pWinDiv and stop first if needed.
            if (pWinDiv != IntPtr.Zero && pWinDiv != new IntPtr(-1))
                Stop();

            // Get filter.
            string strFilter = BuildFilter();

            string strParseError;
            UInt32 u32ParseFailPos = 0;

            if (!WinDivert.WinDivertHelperCheckFilter(strFilter, WinDivertLayer.Network, out strParseError, ref u32ParseFailPos))
            {
                Log(string.Format("FATAL ERROR: WinDivertHelperCheckFilter failed at position {0} with: {1}", u32ParseFailPos, strParseError));
                return false;
            }

            pWinDiv = WinDivert.WinDivertOpen(strFilter, WinDivertLayer.Network, 0, 0);
            // Both zero and -1 (INVALID_HANDLE_VALUE) count as a failed open.
            if ((pWinDiv == IntPtr.Zero || pWinDiv == new IntPtr(-1)))
            {
                string errorMessage = new Win32Exception(Marshal.GetLastWin32Error()).Message;
                Log(string.Format("Init() : errorMessage = {0}", errorMessage));
                bSuccess = false;
            }

            // The receive thread starts even when the open fails; WinDivRecv returns at once on an
            // invalid handle.
            _pktCount = PKT_COUNT_START;
            tRecvThread = new Thread(new ThreadStart(WinDivRecv));
            tRecvThread.Start();

            return bSuccess;
        }

        public bool Start()
        {
            bool bSuccess = true;

            Log(string.Format("Starting NetImpair with TamperOptions: {0} and TargetPct: {1}", _TamperOptions.ToString(), _impPct));
            // Only the first matching flag is used, in the order Lag, Drop, Duplicate, OutOfOrder,
            // Tamper. Lag|Drop therefore lags only. If no flag matches, _handler keeps its
            // previous value.
            if ((_TamperOptions & TamperOptions.Lag) == TamperOptions.Lag)
            {
                _handler = Lag;
            }
            else if ((_TamperOptions & TamperOptions.Drop) == TamperOptions.Drop)
            {
                _handler = Drop;
            }
            else if ((_TamperOptions & TamperOptions.Duplicate) == TamperOptions.Duplicate)
            {
                _handler = Duplicate;
            }
            else if ((_TamperOptions & TamperOptions.OutOfOrder) == TamperOptions.OutOfOrder)
            {
                _handler = OutOfOrder;
            }
            else if ((_TamperOptions & TamperOptions.Tamper) == TamperOptions.Tamper)
            {
                _handler = Tamper;
            }

            if (!Init())
            {
                Log("Init() FAILED!");
                bSuccess = false;
            }

            return bSuccess;
        }

        public bool Stop()
        {
            bool bRet = true;

            if (pWinDiv != IntPtr.Zero && pWinDiv != new IntPtr(-1))
            {
                try
                {
                    // The thread has to be stopped before WinDivertClose so it is not left blocked
                    // in Recv on a closed handle.
                    tRecvThread.Abort();
                    Thread.Sleep(50); // wait for thread to abort before closing or next start will have error opening
                    bRet = WinDivert.WinDivertClose(pWinDiv);
                    if (!bRet)
                    {
                        Log("WinDivertClose(pWinDiv) FAILED!");
                    }
                }
                catch (Exception ex)
                {
                    Log(string.Format("Error in STop() : tRecvThread.Abort returned: {0}", ex.Message));
                }
                finally
                {
                    // Cleared in finally, so the handle counts as closed even when Close fails or
                    // throws.
                    pWinDiv = IntPtr.Zero;
                    Log("WinDivertClosed.");
                }
            }
            return bRet;
        }

        private void InitLogFile()
        {
            // CodeBase is a file URI. It is converted to a local path and then trimmed to its
            // directory, so the log sits beside the assembly.
            string fullUri = Assembly.GetExecutingAssembly().CodeBase;
            fullUri = (new Uri(fullUri)).LocalPath;
            fullUri = Path.GetDirectoryName(fullUri);

            System.Text.StringBuilder sb = new System.Text.StringBuilder(fullUri);
            sb.Append("\\NetImpair_Log.txt");

            _LogFileName = sb.ToString();

            // create new log file
            using (System.IO.StreamWriter w = new StreamWriter(_LogFileName, false)) { };
        }

        private static void Log(string sLog)
        {
            Debug.WriteLine(sLog);
            if (_LogToFile)
            {
                Log_File(sLog);
            }
        }

        private delegate void ImpairHandler(ref WinDivertParseResult wdResult);
        private ImpairHandler _handler;

        private void Tamper(ref WinDivertParseResult wdResult)
        {
        }
        private void Lag(ref WinDivertParseResult wdResult)
        {
            Log(string.Format("Lag for {0} milliseconds.", _LagTime));
            Thread.Sleep(_LagTime);
        }
        private void Drop(ref WinDivertParseResult wdResult)
        {
            _bDropPkt = true;
        }
        private void Duplicate(ref WinDivertParseResult wdResult)
        {
            _bDupePkt = true;
        }
        private void OutOfOrder(ref WinDivertParseResult wdResult)
        {
            _bOutOrderPkt = true;
        }

        /// <summary>
        /// Draws rnd in [1, _impPct) and hits when the packet count divides by it. With _impPct=10
        /// and rnd=4, packets 104, 108 and so on hit. _impPct must be at least 2, or Random.Next
        /// throws.
        /// </summary>
        private static bool CalcChance()
        {
            bool bRet = false;
            int rnd = _rnd.Next(1, _impPct);

            bRet = _pktCount % rnd == 0; // every impPct packets
            // A OnceOnly set after the loop's check forces a miss here and is left for the next packet.
            if (_OnceOnly == true) { bRet = false; }

            Log(string.Format(":rnd ={0} :pktCount={1}", rnd, _pktCount));
            return bRet;
        }

        
        private Thread tRecvThread = null;

        private static Random _rnd = null;

        private void WinDivRecv()
        {
            // Read packets forever...
            UInt32 wdLen = 0;   // this is packet length returned from Recv

            bool bForever = true;

            WinDivertBuffer wdBuffer = new WinDivertBuffer(MAX_PACKETSIZE);
            WinDivertAddress wdAddress = new WinDivertAddress();

            if (pWinDiv == IntPtr.Zero || pWinDiv == new IntPtr(-1))
                return;

            do
            {
                // Read packet from diverted socket ( injects tc client/server )
                if (!WinDivert.WinDivertRecv(pWinDiv, wdBuffer, ref wdAddress, ref wdLen))
                {
                    string errorMessage = new Win32Exception(Marshal.GetLastWin32Error()).Message;
                    Log(string.Format("WinDivertRecv errorMessage = {0}.", errorMessage));
                    bForever = false;   // something fatal has happened. kill thread and see error.
                    break;              // the buffer still holds the previous packet
                }

                // catch int overflow so we dont have negative pktcounts
                if (_pktCount++ >= Int32.MaxValue) _pktCount = PKT_COUNT_START;

                // OnceOnly forces a hit on this packet. It is cleared at the bottom of the loop,
                // so it applies to one packet only; one set after this check waits for the next.
                bool bOnceOnly = _OnceOnly;
                if (bOnceOnly == true)
                {
                    _bChance = true;
                }
                else
                {
                    // A hit is always followed by one forced miss, so consecutive packets are
                    // never both impaired.
                    if (_bChance == true) _bChance = false;     // reset
                    else _bChance = CalcChance();               // recalc
                }

                Log(string.Format("Pkt# {0} : (1.) _bChance = {1} : wdLen={2}", _pktCount, _bChance, wdLen));

                WinDivertParseResult wdResult;  // deep packet inspect result
                try
                {
                    // A parse failure ends the thread without sending the current packet.
                    wdResult = WinDivert.WinDivertHelperParsePacket(wdBuffer, wdLen);
                }
                catch (Exception ex)
                {
                    Log(ex.Message);
                    break;
                }

                if (_handler != null && _TamperOptions != TamperOptions.None && _bChance == true)
                {
                    _handler(ref wdResult);
                }

                // None above: just send it through

                if ((_bDropPkt != true || _bChance != true) && (_bOutOrderPkt != true || _bChance != true))
                {
                    // Regular send: No drop and not deferred send.
                    if (!WinDivert.WinDivertSend(pWinDiv, wdBuffer, wdLen, ref wdAddress))
                    {
                        string errorMessage = new Win32Exception(Marshal.GetLastWin32Error()).Message;
                        Log(string.Format("WinDivertSend errorMessage = {0}.", errorMessage));
                    }
                    Log(string.Format("Pkt# {0} : WinDivertSend Normal. wdLen={1}", _pktCount, wdLen));

                    if (_bDupePkt == true && _bChance == true)
                    {
                        Log(string.Format("Duplicating this packet: {0}", _pktCount));

                        if (!WinDivert.WinDivertSend(pWinDiv, wdBuffer, wdLen, ref wdAddress))
                        {
                            string errorMessage = new Win32Exception(Marshal.GetLastWin32Error()).Message;
                            Log(string.Format("WinDivertSend errorMessage = {0}.", errorMessage));
                        }
                    }

                    // The held packet goes out after the current one, which produces the
                    // reordering. It reuses the current packet's address, not its own.
                    if (_bOutOrderPkt == true && _bTempBuffer == true)
                    {
                        Log(string.Format("Pkt# {0} : OOD packet sending: {1}", _pktCount, _tmpwdLen));
                        if (!WinDivert.WinDivertSend(pWinDiv, _tmpwdBuffer, _tmpwdLen, ref wdAddress))
                            Log("OOD WinDivertSend FAIL");

                        _bTempBuffer = false;
                    }
                }
                else
                {
                    // copy this packet to temp buffer for later delayed or 'out of order ' fire

                    if (_bOutOrderPkt == true && _bChance == true)
                    {
                        _tmpwdLen = wdLen;

                        // The whole buffer is copied, with the tail zeroed, because wdBuffer is
                        // reused by the next Recv.
                        for (int i = 0; i < MAX_PACKETSIZE; i++)
                        {
                            if (i < wdLen)
                                _tmpwdBuffer[i] = wdBuffer[i];
                            else
                                _tmpwdBuffer[i] = 0;
                        }

                        _bTempBuffer = true;
                        Log(string.Format("Pkt# {0} : WinDivertSend OOD Copied. Buffer size= {1}.", _pktCount, _tmpwdLen));
                    }
                    else
                    {
                        Log(string.Format("Dropping this packet: {0}", _pktCount));
                    }
                }

                // hacky reset
                if (bOnceOnly == true) _OnceOnly = false;

            } while (bForever);
        }

        /// <summary>
        /// The lock serializes appends from the receive thread and the caller threads. Write errors
        /// are swallowed, and only an inner exception is printed.
        /// </summary>
        private static void Log_File(string logMessage)
        {
            lock (_syncObject)
            {
                try
                {
                    using (StreamWriter w = System.IO.File.AppendText(_LogFileName))
                    {
                        w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                        w.WriteLine("  :");
                        w.WriteLine("  :{0}", logMessage);
                        w.WriteLine("-------------------------------");

                        // Update the underlying file.
                        w.Flush();
                    }
                }
                catch (Exception ex)
                {
                    if (ex.InnerException != null)
                        Console.WriteLine(ex.InnerException.ToString());
                }
            }
        }

        #endregion
    }
}
