using System;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace SystemReaderTCPConnector
{
    /// <summary>
    /// System reader: a TCP client of the APS server that relays the cards read by the modules
    /// of its systems. The server sends one ASCII line per read card:
    ///     system,module,card CR LF
    /// system and module are decimal ids (1-255), card is the card number in hex without a 0x
    /// prefix (1-16 digits), e.g. "1,2,1A2B" is card 0x1A2B read by module 2 of system 1. A lone
    /// LF also ends a line. Only lines of the configured SystemId and ModuleId become card events
    /// (type Undefined, number through the filter); other or malformed lines are skipped.
    /// </summary>
    public class SystemReaderTCPConnector : XmlLoadSave, ILocalReader
    {
        #region Private members

        private IPAddress _ipAddress = IPAddress.Loopback;
        private int _ipPort = 10001;
        private byte _systemId = 1;
        private byte _moduleId = 1;
        private ProxFilter _filter = new ProxFilter();
        private bool _restartRequested = false;
        private SystemReaderTCPConnectorSettingControl _settingControl = null;

        private Thread _thread = null;
        private bool _stop = false;
        private bool _stopped = false;
        private Socket _socket;
        private byte[] _buf = new byte[8192];
        private string _receiveBuffer = string.Empty;
        private readonly object _receiveLock = new object();
        private DateTime _lastContact = DateTime.Now;

        #endregion Private members

        #region Properties

        public bool RestartRequested
        {
            get { return _restartRequested; }
            set { _restartRequested = value; }
        }

        public Bitmap Miniature
        {
            get { return Properties.Resources.NREM61_16x16; }
        }

        [XmlSerializable]
        public IPAddress IPAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        [XmlSerializable]
        public int IPPort
        {
            get { return _ipPort; }
            set { _ipPort = value; }
        }

        [XmlSerializable]
        public byte SystemId
        {
            get { return _systemId; }
            set { _systemId = value; }
        }

        [XmlSerializable]
        public byte ModuleId
        {
            get { return _moduleId; }
            set { _moduleId = value; }
        }

        [XmlSerializable]
        public ProxFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public string ConfigurationInfo
        {
            get { return string.Format("IPAddress = {0}, IPPort = {1}, SystemId = {2}, ModuleId = {3}, {4}", _ipAddress, _ipPort, _systemId, _moduleId, _filter.ConfigurationInfo); }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public Control SettingControl
        {
            get
            {
                if (_settingControl == null)
                {
                    _settingControl = new SystemReaderTCPConnectorSettingControl(this);
                }
                return _settingControl;
            }
        }

        public bool ProxFilterAllowed
        {
            get { return true; }
        }

        public string Text
        {
            get { return "System reader"; }
        }

        #endregion Properties

        #region Events

        public event CardReadEventHandler OnCard;
        public event EventHandler DoLineRestart;
        public event MessageEventHandler OnMessage;

        #endregion Events

        #region Methods

        /// <summary>
        /// Starts the asynchronous connect and the loop thread; a failed connect or a lost line is
        /// reported through DoLineRestart. Callers must call Close before calling Open again.
        /// </summary>
        public void Open()
        {
            _stop = false;
            _stopped = false;
            _receiveBuffer = string.Empty;
            _lastContact = DateTime.Now;

            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.Blocking = false;
            _socket.BeginConnect(new IPEndPoint(_ipAddress, _ipPort), new AsyncCallback(ConnectCallBack), _socket);

            _thread = new Thread(Loop);
            _thread.Name = "SystemReaderTCPConnector.ReaderClientThread";
            _thread.Start();
        }

        /// <summary>
        /// Asks the loop to stop, waits up to 5000 ms for it, aborts the thread anyway, then shuts
        /// down and releases the socket.
        /// </summary>
        public void Close()
        {
            try
            {
                _stop = true;
                DateTime wait = DateTime.Now.AddMilliseconds(5000);
                while (!_stopped && DateTime.Now < wait)
                {
                    Thread.Sleep(10);
                }
                if (_thread != null)
                {
                    lock (_thread)
                    {
                        _thread.Abort();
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
            try
            {
                if (_socket != null)
                {
                    lock (_socket)
                    {
                        if (_socket.Connected)
                        {
                            _socket.Shutdown(SocketShutdown.Both);
                        }
                        _socket.Close();
                    }
                }
            }
            finally
            {
                _socket = null;
            }
            _stop = false;
            _stopped = false;
        }

        /// <summary>
        /// Every 20 ms takes the complete lines from the buffer and turns those of this system and
        /// module into cards. After 30 s without data it sends one zero byte; a failing send
        /// raises DoLineRestart.
        /// </summary>
        private void Loop()
        {
            while (!_stop)
            {
                string[] lines = null;
                lock (_receiveLock)
                {
                    int end = _receiveBuffer.LastIndexOf('\n');
                    if (end >= 0)
                    {
                        lines = _receiveBuffer.Substring(0, end).Split('\n');
                        _receiveBuffer = _receiveBuffer.Substring(end + 1);
                    }
                }
                if (lines != null)
                {
                    _lastContact = DateTime.Now;
                    foreach (string line in lines)
                    {
                        string[] fields = line.Trim().Split(',');
                        if (fields.Length == 3
                            && byte.TryParse(fields[0], out byte systemId) && systemId == _systemId
                            && byte.TryParse(fields[1], out byte moduleId) && moduleId == _moduleId
                            && ulong.TryParse(fields[2], NumberStyles.AllowHexSpecifier, null, out ulong card))
                        {
                            if (_filter != null)
                            {
                                card = _filter.Convert(card);
                            }
                            OnCard?.Invoke(this, new CardEventArgs(CardTypes.Undefined, card));
                        }
                    }
                }
                else if (_lastContact.AddSeconds(30) < DateTime.Now)
                {
                    try
                    {
                        _lastContact = DateTime.Now;
                        _socket.Send(new byte[1]);
                    }
                    catch
                    {
                        DoLineRestart?.Invoke(this, EventArgs.Empty);
                    }
                }
                Thread.Sleep(20);
            }
            _stopped = true;
        }

        private void ConnectCallBack(IAsyncResult asyncResult)
        {
            Socket socket = (Socket)asyncResult.AsyncState;
            try
            {
                socket.EndConnect(asyncResult);
                socket.BeginReceive(_buf, 0, _buf.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), socket);
            }
            catch
            {
                DoLineRestart?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each byte becomes the char with the same code. Zero bytes read means the server closed
        /// the line.
        /// </summary>
        private void ReadCallBack(IAsyncResult asyncResult)
        {
            Socket socket = (Socket)asyncResult.AsyncState;
            try
            {
                int read = socket.EndReceive(asyncResult);
                if (read > 0)
                {
                    lock (_receiveLock)
                    {
                        for (int i = 0; i < read; i++)
                        {
                            _receiveBuffer += (char)_buf[i];
                        }
                    }
                    socket.BeginReceive(_buf, 0, _buf.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), socket);
                }
                else
                {
                    DoLineRestart?.Invoke(this, EventArgs.Empty);
                }
            }
            catch
            {
                DoLineRestart?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion Methods
    }
}
