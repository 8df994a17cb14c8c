using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace OCR31xSerialConnector
{
    /// <summary>
    /// Reads documents from an OCR 31x reader on a serial port (9600 baud, 8 data bits, no parity,
    /// one stop bit). The reader sends each document as one frame: STX (0x02), the document type
    /// id, CR, the text lines separated by CR, ETX (0x03). Example: 02 "P" 0D "P&lt;CZE..." 0D
    /// "1234..." 03. A background loop takes each finished frame out of the buffer and raises
    /// OnCard with a CardTypes.OCR31EurPassport event whose OcrData holds the text lines, and with
    /// InsertDocumentTypeID the type id line in front of them. Bytes outside a frame are dropped.
    /// </summary>
    public class OCR31xSerialConnector : XmlLoadSave, ILocalReader, ISerialPortConnector
    {
        private const byte Stx = 0x02, Etx = 0x03, Cr = 0x0D;

        private bool _restartRequested;
        private string _comPort = "COM2";
        private bool _insertDocumentTypeID;
        private OCR31xSerialConnectorSettingControl _settingControl;
        private SerialPort _port;
        private Thread _thread;
        private bool _stop;
        private bool _stopped;
        private readonly object _receiveLock = new object();
        private byte[] _receiveBuffer = new byte[0];

        public bool RestartRequested
        {
            get { return _restartRequested; }
            set { _restartRequested = value; }
        }

        public Bitmap Miniature
        {
            get { return Properties.Resources.OCR312_1_16x16; }
        }

        [XmlSerializable]
        public string COMPort
        {
            get { return _comPort; }
            set { _comPort = value; }
        }

        /// <summary>
        /// True puts the document type id line in front of the text lines in OcrData.
        /// </summary>
        [XmlSerializable]
        public bool InsertDocumentTypeID
        {
            get { return _insertDocumentTypeID; }
            set { _insertDocumentTypeID = value; }
        }

        public string PortName
        {
            get { return _comPort; }
        }

        public string ConfigurationInfo
        {
            get { return string.Format("COMPort = {0}, InsertDocumentTypeID = {1}", _comPort, _insertDocumentTypeID); }
        }

        public Control SettingControl
        {
            get
            {
                if (_settingControl == null)
                {
                    _settingControl = new OCR31xSerialConnectorSettingControl(this);
                }
                return _settingControl;
            }
        }

        /// <summary>
        /// Documents carry text, not a number, so there is no filter.
        /// </summary>
        public bool ProxFilterAllowed
        {
            get { return false; }
        }

        public ProxFilter Filter
        {
            get { return null; }
        }

        public string Text
        {
            get { return "OCR 31x"; }
        }

        public event CardReadEventHandler OnCard;

        public event EventHandler DoLineRestart;

        public event MessageEventHandler OnMessage;

        public void Open()
        {
            _stop = false;
            _stopped = false;

            _port = new SerialPort(_comPort, 9600, Parity.None, 8, StopBits.One);
            _port.Handshake = Handshake.None;
            _port.ReceivedBytesThreshold = 1;
            _port.DiscardNull = false;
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
                int count = port.IsOpen ? port.BytesToRead : 0;
                if (count > 0)
                {
                    byte[] buffer = new byte[count];
                    int read = port.Read(buffer, 0, buffer.Length);
                    lock (_receiveLock)
                    {
                        byte[] receiveBuffer = new byte[_receiveBuffer.Length + read];
                        Array.Copy(_receiveBuffer, receiveBuffer, _receiveBuffer.Length);
                        Array.Copy(buffer, 0, receiveBuffer, _receiveBuffer.Length, read);
                        _receiveBuffer = receiveBuffer;
                    }
                }
            }
        }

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
                _stop = false;
                _stopped = false;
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

        /// <summary>
        /// Each pass takes at most one finished frame out of the buffer, then sleeps 20 ms.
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
                        int start = Array.IndexOf(_receiveBuffer, Stx);
                        int end = start < 0 ? -1 : Array.IndexOf(_receiveBuffer, Etx, start);
                        if (start < 0)
                        {
                            _receiveBuffer = new byte[0];
                        }
                        else if (end > 0)
                        {
                            // The text lines start after the first CR; a frame without one has
                            // only the type id.
                            int idEnd = Array.IndexOf(_receiveBuffer, Cr, start, end - start);
                            int from = _insertDocumentTypeID ? start + 1 : (idEnd < 0 ? end : idEnd + 1);
                            cardEvent = new CardEventArgs(CardTypes.OCR31EurPassport, 0);
                            cardEvent.OcrData = new byte[end - from];
                            Array.Copy(_receiveBuffer, from, cardEvent.OcrData, 0, end - from);

                            byte[] rest = new byte[_receiveBuffer.Length - end - 1];
                            Array.Copy(_receiveBuffer, end + 1, rest, 0, rest.Length);
                            _receiveBuffer = rest;
                        }
                    }

                    if (cardEvent != null && OnCard != null)
                    {
                        OnCard(this, cardEvent);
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
    }
}
