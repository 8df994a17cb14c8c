/*
 * Reads card identifiers from a reader on a serial port and raises OnCard for each. Open opens the
 * port and starts a background thread running Loop. The port's DataReceived handler appends
 * incoming bytes to _receiveBuffer under _receiveLock. Each pass, Loop takes one
 * carriage-return-terminated line from that buffer, decodes the card id and type, applies the
 * filter and raises the event. Close shuts the port, sets _stop and waits for Loop to set
 * _stopped.
 */
using System;
using System.Text;
using System.Threading;
using System.Drawing;
using RALLARIO.LocalReader.Base;
using System.IO.Ports;
using RALLARIO.XmlLoadSave;

namespace R1USerialConnector
{
    public class R1USerialConnector: XmlLoadSave, ILocalReader, ISerialPortConnector
    {
        #region ILocalReader Members

        bool _restartRequested;
        public bool RestartRequested
        {
            get
            {
                return _restartRequested;
            }
            set
            {
                _restartRequested = value;                
            }
        }


        public Bitmap Miniature
        {
            get { return Properties.Resources.lektor_16x16; }
        }

        /// <summary>
        /// Open reads this field, so a changed port takes effect only at the next Open.
        /// </summary>
        private string _comPort = "COM2";
        [XmlSerializable()]
        public string COMPort
        {
            get
            {
                return _comPort;
            }
            set
            {
                _comPort = value;
            }
        }

        public string PortName
        {
            get { return _comPort; }
        }

        public string ConfigurationInfo
        {
            // Example: "COMPort = COM2, " followed by the filter's own text, if there is a filter.
            get { return string.Format("COMPort = {0}, {1}", _comPort, _filter?.ConfigurationInfo); }
        }

        R1USerialConnectorSettingControl _settingControl;
        /// <summary>
        /// Created on first access and then reused, bound to this connector through its
        /// constructor.
        /// </summary>
        public System.Windows.Forms.Control SettingControl
        {
            get
            {
                if (_settingControl == null)
                {
                    _settingControl = new R1USerialConnectorSettingControl(this);
                }
                return _settingControl;
            }
        }

        public event CardReadEventHandler OnCard;

        public event EventHandler DoLineRestart;

        public void Open()
        {
            try
            {
                _stop = false;
                _stopped = false;

                // The port runs at 19200 baud, 8 data bits, no parity and one stop bit. A
                // threshold of 1 makes DataReceived fire as soon as any byte is waiting, and with
                // DiscardNull off, zero bytes reach the buffer.
                _port = new SerialPort(_comPort, 19200, Parity.None, 8, StopBits.One);
                _port.Handshake = Handshake.None;
                _port.ReceivedBytesThreshold = 1;
                _port.DiscardNull = false;
                _port.ParityReplace = 0x00;

                _port.DataReceived += _port_DataReceived;
                _port.ErrorReceived += _port_ErrorReceived;

                _port.Open();

                // The base stream's finalizer stays suppressed while the port is open, and Close
                // re-registers it before closing.
                GC.SuppressFinalize(_port.BaseStream);

                _thread = new Thread(Loop);
                _thread.Name = "TF.MicroReaderServer.ReaderClientThread";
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
                DoLineRestart(this, EventArgs.Empty);
            }
        }

        void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = (SerialPort)sender;
            // Close closes the port under this lock, so the port is read only while it is open.
            lock (port)
            {
                Int32 bytesToRead = port.IsOpen ? port.BytesToRead : 0;
                if (bytesToRead > 0)
                {
                    byte[] buffer = new byte[bytesToRead];
                    Int32 nbyte = port.Read(buffer, 0, buffer.Length);

                    lock (_receiveLock)
                    {
                        // The buffer is replaced by a new array holding the old bytes followed by
                        // the nbyte just read. For example, 5 pending bytes and 3 new ones give an
                        // 8-byte array. Loop swaps the buffer under the same lock, so the copy and
                        // the swap never interleave.
                        byte[] receiveBuffer = new byte[_receiveBuffer.Length + nbyte];
                        for (int i = 0; i < receiveBuffer.Length; i++)
                        {
                            if (i < _receiveBuffer.Length)
                            {
                                receiveBuffer[i] = _receiveBuffer[i];
                            }
                            else
                            {
                                receiveBuffer[i] = buffer[i - _receiveBuffer.Length];
                            }
                        }
                        _receiveBuffer = receiveBuffer;
                    }
                }
            }
        }

