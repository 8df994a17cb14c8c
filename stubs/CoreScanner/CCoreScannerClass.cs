// Stand-in for the barcode scanner driver's CoreScanner COM API (its interop class
// CCoreScannerClass), which cannot be had here. It has only the members the LS2208 connector
// calls, with the driver's status codes. While open it plays one attached scanner (scannerID 1)
// whose scans arrive as UDP datagrams on 127.0.0.1:Port: each datagram is one scan, its bytes
// (a trailing CR/LF dropped) are the label, and it is raised as a BarcodeEvent with scan XML to
// a session registered for barcode events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;

namespace CoreScanner
{
    /// <summary>
    /// Barcode event: eventType 1 is a good decode, pscanData the scan XML.
    /// </summary>
    public delegate void _ICoreScannerEvents_BarcodeEventEventHandler(short eventType, ref string pscanData);

    public class CCoreScannerClass
    {
        /// <summary>
        /// UDP port on 127.0.0.1 where scans arrive while open. The default is the environment
        /// variable CORESCANNER_PORT, else 2208; 0 picks a free port, which Open writes back here.
        /// </summary>
        public static int Port = int.TryParse(Environment.GetEnvironmentVariable("CORESCANNER_PORT"), out int port) ? port : 2208;

        /// <summary>
        /// The one scanner is claimed by at most one session, as the driver locks a device for
        /// one application.
        /// </summary>
        private static CCoreScannerClass _claimedBy;
        private static readonly object _lock = new object();

        private const string ScannerId = "1";
        private UdpClient _channel;
        private readonly HashSet<int> _events = new HashSet<int>();

        public event _ICoreScannerEvents_BarcodeEventEventHandler BarcodeEvent;

        public void Open(int appHandle, short[] sfScannerTypes, short lengthOfScannerTypes, out int status)
        {
            if (_channel != null)
                status = 200;   // ERROR_ALREADY_OPENED
            else if (appHandle != 0)
                status = 100;   // ERROR_INVALID_APPHANDLE
            else if (sfScannerTypes == null)
                status = 102;   // ERROR_NULL_BUFFER_POINTER
            else if (lengthOfScannerTypes < 1 || lengthOfScannerTypes > sfScannerTypes.Length)
                status = 106;   // ERROR_INCORRECT_NUMBER_OF_TYPES
            else
            {
                try
                {
                    _channel = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port));
                }
                catch (SocketException)
                {
                    status = 101;   // ERROR_COMMLIB_UNAVAILABLE: the scan channel cannot be had
                    return;
                }
                Port = ((IPEndPoint)_channel.Client.LocalEndPoint).Port;
                new Thread(Listen) { IsBackground = true, Name = "CoreScanner.ScanChannel" }.Start(_channel);
                status = 0;
            }
        }

        public void Close(int appHandle, out int status)
        {
            if (_channel == null)
            {
                status = 201;   // ERROR_ALREADY_CLOSED
                return;
            }
            // Closing the session drops its registrations and its claim, as the driver does.
            _channel.Close();
            _channel = null;
            _events.Clear();
            lock (_lock)
                if (_claimedBy == this)
                    _claimedBy = null;
            status = 0;
        }

        public void GetScanners(out short numberOfScanners, int[] sfScannerIDList, out string outXML, out int status)
        {
            numberOfScanners = 0;
            outXML = "<scanners />";
            if (_channel == null)
                status = 202;   // ERROR_CLOSED
            else if (sfScannerIDList == null)
                status = 102;   // ERROR_NULL_BUFFER_POINTER
            else
            {
                numberOfScanners = 1;
                sfScannerIDList[0] = int.Parse(ScannerId);
                outXML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><scanners><scanner type=\"SNAPI\"><scannerID>" + ScannerId + "</scannerID></scanner></scanners>";
                status = 0;
            }
        }

        public void ExecCommand(int opcode, ref string inXML, out string outXML, out int status)
        {
            outXML = "";
            if (_channel == null)
            {
                status = 202;   // ERROR_CLOSED
                return;
            }
            XmlDocument args = new XmlDocument();
            try
            {
                args.LoadXml(inXML);
            }
            catch (Exception)
            {
                status = 300;   // ERROR_INVALID_INXML
                return;
            }
            switch (opcode)
            {
                case 1001:  // REGISTER_FOR_EVENTS
                case 1002:  // UNREGISTER_FOR_EVENTS
                    XmlNodeList ints = args.SelectNodes("/inArgs/cmdArgs/arg-int");
                    int[] ids;
                    try
                    {
                        ids = ints[1].InnerText.Split(',').Select(id => int.Parse(id.Trim())).ToArray();
                    }
                    catch (Exception)
                    {
                        status = 308;   // ERROR_XML_INVALID_ARG
                        return;
                    }
                    if (!int.TryParse(ints[0].InnerText, out int count) || count != ids.Length)
                        status = 109;   // ERROR_INCORRECT_NUMBER_OF_EVENTS
                    else if (ids.Distinct().Count() != ids.Length)
                        status = 110;   // ERROR_DUPLICATE_EVENTID
                    else if (ids.Any(id => id < 1 || id > 32 || (id & (id - 1)) != 0))
                        status = 111;   // ERROR_INVALID_EVENTID
                    else
                    {
                        foreach (int id in ids)
                            if (opcode == 1001) _events.Add(id); else _events.Remove(id);
                        status = 0;
                    }
                    return;
                case 1500:  // CLAIM_DEVICE
                case 1501:  // RELEASE_DEVICE
                case 6000:  // SET_ACTION (beep)
                    if (args.SelectSingleNode("/inArgs/scannerID")?.InnerText != ScannerId)
                    {
                        status = 108;   // ERROR_INVALSCANERID
                        return;
                    }
                    lock (_lock)
                    {
                        if (_claimedBy != null && _claimedBy != this)
                            status = 10;    // LOCKED by another session
                        else
                        {
                            if (opcode == 1500) _claimedBy = this;
                            else if (opcode == 1501) _claimedBy = null;
                            status = 0;
                        }
                    }
                    return;
                default:
                    status = 113;   // ERROR_INVALID_OPCODE
                    return;
            }
        }

        /// <summary>
        /// Receives scans until the channel is closed and raises each as a barcode event with
        /// the label as space-separated 0x.. byte tokens in scandata/datalabel.
        /// </summary>
        private void Listen(object state)
        {
            UdpClient channel = (UdpClient)state;
            IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] scan;
                try
                {
                    scan = channel.Receive(ref from);
                }
                catch (Exception)
                {
                    return;     // closed
                }
                int length = scan.Length;
                while (length > 0 && (scan[length - 1] == '\r' || scan[length - 1] == '\n'))
                    length--;
                _ICoreScannerEvents_BarcodeEventEventHandler handler = BarcodeEvent;
                if (channel != _channel || !_events.Contains(1) || handler == null)
                    continue;
                string label = string.Join(" ", scan.Take(length).Select(b => "0x" + b.ToString("X2")));
                string scanData = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><outArgs><scannerID>" + ScannerId
                    + "</scannerID><arg-xml><scandata><datalabel>" + label + "</datalabel></scandata></arg-xml></outArgs>";
                handler(1, ref scanData);
            }
        }
    }
}
