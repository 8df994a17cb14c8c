/*
 * Reads card numbers from a serial port and raises them as card events. Open creates the port and
 * starts a loop thread. The port's DataReceived handler appends raw bytes to a shared buffer, and
 * the loop cuts CR-ended lines out of it, parses them and raises OnCard. The buffer is guarded by
 * _receiveLock, and locking on the port object keeps reading and closing apart. Close releases the
 * port first, then sets _stop and waits for the loop to set _stopped before aborting the thread.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace USBREM02SerialConnector
{
    /// <summary>
    /// Reads card numbers from a USBREM 02 reader on its (virtual) serial port (9600 baud, 8 data
    /// bits, no parity, one stop bit). The reader sends each card as one ASCII line: the number in
    /// hex, 1 to 16 digits, then CR; a LF after the CR is ignored. Example: "0012AB34CD\r" gives
    /// Em410x card 0x12AB34CD. A background loop cuts the lines, applies the filter and raises
    /// OnCard. Other lines are dropped.
    /// </summary>
    public class USBREM02SerialConnector : XmlLoadSave, ILocalReader, ISerialPortConnector
    {
        private bool _restartRequested;
        /// <summary>
        /// Default port name, used until one is set or loaded; COMPort and PortName both return it.
        /// </summary>
        private string _comPort = "COM2";
        private ProxFilter _filter;
        private USBREM02SerialConnectorSettingControl _settingControl;
        private SerialPort _port;
        private Thread _thread;
        /// <summary>
        /// _stop asks the loop to end; the loop sets _stopped once it has left, and Close polls for
        /// that.
        /// </summary>
        private bool _stop;
        private bool _stopped;
        private readonly object _receiveLock = new object();
        /// <summary>
        /// Bytes received but not yet cut into lines. Each append or cut replaces the array, always
        /// under _receiveLock.
        /// </summary>
        private byte[] _receiveBuffer = new byte[0];

        public bool RestartRequested
        {
            get { return _restartRequested; }
            set { _restartRequested = value; }
        }

        public Bitmap Miniature
        {
            get { return Properties.Resources.usbrem02_16x16; }
        }

        [XmlSerializable]
        public string COMPort
        {
            get { return _comPort; }
            set { _comPort = value; }
        }

        /// <summary>
        /// Read-only view of COMPort.
        /// </summary>
        public string PortName
        {
            get { return _comPort; }
        }

        public string ConfigurationInfo
        {
            get { return string.Format("COMPort = {0}, {1}", _comPort, _filter.ConfigurationInfo); }
        }

        /// <summary>
        /// Created on first read and reused; its port combo writes COMPort straight back to this
        /// connector.
        /// </summary>
        public Control SettingControl
        {
            get
            {
                if (_settingControl == null)
                {
                    _settingControl = new USBREM02SerialConnectorSettingControl(this);
                }
                return _settingControl;
            }
        }

        public bool ProxFilterAllowed
        {
            get { return true; }
        }

        [XmlSerializable]
        public ProxFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public string Text
        {
            get { return "USBREM 02"; }
        }

        public event CardReadEventHandler OnCard;

        public event EventHandler DoLineRestart;

        public event MessageEventHandler OnMessage;

        /// <summary>
        /// Loop and ConfigurationInfo get a filter before any settings are loaded.
        /// </summary>
        public USBREM02SerialConnector()
        {
            _filter = new ProxFilter();
        }

        /// <summary>
        /// If the port cannot be opened, the exception reaches the caller before the loop thread
        /// starts.
        /// </summary>
        public void Open()
        {
            _stop = false;
            _stopped = false;

            _port = new SerialPort(_comPort, 9600, Parity.None, 8, StopBits.One);
            _port.Handshake = Handshake.None;
            // DataReceived fires as soon as one byte is waiting, so each card line reaches the
            // buffer without waiting for more.
            _port.ReceivedBytesThreshold = 1;
            // Zero bytes are kept, so the buffer holds exactly what the reader sent.
            _port.DiscardNull = false;
            // 0 turns off replacing bytes that have parity errors.
            _port.ParityReplace = 0;

            _port.DataReceived += _port_DataReceived;
            _port.ErrorReceived += _port_ErrorReceived;

            _port.Open();
            // Paired with the ReRegisterForFinalize in Close.
            GC.SuppressFinalize(_port.BaseStream);

            _thread = new Thread(Loop);
            _thread.Name = "TF.MicroReaderServer.ReaderClientThread";
            _thread.Start();
        }

        /// <summary>
        /// Any serial error is passed on as DoLineRestart; the port stays open.
        /// </summary>
        private void _port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            if (DoLineRestart != null)
            {
                DoLineRestart(this, EventArgs.Empty);
            }
        }

        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = (SerialPort)sender;
            // Close closes the port under this lock, so the port is read only while it is open.
            lock (port)
            {
                // IsOpen is checked first, because BytesToRead throws on a closed port.
                int count = port.IsOpen ? port.BytesToRead : 0;
                if (count > 0)
                {
                    byte[] buffer = new byte[count];
                    // Read may return fewer bytes than count, so only the bytes actually read are
                    // appended.
                    int read = port.Read(buffer, 0, buffer.Length);
                    lock (_receiveLock)
                    {
                        // Grows by copying into a new array: 4 held bytes plus 6 read give a
                        // 10-byte array with the new bytes starting at index 4.
                        byte[] receiveBuffer = new byte[_receiveBuffer.Length + read];
                        Array.Copy(_receiveBuffer, receiveBuffer, _receiveBuffer.Length);
                        Array.Copy(buffer, 0, receiveBuffer, _receiveBuffer.Length, read);
                        _receiveBuffer = receiveBuffer;
                    }
                }
            }
        }

        /// <summary>
        /// The port is closed first so no more data arrives. Exceptions while closing are
        /// swallowed, and _port is null afterwards either way.
        /// </summary>
        public void Close()
        {
            if (_port != null)
            {
                lock (_port)
                {
                    try
                    {
                        if (_port.IsOpen)
                        {
                            // BaseStream can only be reached while the port is open, so the
                            // finalizer is restored only in that case.
                            GC.ReRegisterForFinalize(_port.BaseStream);
                        }
                        // Handlers are detached before Close, so none of them runs on the disposed
                        // port.
                        _port.DataReceived -= _port_DataReceived;
                        _port.ErrorReceived -= _port_ErrorReceived;
                        _port.Close();
                        _port.Dispose();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        _port = null;
                    }
                }
            }

            try
            {
                _stop = true;
                // Waits up to 5 seconds for the loop to end, then aborts it.
                DateTime abortTime = DateTime.Now.AddMilliseconds(5000);
                while (!_stopped && DateTime.Now < abortTime)
                {
                    Thread.Sleep(10);
                }
                // Reset so the next Open starts from a clean state even if the loop did not end in
                // time.
                _stop = false;
                _stopped = false;
                if (_thread != null)
                {
                    lock (_thread)
                    {
                        // Ends the thread if it still runs after the wait; on a thread that has
                        // already ended it does nothing.
                        _thread.Abort();
                        _thread = null;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                _thread = null;
            }
        }

        /// <summary>
        /// Each pass takes at most one CR-ended line out of the buffer, then sleeps 20 ms.
        /// </summary>
        private void Loop()
        {
            while (_thread.IsAlive)
            {
                if (_receiveBuffer.Length > 0)
                {
                    CardEventArgs cardEvent = null;
                    lock (_receiveLock)
                    {
                        // Only the first CR is used, so "A1\rB2\r" takes two passes.
                        int i = Array.IndexOf(_receiveBuffer, (byte)0x0D);
                        if (i >= 0)
                        {
                            // Trim drops the LF the previous line left in front.
                            string line = Encoding.ASCII.GetString(_receiveBuffer, 0, i).Trim();
                            // Everything after the CR stays for the next pass, including a
                            // following LF: "12AB\r\n" leaves "\n".
                            byte[] rest = new byte[_receiveBuffer.Length - i - 1];
                            Array.Copy(_receiveBuffer, i + 1, rest, 0, rest.Length);
                            _receiveBuffer = rest;

                            ulong cardId;
                            // The length limit drops "00000000000000001", which has 17 digits but
                            // would parse as 1. Empty lines, such as a lone CR, are dropped too.
                            if (line.Length > 0 && line.Length <= 16 &&
                                ulong.TryParse(line, System.Globalization.NumberStyles.AllowHexSpecifier, null, out cardId))
                            {
                                cardEvent = new CardEventArgs(CardTypes.Em410x, cardId);
                                if (_filter != null)
                                {
                                    // The converted number replaces the raw one; the card type
                                    // stays Em410x.
                                    cardEvent.CardId = _filter.Convert(cardId);
                                }
                            }
                        }
                    }

                    // Raised outside the lock, so a slow handler does not hold up DataReceived.
                    if (cardEvent != null && OnCard != null)
                    {
                        OnCard(this, cardEvent);
                    }
                }

                // _stop is checked after each pass's line is handled, so the loop ends within
                // about 20 ms of Close setting it.
                if (_stop)
                {
                    break;
                }

                Thread.Sleep(20);
            }

            // Tells Close that the loop has left.
            _stopped = true;
            // Cleared only while it still names this thread: an Open after Close may have started
            // a new one.
            Interlocked.CompareExchange(ref _thread, null, Thread.CurrentThread);
        }
    }
}