        /// <summary>
        /// When _port is null the port part is skipped. Failures while closing are swallowed, and
        /// _port is cleared either way.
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
                            GC.ReRegisterForFinalize(_port.BaseStream);
                        }
                        // The handlers are detached first, so they are gone even when closing
                        // throws. The port is closed before the loop is stopped, so no more bytes
                        // are appended while it finishes.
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

                // Polls every 10 ms, for up to 5 seconds, for Loop to notice _stop and set
                // _stopped.
                DateTime abortTime = DateTime.Now.AddMilliseconds(5000.0);
                while (!_stopped && DateTime.Now < abortTime)
                {
                    Thread.Sleep(10);
                }

                // Both flags are left cleared for a following Open.
                _stop = false;
                _stopped = false;

                // A Loop that has ended clears _thread itself. Abort is reached while the field
                // still holds a thread, for example when the wait above ran out.
                if (_thread != null)
                {
                    lock (_thread)
                    {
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

        SerialPort _port;
        Thread _thread;
        /// <summary>
        /// Close sets _stop to ask Loop to end, and Loop sets _stopped once it has left its loop.
        /// </summary>
        bool _stop;
        bool _stopped;

        #endregion

        #region ISerialPortConnector Members

        ProxFilter _filter;
        public bool ProxFilterAllowed
        {
            get
            {
                return true;
            }
        }

        [XmlSerializable()]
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
                return "Lektor D-1-USB";
            }
        }

        #endregion

        public R1USerialConnector()
        {
            // Starting with a default filter means Loop's filter step runs. With the other
            // constructor a null filter makes Loop skip all id conversion.
            _filter = new ProxFilter();
        }

        public R1USerialConnector(string portName, ProxFilter filter)
        {
            _comPort = portName;
            _filter = filter;
        }

        private readonly object _receiveLock = new object();
        /// <summary>
        /// Holds received bytes not yet consumed. A line without its carriage return stays here
        /// until the rest arrives.
        /// </summary>
        private byte[] _receiveBuffer = new byte[0];
        private void Loop()
        {
            // The loop runs on _thread itself, so this stays true; it is left through the _stop
            // check below.
            while (_thread.IsAlive)
            {
                // read available bytes
                if (_receiveBuffer.Length > 0)
                {
                    CardEventArgs cardEvent = null;
                    string strBuf = string.Empty;
                    lock (_receiveLock)
                    {
                        // ASCII decoding gives one char per byte, so the char index of the
                        // carriage return is also its byte index in _receiveBuffer.
                        strBuf = System.Text.Encoding.ASCII.GetString(_receiveBuffer, 0, _receiveBuffer.Length);
                        string line = string.Empty;
                        int i = strBuf.IndexOf("\r", StringComparison.InvariantCulture);
                        if (i >= 0)
                        {
                            // Only the first line is taken per pass, and the bytes after its
                            // carriage return wait for later passes. The line is consumed even
                            // when it yields no event.
                            byte[] rest = new byte[_receiveBuffer.Length - i - 1];
                            Array.Copy(_receiveBuffer, i + 1, rest, 0, rest.Length);
                            _receiveBuffer = rest;
                            line = strBuf.Substring(0, i);
                            // A line that is not exactly 18 characters long, or whose id digits
                            // fail to parse as hex, is dropped.
                            if (line.Length == 18)
                            {
                                cardEvent = new CardEventArgs();
                                // The id is 10 hex digits: characters 12-13 followed by 4-11. If
                                // characters 4-11 are 12345678 and 12-13 are EA, the string is
                                // EA12345678, giving 0xEA12345678.
                                string cardIdString = line.Substring(12, 2) + line.Substring(4, 8);
                                ulong cardId = 0;
                                if (ulong.TryParse(cardIdString, System.Globalization.NumberStyles.HexNumber, null, out cardId))
                                {
                                    cardEvent.CardId = cardId;
                                    // The type comes from the top of this 40-bit value. A top byte
                                    // of 0xEA gives Mifare, as in the example above. Top 16 bits
                                    // of 0x0F00 or 0x0100 (e.g. 0x0F00123456) give CrossPoint, and
                                    // anything else is Em410x.
                                    if ((cardId & 0xFF00000000) == 0xEA00000000)
                                    {
                                        cardEvent.CardType = CardTypes.Mifare;
                                    }
                                    else if ((cardId & 0xFFFF000000) == 0x0F00000000 ||
                                        (cardId & 0xFFFF000000) == 0x0100000000
                        )
                                    {
                                        cardEvent.CardType = CardTypes.CrossPoint;

                                    }
                                    else
                                    {
                                        cardEvent.CardType = CardTypes.Em410x;
                                    }

                                    // An enabled filter converts every id; otherwise only
                                    // CrossPoint ids are descrambled. With no filter the raw id is
                                    // kept.
                                    if (_filter != null)
                                    {
                                        if (_filter.Enabled)
                                        {
                                            cardEvent.CardId = _filter.Convert(cardEvent.CardId);
                                        }
                                        else
                                        {
                                            //for crosspoint cards, internally convert it
                                            if (cardEvent.CardType == CardTypes.CrossPoint)
                                            {
                                                cardEvent.CardId = CrossPointFilter.Descramble(cardEvent.CardId);
                                            }
                                        }
                                    }

                                    // Handlers run on this thread while _receiveLock is held, so
                                    // DataReceived waits to append until they return.
                                    if (OnCard != null)
                                    {
                                        OnCard(this, cardEvent);
                                    }
                                }
                            }
                        }
                    }
                }

                if (_stop)
                {
                    break;
                }

                Thread.Sleep(20);
            }

            _stopped = true;
            // Cleared only while it still names this thread: an Open after Close may have started
            // a new one.
            Interlocked.CompareExchange(ref _thread, null, Thread.CurrentThread);
        }


        #region ISerialPortConnector Members


        public event MessageEventHandler OnMessage;

        #endregion
    }
}
