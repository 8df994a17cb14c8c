/*
 * Reads a magnetic-stripe card reader on a serial port and turns each swipe into a card-number
 * event. Open sets up and opens the port, then starts a worker thread running Loop. The port's
 * DataReceived handler appends incoming bytes to a buffer guarded by a lock. Loop polls that
 * buffer every 20 ms, extracts the track-2 digits, parses them as hexadecimal, passes the value
 * through the optional filter and raises OnCard. Close detaches and disposes the port, then
 * signals Loop through the stop flags and waits for it; serial errors are reported through
 * DoLineRestart.
 */
using System;
using System.Text;

using RALLARIO.LocalReader.Base;
using System.IO.Ports;
using RALLARIO.XmlLoadSave;
using System.Threading;
using System.Windows.Forms;
using UB2100SerialConnector.Properties;
using System.Drawing;

namespace UB2100SerialConnector
    {
    /// <summary>
    /// Класс, реализующий поддержку устройства UB2100.
    /// Представляет собой ридер последовательного RS232 типа.
    /// </summary>
    public class UB2100SerialConnector : XmlLoadSave, ILocalReader, ISerialPortConnector
        {
        /// <summary>
        /// Swipe sentinels: Loop takes the data between the track-1 end '?' directly followed by
        /// the track-2 start ';' and the next '?'.
        /// </summary>
        private const Char _track1StartSentinel = '%',
                            _track2StartSentinel = ';',
                            _track3StartSentinel = '+',
                            _endSentinel = '?';

        private string _comPort = "COM2";
        private bool _restartRequested;

        private UB2100SerialConnectorSettingControl _settingControl;

        /// <summary>
        /// Bytes received since the last extracted card, replaced rather than changed in place, and
        /// only under _receiveBufferLock. It is kept until a complete "?;...?" span is present, so
        /// a swipe arriving over several reads accumulates here.
        /// </summary>
        private byte[] _receiveBuffer = new byte[] { };
        private readonly object _receiveBufferLock = new object();
        private SerialPort _port;
        private Thread _thread;
        /// <summary>
        /// Close sets _stop to ask Loop to exit; Loop sets _stopped once it has left its polling
        /// cycle, which is what Close waits for.
        /// </summary>
        private Boolean _stop = false;
        private Boolean _stopped = false;

        private ProxFilter _filter;

        public bool RestartRequested { get => _restartRequested; set => _restartRequested = value; }

        public Bitmap Miniature => Resources.ub2100_16x16;

        [XmlSerializable]
        public String COMPort
            {
            get { return _comPort; }
            set { _comPort = value; }
            }

        public string PortName => _comPort;


        public string ConfigurationInfo
            {
            get
                {
                // With no filter the null-conditional yields null and the text ends after the
                // comma, e.g. "COMPort = COM2, ".
                return ("COMPort = " + _comPort + ", " + _filter?.ConfigurationInfo);
                }
            }

        public Control SettingControl
            {
            get
                {
                // Created on first access and reused, so every caller gets the same panel bound to
                // this connector.
                if (_settingControl == null)
                    {
                    _settingControl = new UB2100SerialConnectorSettingControl(this);
                    }
                return _settingControl;
                }
            }

        public event CardReadEventHandler OnCard;

        public event EventHandler DoLineRestart;

        public event MessageEventHandler OnMessage;

        public bool ProxFilterAllowed => true;

        [XmlSerializable]
        public ProxFilter Filter
            {
            get { return _filter; }
            set { _filter = value; }
            }

        public string Text =>  "UB 2100";

        public UB2100SerialConnector()
            {
            _filter = new ProxFilter();
            }

        public UB2100SerialConnector(String portName, ProxFilter filter)
            {
            _comPort = portName;
            _filter = filter;
            }

        public void Open()
            {
           try
                {
                // Both flags are reset so a connector closed earlier can be opened again.
                _stop = false;
                _stopped = false;

                _port = new SerialPort(_comPort, 9600, Parity.None, 8, StopBits.One);
                _port.Handshake = Handshake.None;
                // A threshold of 1 raises DataReceived as soon as any byte arrives; null bytes are
                // kept, and a ParityReplace of 0 turns off replacement of bytes with parity
                // errors.
                _port.ReceivedBytesThreshold = 1;
                _port.DiscardNull = false;
                _port.ParityReplace = 0;

                _port.DataReceived += _port_DataReceived;
                _port.ErrorReceived += _port_ErrorReceived;

                _port.Open();
                // The base stream is taken out of finalization while the port is open; Close
                // re-registers it before closing, so the two calls must stay paired.
                System.GC.SuppressFinalize(_port.BaseStream);

                // The worker starts only after the port has opened; if anything above throws, the
                // exception reaches the caller unchanged.
                _thread = new Thread(new ThreadStart(Loop));
                _thread.Start();
                }
            catch
                {
                throw;
                }
            }

        void _port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
            {
            if (DoLineRestart != null)
                {
                DoLineRestart(this, new EventArgs());
                }
            }

        private void _port_DataReceived(Object sender, SerialDataReceivedEventArgs e)
            {
            SerialPort port = (SerialPort)sender;

            // Close closes the port under this lock, so a port that is still open here stays
            // open until the bytes are read.
            lock (port)
                {
                int bytesToRead = port.IsOpen ? port.BytesToRead : 0;

                if (bytesToRead > 0)
                    {
                    Byte[] receivedInfo = new byte[bytesToRead];
                    int bytesRead = 0;
                    // Read may return fewer bytes than requested, so the buffer grows by
                    // bytesRead, not bytesToRead.
                    bytesRead = port.Read(receivedInfo, 0, receivedInfo.Length);

                    lock (_receiveBufferLock)
                        {
                        // Old bytes are copied first, then new ones: 3 buffered and 2 read give 5,
                        // with indexes 3 and 4 taken from receivedInfo[0] and [1].
                        Byte[] res = new byte[_receiveBuffer.Length + bytesRead];

                        for (int i = 0; i < res.Length; i++)
                            {
                            if (i < _receiveBuffer.Length)
                                {
                                res[i] = _receiveBuffer[i];
                                }
                            else
                                {
                                res[i] = receivedInfo[i - _receiveBuffer.Length];
                                }
                            }

                        _receiveBuffer = res;
                        }
                    }
                }
            }

        public void Close()
            {
            try
                {
                if (_port != null)
                    {
                    lock (_port)
                        {
                        if (_port.IsOpen)
                            {
                            System.GC.ReRegisterForFinalize(_port.BaseStream);
                            }

                        // Handlers are detached before Close and Dispose, so later port events no
                        // longer reach this connector.
                        _port.DataReceived -= _port_DataReceived;
                        _port.ErrorReceived -= _port_ErrorReceived;

                        _port.Close();

                        _port.Dispose();
                        }
                    }
                }
            catch { }
            finally
                {
                // Cleared even when closing failed, so a later Close skips the port and Open
                // builds a new one.
                _port = null;
                }


            try
                {
                _stop = true;

                // Loop checks _stop about every 20 ms, so the 5-second limit matters only if a
                // card handler blocks; afterwards the flags are reset for the next Open.
                DateTime endTime = DateTime.Now.AddMilliseconds(5000);
                while (!_stopped && DateTime.Now < endTime)
                    {
                    Thread.Sleep(10);
                    }

                _stop = false;
                _stopped = false;

                if (_thread != null)
                    lock (_thread)
                        {
                        _thread.Abort();
                        _thread = null;
                        }
                }
            catch { }
            finally
                {
                _thread = null;
                }
            }

        void Loop()
            {
            while (_thread.IsAlive)
                {
                if (_receiveBuffer.Length > 0)
                    {
                    CardEventArgs args= null;
                    string card = string.Empty;

                    lock (_receiveBufferLock)
                        {
                        card = Encoding.ASCII.GetString(_receiveBuffer, 0, _receiveBuffer.Length);

                        // Without "?;", or without a later '?', the buffer is left as is and
                        // checked again on the next pass.
                        int index = card.IndexOf("?;", StringComparison.InvariantCulture);

                        if (index >=0)
                            {
                            card = card.Substring(index+2, card.Length - index - 2);
                            index = card.IndexOf("?", StringComparison.InvariantCulture);

                            if (index >= 0)
                                {
                                card = card.Substring(0, index);

                                String newCard = String.Empty;

                                // ':', '<' and '>' become the hex digits A, C and E, and '=' ends
                                // the number. For example, "12:4=99" gives "12A4", which parses as
                                // 0x12A4 = 4772.
                                for (int i = 0; i < card.Length; i++)
                                    {
                                    Boolean stopped = false;
                                    switch (card[i])
                                        {
                                        case ':':
                                            newCard += 'A';
                                            break;

                                        case '<':
                                            newCard += 'C';
                                            break;

                                        case '>':
                                            newCard += 'E';
                                            break;

                                        case '=':
                                            stopped = true;
                                            break;

                                        default:
                                            newCard += card[i];
                                            break;
                                        }

                                    if (stopped) break;
                                    }

                                UInt64 value = 0;

                                // A UInt64 holds 16 hex digits, so a longer number keeps its last
                                // 16; 18 digits lose the first 2.
                                if (newCard.Length > 16) newCard = newCard.Substring(newCard.Length - 16, 16);

                                // If parsing fails, for a character outside 0-9 and A-F, no event
                                // is raised but the buffer is still cleared below.
                                if (UInt64.TryParse(newCard, System.Globalization.NumberStyles.HexNumber, null, out value))
                                    {
                                    args = new CardEventArgs();
                                    args.CardType = CardTypes.HID_26bit;
                                    args.CardId = value;
                                    // The type check is false for null, so without a filter the
                                    // raw value is reported. OnCard runs on the worker thread
                                    // while _receiveBufferLock is held, so DataReceived waits to
                                    // append until handlers return.
                                    if (_filter is ProxFilter) args.CardId = _filter.Convert(args.CardId);
                                    if (OnCard != null) OnCard.Invoke(this, args);
                                    }

                                // Everything received is discarded once a track-2 span was found,
                                // including bytes after its closing '?'.
                                _receiveBuffer = new Byte[] { };
                                }
                            }
                        }
                    }


                // The stop request is checked after each pass, so a card already in the buffer is
                // processed before the worker exits.
                if (_stop) break;

                Thread.Sleep(20);
                }

            _stopped = true;

            // Cleared only while it still names this thread: an Open after Close may have
            // started a new one.
            Interlocked.CompareExchange(ref _thread, null, Thread.CurrentThread);
            }
        }
    }
