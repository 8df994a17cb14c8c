using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace RALLARIO.PCSC
{
    /// <summary>
    /// Reader on a PC/SC reader (HID Omnikey). A card put on the reader is read for its UID, which
    /// goes through the filter of the card's type and becomes a card event.
    /// </summary>
    public class PCSCReader : XmlLoadSave.XmlLoadSave, ILocalReader
    {
        /// <summary>
        /// PC/SC GET DATA: UID of the card in the field
        /// </summary>
        private static readonly byte[] GetUidCommand = new byte[] { 0xFF, 0xCA, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Bytes 4-11 of a PC/SC part 3 storage-card ATR (status indicator, AID tag, length and RID)
        /// </summary>
        private static readonly byte[] StorageCardAtrHeader = new byte[] { 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06 };

        string _reader = string.Empty;
        ProxFilter _filter = new ProxFilter();
        readonly Dictionary<CardTypes, ProxFilter> _advancedFilters = new Dictionary<CardTypes, ProxFilter>();
        bool _restartRequested = false;
        PCSCSettingControl _settingControl;

        IntPtr _context = IntPtr.Zero;
        IntPtr _readerName = IntPtr.Zero;
        Thread _thread = null;
        volatile bool _stop = false;

        public event CardReadEventHandler OnCard;
        public event EventHandler DoLineRestart;
        public event MessageEventHandler OnMessage;

        /// <summary>
        /// PC/SC name of the reader, e.g. "OMNIKEY CardMan 5x21 00 00"
        /// </summary>
        [XmlSerializable]
        public string Reader
        {
            get { return _reader; }
            set { _reader = value; }
        }

        /// <summary>
        /// Used for card types with no filter of their own when AdvancedFilters holds no Any entry
        /// </summary>
        [XmlSerializable]
        public ProxFilter Filter
        {
            get { return _filter; }
            set { _filter = value; }
        }

        /// <summary>
        /// Filter per card type; Any is used for types without their own
        /// </summary>
        [XmlSerializable]
        public Dictionary<CardTypes, ProxFilter> AdvancedFilters
        {
            get { return _advancedFilters; }
        }

        public string Text
        {
            get { return "HID Omnikey"; }
        }

        public string ConfigurationInfo
        {
            get { return string.Format("Reader = {0}, {1}", _reader, FilterFor(CardTypes.Any).ConfigurationInfo); }
        }

        public Bitmap Miniature { get { return Properties.Resources._5321_usb_16x16; } }

        public System.Windows.Forms.Control SettingControl
        {
            get
            {
                if (_settingControl == null)
                {
                    _settingControl = new PCSCSettingControl(this);
                }
                return _settingControl;
            }
        }

        public bool ProxFilterAllowed
        {
            get { return true; }
        }

        public bool RestartRequested
        {
            get { return _restartRequested; }
            set { _restartRequested = value; }
        }

        /// <summary>
        /// Names of the PC/SC readers attached; empty when there are none
        /// </summary>
        public static string[] ListReaders(SCOPE scope)
        {
            IntPtr context;
            WinSCard.Check(WinSCard.SCardEstablishContext((IntPtr)scope, IntPtr.Zero, IntPtr.Zero, out context), "SCardEstablishContext");
            try
            {
                IntPtr length = IntPtr.Zero;
                int result = WinSCard.SCardListReaders(context, null, null, ref length);
                if (result == WinSCard.SCARD_E_NO_READERS_AVAILABLE)
                {
                    return new string[0];
                }
                WinSCard.Check(result, "SCardListReaders");
                byte[] names = new byte[length.ToInt64()];
                WinSCard.Check(WinSCard.SCardListReaders(context, null, names, ref length), "SCardListReaders");
                // A multi-string: names ended by a zero, the list by one more zero.
                return Encoding.UTF8.GetString(names, 0, (int)length.ToInt64()).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }
            finally
            {
                WinSCard.SCardReleaseContext(context);
            }
        }

        /// <summary>
        /// Starts watching the reader. Throws when PC/SC is not running or the reader is not there.
        /// </summary>
        public void Open()
        {
            WinSCard.Check(WinSCard.SCardEstablishContext((IntPtr)SCOPE.User, IntPtr.Zero, IntPtr.Zero, out _context), "SCardEstablishContext");
            _readerName = Marshal.StringToHGlobalAnsi(_reader);
            WinSCard.SCARD_READERSTATE state = NewState();
            // A first look without waiting tells whether the reader exists.
            int result = WinSCard.SCardGetStatusChange(_context, IntPtr.Zero, ref state, (IntPtr)1);
            if (result != WinSCard.SCARD_S_SUCCESS && result != WinSCard.SCARD_E_TIMEOUT)
            {
                Close();
                throw new Exception(string.Format("PC/SC reader \"{0}\" not available (SCardGetStatusChange: 0x{1:X8})", _reader, result));
            }
            _stop = false;
            _thread = new Thread(new ThreadStart(Loop));
            _thread.Name = "RALLARIO.PCSC.ReaderThread";
            _thread.IsBackground = true;
            _thread.Start();
        }

        public void Close()
        {
            _stop = true;
            // The loop waits at most 250 ms per status call, then sees the stop flag.
            if (_thread != null && _thread != Thread.CurrentThread)
            {
                _thread.Join(2000);
            }
            _thread = null;
            if (_context != IntPtr.Zero)
            {
                WinSCard.SCardReleaseContext(_context);
                _context = IntPtr.Zero;
            }
            if (_readerName != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_readerName);
                _readerName = IntPtr.Zero;
            }
        }

        private WinSCard.SCARD_READERSTATE NewState()
        {
            WinSCard.SCARD_READERSTATE state = new WinSCard.SCARD_READERSTATE();
            state.szReader = _readerName;
            state.dwCurrentState = (IntPtr)WinSCard.SCARD_STATE_UNAWARE;
            state.rgbAtr = new byte[33];
            return state;
        }

        private void Loop()
        {
            WinSCard.SCARD_READERSTATE state = NewState();
            bool cardPresent = false;
            while (!_stop)
            {
                int result = WinSCard.SCardGetStatusChange(_context, (IntPtr)250, ref state, (IntPtr)1);
                if (result == WinSCard.SCARD_E_TIMEOUT)
                {
                    continue;
                }
                if (result != WinSCard.SCARD_S_SUCCESS)
                {
                    // The reader went away or PC/SC stopped: the server closes and reopens.
                    if (!_stop && DoLineRestart != null)
                    {
                        DoLineRestart(this, EventArgs.Empty);
                    }
                    return;
                }
                long events = state.dwEventState.ToInt64();
                bool present = (events & WinSCard.SCARD_STATE_PRESENT) != 0 && (events & WinSCard.SCARD_STATE_MUTE) == 0;
                // One read per card: the next one comes after the card has left the reader. A card
                // already on the reader at Open is read too.
                if (present && !cardPresent)
                {
                    byte[] atr = new byte[Math.Min((int)state.cbAtr.ToInt64(), state.rgbAtr.Length)];
                    Array.Copy(state.rgbAtr, atr, atr.Length);
                    ReadCard(atr);
                }
                cardPresent = present;
                state.dwCurrentState = state.dwEventState;
            }
        }

        private void ReadCard(byte[] atr)
        {
            IntPtr card, protocol;
            int result = WinSCard.SCardConnect(_context, _reader, (IntPtr)WinSCard.SCARD_SHARE_SHARED, (IntPtr)WinSCard.SCARD_PROTOCOL_T0_T1, out card, out protocol);
            if (result != WinSCard.SCARD_S_SUCCESS)
            {
                Message(string.Format("SCardConnect: 0x{0:X8}", result));
                return;
            }
            try
            {
                WinSCard.SCARD_IO_REQUEST pci = new WinSCard.SCARD_IO_REQUEST();
                pci.dwProtocol = protocol;
                pci.cbPciLength = (IntPtr)Marshal.SizeOf(typeof(WinSCard.SCARD_IO_REQUEST));
                byte[] response = new byte[258];
                IntPtr length = (IntPtr)response.Length;
                result = WinSCard.SCardTransmit(card, ref pci, GetUidCommand, (IntPtr)GetUidCommand.Length, IntPtr.Zero, response, ref length);
                int count = (int)length.ToInt64();
                if (result != WinSCard.SCARD_S_SUCCESS || count < 3 || response[count - 2] != 0x90 || response[count - 1] != 0x00)
                {
                    Message(string.Format("GET DATA (UID): 0x{0:X8}, {1}", result, BitConverter.ToString(response, 0, Math.Max(0, Math.Min(count, response.Length)))));
                    return;
                }
                // The UID bytes in the order the card gives them, first byte highest: 04 A1 B2 C3
                // gives 0x04A1B2C3. Of a UID longer than 8 bytes the last 8 remain.
                ulong uid = 0;
                for (int i = 0; i < count - 2; i++)
                {
                    uid = (uid << 8) | response[i];
                }
                CardTypes cardType = CardTypeFromAtr(atr);
                if (OnCard != null)
                {
                    OnCard(this, new CardEventArgs(cardType, FilterFor(cardType).Convert(uid)));
                }
            }
            finally
            {
                WinSCard.SCardDisconnect(card, (IntPtr)WinSCard.SCARD_LEAVE_CARD);
            }
        }

        /// <summary>
        /// The filter of the card type, else Any's, else Filter
        /// </summary>
        private ProxFilter FilterFor(CardTypes cardType)
        {
            ProxFilter filter;
            if (_advancedFilters.TryGetValue(cardType, out filter) || _advancedFilters.TryGetValue(CardTypes.Any, out filter))
            {
                return filter;
            }
            return _filter;
        }

        /// <summary>
        /// Card type from the ATR. A contactless storage card gets the PC/SC part 3 ATR
        /// 3B 8F 80 01 80 4F 0C A0 00 00 03 06 SS NN NN 00 00 00 00 TCK, with SS the standard and
        /// NN NN the card name from the part 3 supplement:
        ///   NN NN 00 17 - 00 20 (PicoPass 2K ... 32KS)                 iClass
        ///   SS 01 - 03 (ISO 14443 A: MIFARE Classic, Mini, Ultralight)  Mifare
        ///   SS 40 (low frequency, below 135 kHz): the supplement names no LF cards, so the name
        ///     bytes are the reader's: 00 00 (what a HID Prox card gives) HID125k, 00 01 HID125k_Ex,
        ///     any other EM
        ///   any other standard (ISO 14443 B, ISO 15693, FeliCa: 13.56 MHz)  HID13MHz
        /// Any other ATR (a processor card) gives Undefined.
        /// </summary>
        private static CardTypes CardTypeFromAtr(byte[] atr)
        {
            if (atr.Length < 15 || atr[0] != 0x3B || (atr[1] & 0xF0) != 0x80 || atr[2] != 0x80 || atr[3] != 0x01)
            {
                return CardTypes.Undefined;
            }
            for (int i = 0; i < StorageCardAtrHeader.Length; i++)
            {
                if (atr[4 + i] != StorageCardAtrHeader[i])
                {
                    return CardTypes.Undefined;
                }
            }
            int standard = atr[12];
            int name = (atr[13] << 8) | atr[14];
            if (name >= 0x17 && name <= 0x20)
            {
                return CardTypes.iClass;
            }
            if (standard >= 0x01 && standard <= 0x03)
            {
                return CardTypes.Mifare;
            }
            if (standard == 0x40)
            {
                return name == 0x00 ? CardTypes.HID125k : name == 0x01 ? CardTypes.HID125k_Ex : CardTypes.EM;
            }
            return CardTypes.HID13MHz;
        }

        private void Message(string message)
        {
            if (OnMessage != null)
            {
                OnMessage(this, message);
            }
        }
    }
}
