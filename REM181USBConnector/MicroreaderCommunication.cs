using System;
using System.Globalization;
using System.Text;

namespace REM181USBConnector
{
    /// <summary>
    /// Key operation commands and the raw form of their values in the TCP frames. The command
    /// travels as its two upper-case hex characters (ReleaseAPSKey is "05"); the UID and the data
    /// travel as their own bytes, unchanged.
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
        /// The bytes as they travel: unchanged, at the same length
        /// </summary>
        public static byte[] GetCommandDataToRaw(byte[] data)
        {
            return (byte[])data.Clone();
        }

        /// <summary>
        /// The command byte as its two hex characters, e.g. 0x05 gives "05"
        /// </summary>
        public static byte[] GetCommandTypeToRaw(byte command)
        {
            return Encoding.ASCII.GetBytes(command.ToString("X2"));
        }

        /// <summary>
        /// The bytes as they came: unchanged, at the same length (a UID zone keeps its zero bytes)
        /// </summary>
        public static byte[] GetDataFromRaw(byte[] raw)
        {
            return (byte[])raw.Clone();
        }

        /// <summary>
        /// Two hex characters naming one of the commands give that command; anything else
        /// (another value, other characters, another length) gives UnSupported.
        /// </summary>
        public static CommandType GetCommandTypeFromRaw(byte[] raw)
        {
            byte value;
            if (raw.Length == 2 && byte.TryParse(Encoding.ASCII.GetString(raw), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)
                && Enum.IsDefined(typeof(CommandType), value))
            {
                return (CommandType)value;
            }
            return CommandType.UnSupported;
        }
    }
}
