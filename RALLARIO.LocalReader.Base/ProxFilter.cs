using System;
using RALLARIO.XmlLoadSave;

namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// Cuts the card number out of the raw number a prox reader sends: when enabled, BitCount bits
    /// starting at bit FirstBit (bit 0 is the lowest) are kept. Example: a 26-bit Wiegand number
    /// with FirstBit 1 and BitCount 16 gives the 16-bit card number without facility code and
    /// parity bits.
    /// </summary>
    public class ProxFilter : XmlLoadSave.XmlLoadSave
    {
        private bool _enabled;
        private int _firstBit;
        private int _bitCount = 64;

        [XmlSerializable]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Lowest bit kept (0-63)
        /// </summary>
        [XmlSerializable]
        public int FirstBit
        {
            get { return _firstBit; }
            set { _firstBit = value; }
        }

        /// <summary>
        /// Number of bits kept (1-64)
        /// </summary>
        [XmlSerializable]
        public int BitCount
        {
            get { return _bitCount; }
            set { _bitCount = value; }
        }

        public string ConfigurationInfo
        {
            get
            {
                if (!_enabled)
                {
                    return "Filter = off";
                }
                return string.Format("Filter = bits {0}-{1}", _firstBit, _firstBit + _bitCount - 1);
            }
        }

        /// <summary>
        /// Returns the filtered number, or the number unchanged when the filter is not enabled
        /// </summary>
        public ulong Convert(ulong value)
        {
            if (!_enabled)
            {
                return value;
            }
            ulong shifted = _firstBit >= 64 ? 0 : value >> _firstBit;
            return _bitCount >= 64 ? shifted : shifted & ((1UL << _bitCount) - 1);
        }
    }

    /// <summary>
    /// CrossPoint cards send their 24-bit number with its bits in reverse order behind a 16-bit
    /// marker (0x0F00 or 0x0100). Example: 0x0F00800000 gives 1.
    /// </summary>
    public static class CrossPointFilter
    {
        public static ulong Descramble(ulong value)
        {
            ulong result = 0;
            for (int i = 0; i < 24; i++)
            {
                if ((value & (1UL << i)) != 0)
                {
                    result |= 1UL << (23 - i);
                }
            }
            return result;
        }
    }
}
