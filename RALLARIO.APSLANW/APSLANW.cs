/*
 * Connects to a card reader over TCP and turns each CRLF-terminated hexadecimal line it sends into
 * an OnCard event. Open starts an asynchronous connect whose callback begins a chain of
 * BeginReceive calls. ReadCallBack appends the received bytes to receiveBuffer under _receiveLock,
 * while a background thread running Loop takes complete lines off the front, parses them, applies
 * the filter and raises the event. A failed connect, a closed or failed read, or a failed
 * keep-alive raises DoLineRestart. Close asks Loop to exit through _stop and _stopped before it
 * releases the thread and the socket.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;
using System.Net.Sockets;
using System.Net;

namespace RALLARIO.APSLANW
{
    /// <summary>
    /// Summary description for APSLANW.
    /// </summary>
    public class APSLANW : XmlLoadSave.XmlLoadSave, ILocalReader
    {
        public bool RestartRequested
        {
            get { return _restartRequested; }
            set { _restartRequested = value; }
        }
        public Bitmap Miniature { get { return Properties.Resources.apslan_16x16; } }

        /// <summary>
        /// Default endpoint, kept unless the constructor with arguments or XML loading replaces it.
        /// </summary>
        IPAddress _ipAddress = new IPAddress(new byte[] { 192, 168, 1, 253 });
        int _ipPort = 10001;

        /// <summary>
        /// Written by XML loading and by the settings control, but only read in Open, so a change
        /// takes effect at the next Open.
        /// </summary>
        [XmlSerializable]
        public IPAddress IPAddress
        {
            get
            {
                return _ipAddress;
            }
            set
            {
                _ipAddress = value;
            }
        }

        [XmlSerializable]
        public int IPPort
        {
            get
            {
                return _ipPort;
            }
            set
            {
                _ipPort = value;
            }
        }

        public string ConfigurationInfo
        {
            get
            {
                // With no filter, the null-conditional yields null, which string.Format prints as
                // empty, so the text ends in ", ".
                return string.Format("IPAddress = {0}, IPPort = {1}, {2}", _ipAddress, _ipPort, _filter?.ConfigurationInfo);
            }
        }
        public System.Windows.Forms.Control SettingControl
        {
            get
            {
                // The control is created once and then reused, and it is bound to this instance.
                if (_settingControl == null)
                {
                    _settingControl = new APSLANWSettingControl(this);
                }
                return _settingControl;
            }
        }

        public bool ProxFilterAllowed
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Loop reads _filter for every parsed line, so a replaced filter applies to the next card;
        /// null passes codes through unchanged.
        /// </summary>
        [XmlSerializable]
        public ProxFilter Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }
        public string Text
        {
            get
            {
                return "APSLAN (WIEGAND mode)";
            }
        }

        bool _restartRequested = false;

        APSLANWSettingControl _settingControl;

        public event CardReadEventHandler OnCard;
        public event EventHandler DoLineRestart;
        public event MessageEventHandler OnMessage;

        Thread _thread = null;
        bool _stop = false;
        bool _stopped = false;
        /// <summary>
        /// One buffer serves every receive; the next BeginReceive is issued only after the bytes
        /// from the last one have been copied into receiveBuffer.
        /// </summary>
        byte[] buf = new byte[8192];
        /// <summary>
        /// Text received but not yet consumed; ReadCallBack appends to it and Loop cuts lines off
        /// its front.
        /// </summary>
        string receiveBuffer = string.Empty;
        readonly object _receiveLock = new object();
        System.Net.Sockets.Socket _socket;
        ProxFilter _filter = null;

        /// <summary>
        /// Time of the last processed data or keep-alive attempt, used by Loop for the 30 s idle
        /// check.
        /// </summary>
        DateTime _lastContact = DateTime.Now;

        /// <summary>
        /// made for de-serialization
        /// </summary>
        public APSLANW() : base()
        {
            // The default constructor always supplies a filter, so a deserialized reader converts
            // codes even if no filter was saved.
            _filter = new ProxFilter();
        }


        /// <summary>
        /// Constructor specific.
        /// </summary>
        /// <param name="readerIPAddress"></param>
        /// <param name="readerIPPort"></param>
        /// <param name="filter"></param>
        public APSLANW(IPAddress readerIPAddress, int readerIPPort, ProxFilter filter)
            : base()
        {
            _ipAddress = readerIPAddress;
            _ipPort = readerIPPort;
            // The filter may be null here, in which case Loop passes raw codes through.
            _filter = filter;
        }

        public void Open()
        {
            // Both flags are cleared so that the new loop does not see a stop request left over
            // from an earlier Close.
            _stop = false;
            _stopped = false;
            _lastContact = DateTime.Now;

            // Create the socket object
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _socket.Blocking = false;
            // The socket is passed as the callback state, so the callbacks work on the socket they
            // were started with, even after Close has nulled the field.
            _socket.BeginConnect(new IPEndPoint(_ipAddress, _ipPort), new AsyncCallback(ConnectCallBack), _socket);
            // The loop starts before the connect completes. Until data arrives it sees an empty
            // buffer, so the first keep-alive is due 30 s after this Open.
            _thread = new Thread(new ThreadStart(Loop));
            _thread.Name = "RALLARIO.APSLANW.ReaderClientThread";
            _thread.Start();
        }

        public void Close()
        {
            try
            {
                // Loop checks _stop once per 20 ms pass and then sets _stopped, so the wait
                // normally ends within a few tens of milliseconds.
                _stop = true;

                // wait for thread to stop
                // Close polls every 10 ms for up to 5000 ms for the loop to exit on its own. Only
                // then is the thread aborted.
                DateTime wait = DateTime.Now.AddMilliseconds(5000);


                while (!_stopped && DateTime.Now < wait)
                    System.Threading.Thread.Sleep(10);

                _stop = false;
                _stopped = false;
                // OK, we can stop the thread now
                if (_thread != null)
                {
                    lock (_thread)
                    {
                        _thread.Abort();
                        _thread = null;
                    }
                }
            }
            catch (Exception)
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
                        // Shutdown is called only on a connected socket, but Close runs in either
                        // case, and the finally clears the field even if Close throws.
                        if (_socket.Connected)
                            _socket.Shutdown(SocketShutdown.Both);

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

        private void Loop()
        {
            // Each pass handles at most one line and then sleeps 20 ms, so a burst of 5 queued
            // lines takes about 100 ms to drain.
            while (_thread.IsAlive)
            {
                if (receiveBuffer.Length > 0)
                {
                    // Bytes without a CRLF stay in the buffer until the rest of the line arrives.
                    int index = receiveBuffer.IndexOf("\r\n");
                    if (index >= 0)
                    {
                        string codeString = string.Empty;
                        lock (_receiveLock)
                        {
                            codeString = receiveBuffer.Substring(0, index);
                            // Skipping index + 2 drops the CRLF; for example, "1A2B\r\n3C" yields
                            // the code "1A2B" and leaves "3C".
                            receiveBuffer = receiveBuffer.Substring(index + 2);
                        }
                        // A bare CRLF is consumed and ignored.
                        if (codeString.Length > 0)
                        {
                            ulong res = 0;
                            // The line is read as hexadecimal, so "1A2B" becomes 6699. Leading or
                            // trailing spaces are allowed, but non-hex text or more than 16 digits
                            // fails, and the line is dropped without an event.
                            if (ulong.TryParse(codeString, System.Globalization.NumberStyles.HexNumber, null, out res))
                            {
                                if (_filter != null)
                                    res = _filter.Convert(res);
                                CardEventArgs cea = new CardEventArgs();
                                cea.CardId = res;
                                cea.CardType = CardTypes.Undefined;
                                // The event is raised on the loop thread, so handlers that touch
                                // the UI must marshal their calls.
                                if (OnCard != null)
                                    OnCard(this, cea);
                            }
                        }
                    }
                    // Any non-empty buffer counts as contact, even a partial line.
                    _lastContact = DateTime.Now;
                }
                else
                {
                    // After 30 s with an empty buffer, one zero byte is sent. The timestamp is
                    // reset before the send, so a failing line raises DoLineRestart at most once
                    // per 30 s.
                    if (_lastContact.AddSeconds(30) < DateTime.Now)
                    {
                        try
                        {
                            _lastContact = DateTime.Now;
                            _socket.Send(new byte[1]);
                        }
                        catch
                        {
                            if (DoLineRestart != null)
                                DoLineRestart(this, EventArgs.Empty);
                        }
                    }
                }
                // The stop request is checked once per pass, after the work is done and before the
                // sleep.
                if (_stop)
                {
                    _stopped = true;
                    return;
                }
                Thread.Sleep(20);
            }
        }

        private void ConnectCallBack(IAsyncResult asyncResult)
        {
            System.Net.Sockets.Socket newSocket = (System.Net.Sockets.Socket)asyncResult.AsyncState;
            try
            {
                // On success the receive chain starts here; a socket that is still not connected
                // is treated as a failed line.
                if (newSocket.Connected)
                    // Start an asynchronous read operation, waiting for the host to return some bytes
                    // setup the asynchronous callbacks for reading/writing to the remote host
                    newSocket.BeginReceive(buf, 0, buf.Length, System.Net.Sockets.SocketFlags.None, new AsyncCallback(ReadCallBack), newSocket);
                else
                {
                    if (DoLineRestart != null)
                        DoLineRestart(this, EventArgs.Empty);
                }

            }
            catch (Exception)
            {
                if (DoLineRestart != null)
                    DoLineRestart(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each completed read is re-armed with the same buffer, so one receive is pending at a
        /// time until the chain ends with DoLineRestart.
        /// </summary>
        private void ReadCallBack(IAsyncResult asyncResult)
        {
            System.Net.Sockets.Socket newSocket = (System.Net.Sockets.Socket)asyncResult.AsyncState;
            try
            {
                // Are we connected?
                if (newSocket.Connected)
                {
                    // End the BeginReceive call
                    int bytesRead = newSocket.EndReceive(asyncResult);
                    // A read of zero bytes means the remote side closed, so no further receive is
                    // started.
                    if (bytesRead > 0)
                    {
                        string line = string.Empty;
                        for (int i = 0; i < bytesRead; i++)
                            line += ((char)buf[i]).ToString();
                        // The lock keeps this append from interleaving with Loop's cut of the
                        // buffer, so no bytes are lost between them.
                        lock (_receiveLock)
                        {
                            receiveBuffer += line;
                        }
                        // Wait for some more bytes from the host. This will continue until you close the connection using BeginDisconnect
                        newSocket.BeginReceive(buf, 0, buf.Length, System.Net.Sockets.SocketFlags.None, new AsyncCallback(ReadCallBack), newSocket);
                    }
                    else
                    {
                        if (DoLineRestart != null)
                            DoLineRestart(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (DoLineRestart != null)
                        DoLineRestart(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
                if (DoLineRestart != null)
                    DoLineRestart(this, EventArgs.Empty);
            }
        }

    }
}
