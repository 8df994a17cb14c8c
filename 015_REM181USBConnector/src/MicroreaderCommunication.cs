using System;
using System.Collections.Generic;

namespace REM181USBConnector
{
    /// <summary>
    /// Key operation commands and the raw form of their values. The TCP frames and the reader's
    /// lines use control bytes (0x02, 0x03, 0x04, CR) as markers, so the command and every value
    /// travel as upper-case hex text, two characters per byte: bytes {0x0A, 0xFF} are the ASCII
    /// text "0AFF", command ReleaseAPSKey is "05".
    /// </summary>
    public static class MicroreaderCommunication
    {
        /// <summary>
        /// Key operation commands; the value is the command byte on the wire
        /// </summary>
        public enum CommandType : byte
        {
            GetMifareInFieldStatus = 0x00,
            WriteAPSKeyData = 0x01,
            WriteAPSKeyDataCtrl = 0x02,
            CheckDataInMemory = 0x03,
            CheckDataInMemoryCtrl = 0x04,
            ReleaseAPSKey = 0x05,
            ReleaseAPSKeyCtrl = 0x06,
            UnSupported = 0xFF
        }

        /// <summary>
        /// Bytes to their hex text, e.g. {0x0A, 0xFF} gives the ASCII bytes of "0AFF"
        /// </summary>
        public static byte[] GetCommandDataToRaw(byte[] data)
        {
            List<byte> raw = new List<byte>();
            foreach (byte b in data)
            {
                foreach (char c in b.ToString("X2"))
                {
                    raw.Add((byte)c);
                }
            }
            return raw.ToArray();
        }

        /// <summary>
        /// The command byte as its two hex characters, e.g. 0x05 gives "05"
        /// </summary>
        public static byte[] GetCommandTypeToRaw(byte command)
        {
            return GetCommandDataToRaw(new byte[] { command });
        }

        /// <summary>
        /// Hex text back to bytes. Decoding stops at the first pair that is not two hex digits,
        /// so the NUL padding of a fixed-size zone ends the value: "A1B2" followed by NULs gives
        /// {0xA1, 0xB2}.
        /// </summary>
        public static byte[] GetDataFromRaw(byte[] raw)
        {
            List<byte> data = new List<byte>();
            for (int i = 0; i + 1 < raw.Length; i += 2)
            {
                char high = (char)raw[i], low = (char)raw[i + 1];
                if (!Uri.IsHexDigit(high) || !Uri.IsHexDigit(low))
                {
                    break;
                }
                data.Add((byte)(Uri.FromHex(high) * 16 + Uri.FromHex(low)));
            }
            return data.ToArray();
        }

        /// <summary>
        /// Two hex characters naming one of the commands give that command; anything else
        /// (another value, other characters, another length) gives UnSupported.
        /// </summary>
        public static CommandType GetCommandTypeFromRaw(byte[] raw)
        {
            byte[] value = GetDataFromRaw(raw);
            if (raw.Length == 2 && value.Length == 1 && Enum.IsDefined(typeof(CommandType), value[0]))
            {
                return (CommandType)value[0];
            }
            return CommandType.UnSupported;
        }
    }
}
