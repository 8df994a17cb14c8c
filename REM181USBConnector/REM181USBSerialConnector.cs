using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Threading;
using APS.SDK;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace REM181USBConnector
{
    /// <summary>
    /// REM181.USB Mifare reader on its USB virtual COM port (19200 baud, 8N1). Each message is
    /// one line of ASCII text ended by CR; values are upper-case hex text, two characters a byte
    /// (cc = command byte, uid = UID bytes, rr = result byte, 00 = done).
    /// Reader to PC:
    ///   C&lt;uid&gt;            a card entered the field: card event (Mifare, the UID read as one
    ///                      number, e.g. "CA1B2C3D4" gives 0xA1B2C3D4), CardInField
    ///   K&lt;uid&gt;            an APS key entered the field: APSKeyInField
    ///   E                  the field is empty
    ///   N&lt;sn&gt;             the reader's serial number, 8 hex digits
    ///   R&lt;cc&gt;,&lt;uid&gt;,&lt;rr&gt;  result of a key operation: MifareResult
    ///   T&lt;rr&gt;             result of a configuration
    /// PC to reader:
    ///   N                  asks the serial number (sent at Open)
    ///   O&lt;cc&gt;,&lt;uid&gt;,&lt;args&gt; key operation; args are the method's arguments after the UID,
    ///                      in order (sector, 6-byte key, 64-byte data), e.g. ReleaseAPSKeyOpen of
    ///                      key A1B2C3D4 with sector 1 is "O05,A1B2C3D4,01FFFFFFFFFFFF" and is
    ///                      answered "R05,A1B2C3D4,00"
    ///   T&lt;bytes&gt;          the configuration of a TFCFG file
    /// </summary>
    public class REM181USBSerialConnector : XmlLoadSave, ILocalReader, ISerialPortConnector
    {
        /// <summary>
        /// Result of a key operation as the reader reports it
        /// </summary>
        public delegate void MifareOperationResultEventHandler(object sender, byte[] UID, byte command, byte result);

        public event MifareOperationResultEventHandler MifareResult;

        public event CardReadEventHandler OnCard;

        public event EventHandler DoLineRestart;

        public event MessageEventHandler OnMessage;

        private string _comPort = "COM2";
        private ProxFilter _filter;
        private REM181USBSerialConnectorSettingControl _settingControl;

        private SerialPort _port;
        private Thread _thread;
        private bool _stop;
        private readonly object _receiveLock = new object();
        private byte[] _receiveBuffer = new byte[0];

        private string _serialNumber = string.Empty;
        private bool _cardInField;
        private bool _apsKeyInField;
        private byte[] _mifareInFieldCode = new byte[0];

        public REM181USBSerialConnector()
        {
            _filter = new ProxFilter();
        }

        #region Settings

        [XmlSerializable()]
        public string COMPort
        {
            get { return _comPort; }
            set { _comPort = value; }
        }

        [XmlSerializable()]
        public ProxFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        public string PortName
        {
            get { return _comPort; }
        }

        public string Text
        {
            get { return "REM181.USB"; }
        }

        public string ConfigurationInfo
        {
            get { return string.Format("COMPort = {0}, {1}", _comPort, _filter.ConfigurationInfo); }
        }

        public Bitmap Miniature
        {
            get { return Properties.Resources.rem181usb_16x16; }
        }

        public System.Windows.Forms.Control SettingControl
        {
            get
            {
                if (_settingControl == null)
                {
                    _settingControl = new REM181USBSerialConnectorSettingControl(this);
                }
                return _settingControl;
            }
        }

        public bool ProxFilterAllowed
        {
            get { return true; }
        }

        #endregion

        #region Reader state

        public bool RestartRequested { get; set; }

        /// <summary>
        /// Set by the server's restart loop while it holds the reader closed
        /// </summary>
        public bool ClosedByRestartMechanism { get; set; }

        /// <summary>
        /// Time of the last reopen by the server's restart loop, which waits 5 s after it
        /// </summary>
        public DateTime RestartMark { get; set; }

        /// <summary>
        /// The reader's serial number as 8 upper-case hex digits, empty until the reader sent it
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
        }

        public bool CardInField
        {
            get { return _cardInField; }
        }

        public bool APSKeyInField
        {
            get { return _apsKeyInField; }
        }

        /// <summary>
        /// UID of the card or key in the field, empty when the field is empty
        /// </summary>
        public byte[] MifareInFieldCode
        {
            get { return _mifareInFieldCode; }
        }

        #endregion

        #region Open / Close

        public void Open()
        {
            // What was known of the reader is forgotten: another one may be attached now.
            _serialNumber = string.Empty;
            _cardInField = _apsKeyInField = false;
            _mifareInFieldCode = new byte[0];
            _receiveBuffer = new byte[0];
            _stop = false;

            _port = new SerialPort(_comPort, 19200, Parity.None, 8, StopBits.One);
            _port.Handshake = Handshake.None;
            _port.ReceivedBytesThreshold = 1;
            _port.WriteTimeout = 1000;
            _port.DataReceived += _port_DataReceived;
            _port.ErrorReceived += _port_ErrorReceived;
            _port.Open();

            _thread = new Thread(Loop);
            _thread.Name = "REM181USBConnector.ReaderThread";
            _thread.Start();

            Send("N");
        }

        public void Close()
        {
            SerialPort port = _port;
            _port = null;
            if (port != null)
            {
                try
                {
                    port.Close();
                    port.DataReceived -= _port_DataReceived;
                    port.ErrorReceived -= _port_ErrorReceived;
                    port.Dispose();
                }
                catch
                {
                }
            }

            // The loop looks at _stop at least every 20 ms.
            _stop = true;
            if (_thread != null)
            {
                _thread.Join(5000);
                _thread = null;
            }
        }

        void _port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Any line error is passed on as a restart request.
            if (DoLineRestart != null)
            {
                DoLineRestart(this, EventArgs.Empty);
            }
        }

        void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort port = (SerialPort)sender;
            byte[] buffer = new byte[port.BytesToRead];
            int count = port.Read(buffer, 0, buffer.Length);
            lock (_receiveLock)
            {
                byte[] receiveBuffer = new byte[_receiveBuffer.Length + count];
                Array.Copy(_receiveBuffer, receiveBuffer, _receiveBuffer.Length);
                Array.Copy(buffer, 0, receiveBuffer, _receiveBuffer.Length, count);
                _receiveBuffer = receiveBuffer;
            }
        }

        #endregion

        #region Reader lines

        private void Loop()
        {
            while (!_stop)
            {
                string line = null;
                lock (_receiveLock)
                {
                    int i = Array.IndexOf(_receiveBuffer, (byte)'\r');
                    if (i >= 0)
                    {
                        line = Encoding.ASCII.GetString(_receiveBuffer, 0, i);
                        byte[] rest = new byte[_receiveBuffer.Length - i - 1];
                        Array.Copy(_receiveBuffer, i + 1, rest, 0, rest.Length);
                        _receiveBuffer = rest;
                    }
                }
                if (line != null)
                {
                    // Trim drops the LF of a CR LF line end.
                    HandleLine(line.Trim());
                }
                else
                {
                    Thread.Sleep(20);
                }
            }
        }

        private void HandleLine(string line)
        {
            if (line.Length == 0)
            {
                return;
            }
            string rest = line.Substring(1);
            switch (line[0])
            {
                case 'C':
                case 'K':
                    _mifareInFieldCode = FromHex(rest);
                    _cardInField = line[0] == 'C';
                    _apsKeyInField = line[0] == 'K';
                    if (_cardInField && OnCard != null)
                    {
                        // The UID read as one number; of a UID longer than 8 bytes the last 8
                        // are kept.
                        ulong cardId = 0;
                        foreach (byte b in _mifareInFieldCode)
                        {
                            cardId = (cardId << 8) | b;
                        }
                        OnCard(this, new CardEventArgs(CardTypes.Mifare, _filter != null ? _filter.Convert(cardId) : cardId));
                    }
                    break;
                case 'E':
                    _cardInField = _apsKeyInField = false;
                    _mifareInFieldCode = new byte[0];
                    break;
                case 'N':
                    uint serialNumber;
                    if (uint.TryParse(rest, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out serialNumber))
                    {
                        _serialNumber = serialNumber.ToString("X8");
                    }
                    break;
                case 'R':
                    string[] fields = rest.Split(',');
                    byte[] command = fields.Length == 3 ? FromHex(fields[0]) : new byte[0];
                    byte[] result = fields.Length == 3 ? FromHex(fields[2]) : new byte[0];
                    if (command.Length == 1 && result.Length == 1 && MifareResult != null)
                    {
                        MifareResult(this, FromHex(fields[1]), command[0], result[0]);
                    }
                    break;
                case 'T':
                    if (OnMessage != null)
                    {
                        OnMessage(this, rest == "00" ? "Configuration taken" : "Configuration refused (" + rest + ")");
                    }
                    break;
            }
        }

        #endregion

        #region Requests

        /// <summary>
        /// Opens the key with the sector key and writes the 64-byte data
        /// </summary>
        public void WriteAPSKeyDataOpen(byte[] UID, byte sector, byte[] key, byte[] data)
        {
            Operation(MicroreaderCommunication.CommandType.WriteAPSKeyData, UID, new byte[] { sector }, key, data);
        }

        /// <summary>
        /// Writes the 64-byte data to the key opened before
        /// </summary>
        public void WriteAPSKeyData(byte[] UID, byte[] data)
        {
            Operation(MicroreaderCommunication.CommandType.WriteAPSKeyDataCtrl, UID, data);
        }

        public void CheckAPSKeyDataOpen(byte[] UID, byte sector, byte[] key, byte[] data)
        {
            Operation(MicroreaderCommunication.CommandType.CheckDataInMemory, UID, new byte[] { sector }, key, data);
        }

        public void CheckAPSKeyData(byte[] UID, byte[] data)
        {
            Operation(MicroreaderCommunication.CommandType.CheckDataInMemoryCtrl, UID, data);
        }

        public void ReleaseAPSKeyOpen(byte[] UID, byte sector, byte[] key)
        {
            Operation(MicroreaderCommunication.CommandType.ReleaseAPSKey, UID, new byte[] { sector }, key);
        }

        public void ReleaseAPSKey(byte[] UID)
        {
            Operation(MicroreaderCommunication.CommandType.ReleaseAPSKeyCtrl, UID);
        }

        /// <summary>
        /// Sends the configuration of a TFCFG file; the reader's answer comes as a message
        /// </summary>
        public void ConsumeTFCFG(TFCFG tfcfg)
        {
            Send("T" + ToHex(tfcfg.Configuration));
        }

        /// <summary>
        /// Sends a key operation. When it cannot be sent the result is 0xFF at once.
        /// </summary>
        private void Operation(MicroreaderCommunication.CommandType command, byte[] uid, params byte[][] args)
        {
            StringBuilder line = new StringBuilder("O" + ToHex(new byte[] { (byte)command }) + "," + ToHex(uid) + ",");
            foreach (byte[] arg in args)
            {
                line.Append(ToHex(arg));
            }
            try
            {
                Send(line.ToString());
            }
            catch (Exception ex)
            {
                if (OnMessage != null)
                {
                    OnMessage(this, ex.Message);
                }
                if (MifareResult != null)
                {
                    MifareResult(this, uid, (byte)command, 0xFF);
                }
            }
        }

        private void Send(string line)
        {
            SerialPort port = _port;
            if (port == null || !port.IsOpen)
            {
                throw new InvalidOperationException("The reader's port is not open.");
            }
            try
            {
                port.Write(line + "\r");
            }
            catch
            {
                // A port that stops taking data (e.g. the reader was unplugged) is restarted.
                if (DoLineRestart != null)
                {
                    DoLineRestart(this, EventArgs.Empty);
                }
                throw;
            }
        }

        /// <summary>
        /// Bytes as the reader's lines and TFCFG files write them: upper-case hex text, two
        /// characters per byte, e.g. {0x0A, 0xFF} gives "0AFF"
        /// </summary>
        internal static string ToHex(byte[] data)
        {
            StringBuilder text = new StringBuilder();
            foreach (byte b in data)
            {
                text.Append(b.ToString("X2"));
            }
            return text.ToString();
        }

        /// <summary>
        /// Hex text back to bytes. Decoding stops at the first pair that is not two hex digits.
        /// </summary>
        internal static byte[] FromHex(string text)
        {
            List<byte> data = new List<byte>();
            for (int i = 0; i + 1 < text.Length && Uri.IsHexDigit(text[i]) && Uri.IsHexDigit(text[i + 1]); i += 2)
            {
                data.Add((byte)(Uri.FromHex(text[i]) * 16 + Uri.FromHex(text[i + 1])));
            }
            return data.ToArray();
        }

        #endregion
    }
}
