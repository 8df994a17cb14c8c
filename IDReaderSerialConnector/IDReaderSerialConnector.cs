/*
 * Reads card identifiers from a serial reader. Open configures a 9600-baud 8N1 port and starts a
 * background Loop thread, while the port's DataReceived handler appends incoming bytes to a shared
 * receive buffer. Loop polls that buffer every 20 ms, cuts off one frame ending in LF CR per pass,
 * decodes a 25-char frame into a CardEventArgs with id and type, passes the id through the
 * ProxFilter when one is set, and raises OnCard. Both threads change the buffer only under
 * _receiveBufferLock, and port errors are forwarded as DoLineRestart. Close stops everything: it
 * closes the port, then signals Loop through _stop and waits up to five seconds for _stopped.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using RALLARIO.XmlLoadSave;
using RALLARIO.LocalReader.Base;
using System.Drawing;
using System.Windows.Forms;

namespace IDReaderSerialConnector
{
    /// <summary>
    /// Supports Access7C+ reader.
    /// </summary>
    public class IDReaderSerialConnector : XmlLoadSave, ILocalReader, ISerialPortConnector
    {
        #region Private members

        /// <summary>
        /// This flag is only stored and returned here; nothing in this class reads it.
        /// </summary>
        private bool _restartRequested = false;
        private IDReaderSerialConnectorSettingControl _settingControl = null;
        /// <summary>
        /// Open uses this port name; it stays "COM2" unless COMPort or the two-argument constructor
        /// sets it.
        /// </summary>
        private string _comPort = "COM2";
        private SerialPort _port = null;
        private Thread _thread = null;
        /// <summary>
        /// Close sets _stop, and Loop answers with _stopped just before leaving; Open and Close
        /// both reset the pair.
        /// </summary>
        private bool _stop = false;
        private bool _stopped = false;
        private ProxFilter _filter = null;
        /// <summary>
        /// Holds bytes received but not yet parsed. It is replaced by a new array on each change
        /// instead of being edited in place, and only under _receiveBufferLock.
        /// </summary>
        private byte[] _receiveBuffer = new byte[0];
        private readonly object _receiveBufferLock = new object();

        #endregion Private members

        #region Public components

        #region Properties

        public bool RestartRequested
        {
            get { return _restartRequested; }
            set { _restartRequested = value; }
        }

        public Bitmap Miniature
        {
            get { return Properties.Resources.access_7c_16x16; }
        }

        [XmlSerializable]
        public string COMPort
        {
            get { return _comPort; }
            set { _comPort = value; }
        }

        /// <summary>
        /// Read-only view of the same field that COMPort sets.
        /// </summary>
        public string PortName
        {
            get { return _comPort; }
        }

        public string ConfigurationInfo
        {
            // The two-argument constructor may leave the filter null.
            get { return string.Format("COMPort = {0}, {1}", _comPort, _filter?.ConfigurationInfo); }
        }

        public Control SettingControl
        {
            get
            {
                // The control is created on first access, bound to this instance, and reused
                // afterwards.
                if (_settingControl == null)
                {
                    _settingControl = new IDReaderSerialConnectorSettingControl(this);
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
            set{ _filter = value; }
        }

        public string Text
        {
            get { return "Access 7C2 (serial port)"; }
        }

        #endregion Properties

        #region Events

        public event CardReadEventHandler OnCard;

        public event EventHandler DoLineRestart;

        public event MessageEventHandler OnMessage;

        #endregion Events

        #region Methods

        public void Open()
        {
            try
            {
                // The flags are reset so the new Loop does not see a stale stop request.
                _stop = false;
                _stopped = false;
                _port = new SerialPort(_comPort, 9600, Parity.None, 8, StopBits.One);
                _port.Handshake = Handshake.None;
                // DataReceived fires as soon as a single byte is waiting.
                _port.ReceivedBytesThreshold = 1;
                _port.DiscardNull = false;
                _port.ParityReplace = 0;
                _port.DataReceived += _port_DataReceived;
                _port.ErrorReceived += _port_ErrorReceived;
                _port.Open();
                // The base stream's finalizer is kept from running while the port is in use; Close
                // re-registers it before closing, so the two calls must stay paired.
                System.GC.SuppressFinalize(_port.BaseStream);
                _thread = new Thread(Loop);
                _thread.Name = "TF.MicroReaderServer.ReaderClientThread";
                _thread.Start();
            }
            catch
            {
                throw;
            }
        }

        private void _port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Every serial error is forwarded unchanged; the subscriber decides whether to restart
            // the line.
            if (DoLineRestart != null)
            {
                DoLineRestart(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on a serial-port thread. It appends the new bytes into a fresh array under
        /// _receiveBufferLock, so Loop never sees a half-copied buffer. The port is read under
        /// the lock Close takes to close it, and only while it is open.
        /// </summary>
        private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = (SerialPort)sender;
            lock (port)
            {
                int count = port.IsOpen ? port.BytesToRead : 0;
                if (count > 0)
                {
                    byte[] message = new byte[count];
                    // Only the bytes that Read reports are appended, so nBytesRead, not count,
                    // sizes the new buffer. For example, with 3 buffered bytes and 5 read, the new
                    // array has 8 bytes: indices 0 to 2 come from the old buffer and 3 to 7 from
                    // message[i - 3].
                    int nBytesRead = port.Read(message, 0, message.Length);
                    lock (_receiveBufferLock)
                    {
                        byte[] newBuffer = new byte[_receiveBuffer.Length + nBytesRead];
                        for (int i = 0; i < newBuffer.Length; i++)
                        {
                            if (i < _receiveBuffer.Length)
                            {
                                newBuffer[i] = _receiveBuffer[i];
                            }
                            else
                            {
                                newBuffer[i] = message[i - _receiveBuffer.Length];
                            }
                        }
                        _receiveBuffer = newBuffer;
                    }
                }
            }
        }

        public void Close()
        {
            if (_port != null)
            {
                // Holding the port lock keeps DataReceived from reading while the port is being
                // closed.
                lock (_port)
                {
                    try
                    {
                        if (_port.IsOpen)
                        {
                            // This undoes the SuppressFinalize from Open, but only while the port
                            // is still open.
                            GC.ReRegisterForFinalize(_port.BaseStream);
                        }
                        _port.DataReceived -= _port_DataReceived;
                        _port.ErrorReceived -= _port_ErrorReceived;
                        _port.Close();
                        _port.Dispose();
                    }
                    catch
                    { }
                    finally
                    {
                        // The port is nulled even if closing throws, so a second Close skips this
                        // block.
                        _port = null;
                    }
                }
            }
            try
            {
                // Loop sees _stop at the end of its current pass and sets _stopped. Close polls
                // for that every 10 ms, for at most 5000 ms.
                _stop = true;
                DateTime deathDate = DateTime.Now.AddMilliseconds(5000);
                while (!_stopped && DateTime.Now < deathDate)
                {
                    Thread.Sleep(10);
                }
                // The flags are cleared so the next Open starts from a clean state.
                _stop = false;
                _stopped = false;
                if (_thread != null)
                {
                    lock (_thread)
                    {
                        // This ends the thread whether or not it stopped in time; any exception
                        // from this step is swallowed by the empty catch below.
                        _thread.Abort();
                        _thread = null;
                    }
                }
            }
            catch
            { }
            finally
            {
                _thread = null;
            }
        }

        private void Loop()
        {
            while (_thread.IsAlive)
            {
                // A pass parses only once more than 23 bytes are buffered; a full 25-char frame
                // with its LF CR is 27 bytes. Fewer bytes wait for the next pass.
                if (_receiveBuffer.Length > 23)
                {
                    CardEventArgs cardEventArgs = null;
                    string message = string.Empty;
                    lock (_receiveBufferLock)
                    {
                        // ASCII gives one char per byte, so char positions in message match byte
                        // positions in the buffer, which the byte slicing below relies on.
                        message = UTF8Encoding.ASCII.GetString(_receiveBuffer, 0, _receiveBuffer.Length);
                        string lastMessage = string.Empty;
                        // The terminator is LF followed by CR. Without it, lastMessage stays
                        // empty, nothing is removed and the buffer keeps growing until one
                        // arrives. At most one frame is taken per pass.
                        int position = message.IndexOf("\n\r", StringComparison.InvariantCulture);
                        if (position >= 0)
                        {
                            lastMessage = message.Substring(0, position);
                            // The frame is dropped with its two terminator bytes, whatever its
                            // length; bytes after it stay for the next pass.
                            byte[] newBuffer = new byte[_receiveBuffer.Length - position - 2];
                            for (int i = position + 2; i < _receiveBuffer.Length; i++)
                            {
                                newBuffer[i - position - 2] = _receiveBuffer[i];
                            }
                            _receiveBuffer = newBuffer;
                        }
                        // Only a frame of exactly 25 chars whose chars 1 to 16 are hex digits
                        // yields a card. Other ones are discarded silently.
                        if (lastMessage.Length == 25 && lastMessage.Substring(1, 16).All(Uri.IsHexDigit))
                        {
                            cardEventArgs = new CardEventArgs();
                            // Chars 1 to 16 are eight hex pairs, least significant first. For
                            // example, "0100000000000000" gives 1, and "0000000000000001" gives
                            // 2^56.
                            string idHex = lastMessage.Substring(1, 16);
                            char digit;
                            for (int i = 8; i > 0; i--)
                            {
                                digit = idHex[i * 2 - 2];
                                string highDigit = digit.ToString();
                                digit = idHex[i * 2 - 1];
                                byte idByte = byte.Parse(highDigit + digit.ToString(), System.Globalization.NumberStyles.HexNumber);
                                cardEventArgs.CardId += ((ulong)idByte) << (8 * (i - 1));
                            }
                            digit = lastMessage[22];
                            // Char 22 selects the card type; any other char leaves CardType as
                            // CardEventArgs set it.
                            switch (digit)
                            {
                                case '1':
                                    cardEventArgs.CardType = CardTypes.TFCard;
                                    break;
                                case '2':
                                    cardEventArgs.CardType = CardTypes.Access4C;
                                    break;
                                case '3':
                                    cardEventArgs.CardType = CardTypes.SecurTag;
                                    break;
                                case '4':
                                    cardEventArgs.CardType = CardTypes.LegicPDC;
                                    break;
                            }
                            // The filter, when present, rewrites the decoded id before OnCard sees
                            // it.
                            if (_filter != null)
                            {
                                cardEventArgs.CardId = _filter.Convert(cardEventArgs.CardId);
                            }
                            // Handlers run on this thread while _receiveBufferLock is held, so
                            // DataReceived waits until they return.
                            if (OnCard != null)
                            {
                                OnCard(this, cardEventArgs);
                            }
                        }
                    }
                }
                // The stop request is checked after each pass, so Close waits at most one pass
                // plus the sleep.
                if (_stop)
                {
                    _stopped = true;
                    break;
                }
                Thread.Sleep(20);
            }
        }

        #endregion Methods

        #endregion Public components

        #region Constructors

        public IDReaderSerialConnector()
        {
            // Default construction supplies a fresh ProxFilter, so Loop converts ids and
            // ConfigurationInfo can describe the filter.
            _filter = new ProxFilter();
        }

        /// <summary>
        /// The given filter is stored as is; a null filter means ids are passed on unconverted.
        /// </summary>
        public IDReaderSerialConnector(string portName, ProxFilter filter)
        {
            _comPort = portName;
            _filter = filter;
        }

        #endregion Constructors
    }
}
