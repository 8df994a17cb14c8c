// Stand-in for a contactless card on a PC/SC reader (no card hardware here). It connects to the
// virtual reader of vsmartcard's vpcd driver in pcscd and answers as a card with the ATR and UID
// given on the command line:
//   mono VirtualCard.exe <ATR hex> <UID hex> [port, default 35963 = reader "Virtual PCD 00 00"]
// The card is on the reader while the program runs and leaves it when the program ends.
// vpcd protocol: each message is a 2-byte big-endian length and the payload. A one-byte 0x04 asks
// for the ATR; other one-byte values are power off/on/reset (no answer). A longer payload is an
// APDU: GET DATA (FF CA 00 00) gives the UID and 90 00, anything else 6D 00.
using System;
using System.IO;
using System.Net.Sockets;

namespace VirtualCard
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: VirtualCard <ATR hex> <UID hex> [port]");
                return 2;
            }
            byte[] atr = FromHex(args[0]);
            byte[] uid = FromHex(args[1]);
            int port = args.Length > 2 ? int.Parse(args[2]) : 35963;
            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                NetworkStream stream = client.GetStream();
                byte[] message;
                while ((message = Receive(stream)) != null)
                {
                    if (message.Length == 1)
                    {
                        if (message[0] == 0x04)
                        {
                            Send(stream, atr);
                        }
                    }
                    else if (message.Length >= 4 && message[0] == 0xFF && message[1] == 0xCA && message[2] == 0x00 && message[3] == 0x00)
                    {
                        byte[] response = new byte[uid.Length + 2];
                        uid.CopyTo(response, 0);
                        response[uid.Length] = 0x90;
                        Send(stream, response);
                    }
                    else
                    {
                        Send(stream, new byte[] { 0x6D, 0x00 });
                    }
                }
            }
            return 0;
        }

        static byte[] Receive(Stream stream)
        {
            byte[] header = ReadExactly(stream, 2);
            return header == null ? null : ReadExactly(stream, (header[0] << 8) | header[1]);
        }

        static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int done = 0; done < count;)
            {
                int read = stream.Read(buffer, done, count - done);
                if (read <= 0)
                {
                    return null;
                }
                done += read;
            }
            return buffer;
        }

        static void Send(Stream stream, byte[] payload)
        {
            byte[] message = new byte[payload.Length + 2];
            message[0] = (byte)(payload.Length >> 8);
            message[1] = (byte)payload.Length;
            payload.CopyTo(message, 2);
            stream.Write(message, 0, message.Length);
        }

        static byte[] FromHex(string text)
        {
            text = text.Replace(" ", "").Replace(":", "");
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
