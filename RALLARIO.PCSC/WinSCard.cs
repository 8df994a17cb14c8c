using System;
using System.Runtime.InteropServices;

namespace RALLARIO.PCSC
{
    /// <summary>
    /// PC/SC scope of the resource manager context
    /// </summary>
    public enum SCOPE
    {
        User = 0,
        Terminal = 1,
        System = 2
    }

    /// <summary>
    /// The PC/SC calls of winscard.dll. Under Mono RALLARIO.PCSC.dll.config maps them to pcsclite,
    /// whose DWORD and LONG are the size of a pointer on 64-bit Linux, so those values are IntPtr
    /// here and the structures follow pcsclite's layout. Results are read as int: the error codes
    /// (0x8010xxxx) fit in the low 32 bits.
    /// </summary>
    internal static class WinSCard
    {
        public const int SCARD_S_SUCCESS = 0;
        public const int SCARD_E_TIMEOUT = unchecked((int)0x8010000A);
        public const int SCARD_E_NO_READERS_AVAILABLE = unchecked((int)0x8010002E);
        public const int SCARD_SHARE_SHARED = 2;
        public const int SCARD_PROTOCOL_T0_T1 = 3;
        public const int SCARD_LEAVE_CARD = 0;
        public const int SCARD_STATE_UNAWARE = 0;
        public const int SCARD_STATE_PRESENT = 0x20;
        public const int SCARD_STATE_MUTE = 0x200;

        [StructLayout(LayoutKind.Sequential)]
        public struct SCARD_READERSTATE
        {
            public IntPtr szReader;
            public IntPtr pvUserData;
            public IntPtr dwCurrentState;
            public IntPtr dwEventState;
            public IntPtr cbAtr;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 33)]
            public byte[] rgbAtr;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCARD_IO_REQUEST
        {
            public IntPtr dwProtocol;
            public IntPtr cbPciLength;
        }

        [DllImport("winscard.dll")]
        public static extern int SCardEstablishContext(IntPtr dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);

        [DllImport("winscard.dll")]
        public static extern int SCardReleaseContext(IntPtr hContext);

        [DllImport("winscard.dll", CharSet = CharSet.Ansi)]
        public static extern int SCardListReaders(IntPtr hContext, string mszGroups, byte[] mszReaders, ref IntPtr pcchReaders);

        [DllImport("winscard.dll", CharSet = CharSet.Ansi)]
        public static extern int SCardGetStatusChange(IntPtr hContext, IntPtr dwTimeout, ref SCARD_READERSTATE rgReaderStates, IntPtr cReaders);

        [DllImport("winscard.dll", CharSet = CharSet.Ansi)]
        public static extern int SCardConnect(IntPtr hContext, string szReader, IntPtr dwShareMode, IntPtr dwPreferredProtocols, out IntPtr phCard, out IntPtr pdwActiveProtocol);

        [DllImport("winscard.dll")]
        public static extern int SCardTransmit(IntPtr hCard, ref SCARD_IO_REQUEST pioSendPci, byte[] pbSendBuffer, IntPtr cbSendLength, IntPtr pioRecvPci, byte[] pbRecvBuffer, ref IntPtr pcbRecvLength);

        [DllImport("winscard.dll")]
        public static extern int SCardDisconnect(IntPtr hCard, IntPtr dwDisposition);

        /// <summary>
        /// Throws when a call did not succeed, e.g. "SCardGetStatusChange: 0x80100009"
        /// </summary>
        public static void Check(int result, string call)
        {
            if (result != SCARD_S_SUCCESS)
            {
                throw new Exception(string.Format("{0}: 0x{1:X8}", call, result));
            }
        }
    }
}
