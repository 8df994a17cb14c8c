using System;
using System.Collections.Generic;
using System.Globalization;
using RALLARIO.XmlLoadSave;

namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// What the window program does with a read card, saved with the server configuration
    /// </summary>
    public class IDMicroreaderServer2ApplicationSetting : XmlLoadSave.XmlLoadSave
    {
        private bool _copyToClipboard;
        private bool _startAndMinimize;
        private bool _sendKeys;
        private bool _fitLengthEnabled;
        private int _fitLength = 8;
        private bool _appendLeadingZeros;
        private bool _appendCharacrersEnabled;
        private string _prefix = string.Empty;
        private string _suffix = string.Empty;
        private List<char> _prefixChars = new List<char>();
        private List<char> _suffixChars = new List<char>();
        private bool _interpretDataInDecimalFormat;
        private string _lastTFCFGFileName = string.Empty;

        [XmlSerializable]
        public bool CopyToClipboard
        {
            get { return _copyToClipboard; }
            set { _copyToClipboard = value; }
        }

        [XmlSerializable]
        public bool StartAndMinimize
        {
            get { return _startAndMinimize; }
            set { _startAndMinimize = value; }
        }

        [XmlSerializable]
        public bool SendKeys
        {
            get { return _sendKeys; }
            set { _sendKeys = value; }
        }

        [XmlSerializable]
        public bool FitLengthEnabled
        {
            get { return _fitLengthEnabled; }
            set { _fitLengthEnabled = value; }
        }

        /// <summary>
        /// Code length, 1-16
        /// </summary>
        [XmlSerializable]
        public int FitLength
        {
            get { return _fitLength; }
            set { _fitLength = value; }
        }

        [XmlSerializable]
        public bool AppendLeadingZeros
        {
            get { return _appendLeadingZeros; }
            set { _appendLeadingZeros = value; }
        }

        [XmlSerializable]
        public bool AppendCharacrersEnabled
        {
            get { return _appendCharacrersEnabled; }
            set { _appendCharacrersEnabled = value; }
        }

        /// <summary>
        /// Prefix as hex bytes separated by commas or semicolons, e.g. "0D,0A"
        /// </summary>
        [XmlSerializable]
        public string Prefix
        {
            get { return _prefix; }
            set
            {
                _prefix = value;
                _prefixChars = ParseChars(value);
            }
        }

        /// <summary>
        /// Suffix as hex bytes separated by commas or semicolons, e.g. "0D,0A"
        /// </summary>
        [XmlSerializable]
        public string Suffix
        {
            get { return _suffix; }
            set
            {
                _suffix = value;
                _suffixChars = ParseChars(value);
            }
        }

        /// <summary>
        /// Characters the Prefix text gives
        /// </summary>
        public List<char> PrefixChars
        {
            get { return _prefixChars; }
        }

        /// <summary>
        /// Characters the Suffix text gives
        /// </summary>
        public List<char> SuffixChars
        {
            get { return _suffixChars; }
        }

        [XmlSerializable]
        public bool InterpretDataInDecimalFormat
        {
            get { return _interpretDataInDecimalFormat; }
            set { _interpretDataInDecimalFormat = value; }
        }

        [XmlSerializable]
        public string LastTFCFGFileName
        {
            get { return _lastTFCFGFileName; }
            set { _lastTFCFGFileName = value; }
        }

        /// <summary>
        /// "0D,0A" gives CR, LF. Text that is not a list of hex bytes gives no characters, as the
        /// setting control marks it invalid.
        /// </summary>
        private static List<char> ParseChars(string text)
        {
            List<char> chars = new List<char>();
            byte b;
            foreach (string s in (text ?? string.Empty).Split(",;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                if (!byte.TryParse(s, NumberStyles.HexNumber, null, out b))
                {
                    return new List<char>();
                }
                chars.Add((char)b);
            }
            return chars;
        }
    }
}
