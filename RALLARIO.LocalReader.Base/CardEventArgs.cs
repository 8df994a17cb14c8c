using System;

namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// Card types the readers report. The value travels to TCP clients as the frame's attribute.
    /// </summary>
    public enum CardTypes
    {
        Undefined = 0,
        Any = 1,
        HID = 2,
        HID_26bit = 3,
        HID_SEOS = 4,
        HID125k = 5,
        HID125k_Ex = 6,
        HID13MHz = 7,
        iClass = 8,
        Mifare = 9,
        EM = 10,
        Em410x = 11,
        CrossPoint = 12,
        Access4C = 13,
        LegicPDC = 14,
        SecurTag = 15,
        TFCard = 16,
        TF_EXACT_FORMAT_ISO = 17,
        TF_EXACT_FORMAT_WIEGAND = 18,
        MREM21 = 19,
        MREM21MIFARE = 20,
        MREM21iCLASS = 21,
        MagStripe32bit = 22,
        MagStripe48bit = 23,
        OmnikeyBarcode = 24,
        OCR31EurPassport = 4106
    }

    /// <summary>
    /// Card read event data
    /// </summary>
    public class CardEventArgs : EventArgs
    {
        private CardTypes _cardType = CardTypes.Undefined;
        private ulong _cardId;
        private byte[] _ocrData = new byte[0];

        public CardEventArgs()
        {
        }

        public CardEventArgs(CardTypes cardType, ulong cardId)
        {
            _cardType = cardType;
            _cardId = cardId;
        }

        public CardTypes CardType
        {
            get { return _cardType; }
            set { _cardType = value; }
        }

        public ulong CardId
        {
            get { return _cardId; }
            set { _cardId = value; }
        }

        /// <summary>
        /// The card number as upper-case hex text, e.g. 0xA1B2 gives "A1B2"
        /// </summary>
        public string CardString
        {
            get { return _cardId.ToString("X"); }
        }

        /// <summary>
        /// Text of a read document (OCR readers), lines ended by CR
        /// </summary>
        public byte[] OcrData
        {
            get { return _ocrData; }
            set { _ocrData = value; }
        }
    }
}
