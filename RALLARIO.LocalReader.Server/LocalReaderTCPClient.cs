/*
 * Wraps one accepted TCP socket for the local reader server. It sends card reads and Mifare
 * operation results to the peer as framed byte messages, and turns frames received from the peer
 * into Mifare requests raised through an event. Receiving starts in the constructor and keeps
 * going through ReadCallBack, which starts the next receive after each non-empty read into one
 * shared buffer. A failed card send, a failed receive, a zero-byte read or Close sets the closed
 * flag, which the owner polls through SocketClosed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using REM181USBConnector;
using RALLARIO.LocalReader.Base;

namespace RALLARIO.LocalReader.Server
{
    public class LocalReaderTCPClient
    {
        private Socket _socket;
        private Boolean _socketClosed;
        /// <summary>
        /// Every receive writes into this one buffer from index 0. This works because only one
        /// receive is pending at a time: ReadCallBack finishes parsing before it starts the next
        /// one. Each read is parsed on its own.
        /// </summary>
        private byte[] _buffer = new byte[8192];
        private EndPoint _remoteEndPoint;
        

        /// <summary>
        /// Raised from ReadCallBack, so handlers run on the thread that completes the receive, not
        /// on the thread that created the client.
        /// </summary>
        public event OnMifareOperationRequest OnMifareRequest;
              
        /// <summary>
        /// command is the parsed CommandType cast to a byte. UID and data have already been
        /// converted by GetDataFromRaw.
        /// </summary>
        public delegate void OnMifareOperationRequest(object sender, byte command, byte[] UID, byte[] data);

        public Boolean SocketClosed
        {
            get { return _socketClosed; }
        }

        public EndPoint LocalEndpoint
        {
            get
            {
                if (_socket != null && _socket.LocalEndPoint != null)
                {
                    return _socket.LocalEndPoint;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The peer read when the client was accepted: Mono's socket throws for RemoteEndPoint
        /// once it is shut down, and the disconnect is still reported with it.
        /// </summary>
        public EndPoint RemoteEndPoint
        {
            get
            {
                return _remoteEndPoint;
            }
        }

        public LocalReaderTCPClient(Socket socket)
        {
            _socket = socket;
            _remoteEndPoint = socket.RemoteEndPoint;
            // The socket is passed as the async state, and ReadCallBack gets it back from
            // AsyncState.
            _socket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), socket);
        }

        public void Close()
        {
            // The flag is set before shutting down, so pollers see the client as closed even if
            // Shutdown or Close throws. Shutdown is skipped on a socket that is no longer
            // connected.
            _socketClosed = true;

            if (_socket.Connected)
                _socket.Shutdown(SocketShutdown.Both);
            _socket.Close();
        }

        public void AddCardEvent(CardEventArgs e)
        {
            try
            {
                byte[] ResultBytes;

                //if OCR label event create an array with prefix + ocr data + suffix 
                // also add 0x0a character to the end of 0x0d character
                if (e.CardType == CardTypes.OCR31EurPassport) //OCR label data
                {
                    // OCR frame example: OcrData {'A', 0x0D, 'B'} becomes {0x02, 'A', 0x0D, 0x0A,
                    // 'B', 0x03}.
                    List<byte> resultBytesList = new List<byte>();
                    resultBytesList.Add(0x02);//prefix

                    //add ascii ocr data
                    for (int i = 0; i < e.OcrData.Length; i++) 
                    {
                        if (e.OcrData[i] == 0x0d)
                        {
                            resultBytesList.Add(e.OcrData[i]);
                            resultBytesList.Add(0x0a);
                        }
                        else
                        {
                            resultBytesList.Add(e.OcrData[i]);
                        }
                    }

                    resultBytesList.Add(0x03);//suffix

                    ResultBytes = resultBytesList.ToArray();
                    
                }
                else
                {
                    // The frame is 0x01, then four ASCII hex digits of the card type's low 16
                    // bits, then 0x02, the card string, and 0x03 at the end. That is seven bytes
                    // more than the string.
                    ResultBytes = new byte[e.CardString.Length + 7]; //prefix attribute

                    ResultBytes[0] = 0x01;

                    byte[] cardType = BitConverter.GetBytes((int)e.CardType);


                    // On a little-endian machine cardType[0] is the low byte, so the high byte is
                    // written first. For example, a type value of 0x012C gives "012C", and a card
                    // string "AB" gives 01 '0' '1' '2' 'C' 02 'A' 'B' 03. Bits above 16 are not
                    // sent.
                    string attrStr = cardType[1].ToString("X2") + cardType[0].ToString("X2");

                    for (int i = 0; i < attrStr.Length; i++)
                        ResultBytes[i + 1] = (byte)attrStr[i];

                    ResultBytes[5] = 0x02; //suffix attribute

                    ResultBytes[ResultBytes.Length - 1] = 0x03; //suffix

                    //add data
                    for (int i = 0; i < e.CardString.Length; i++)
                        ResultBytes[i + 6] = (byte)e.CardString[i];
                }
                // A send failure marks the client closed, so the server drops it.
                _socket.Send(ResultBytes);
            }
            catch (Exception)
            {
                _socketClosed = true;
            }
        }

        public void AddMifareOperationResult(MifareCommandData e)
        {
            try
            {
                // Frame layout: 0x02, raw UID, 0x03, raw command, raw data, 0x04. This is the same
                // layout ReadCallBack parses. Errors here are swallowed and do not set the closed
                // flag, unlike in AddCardEvent.
                List<byte> resultBytesList = new List<byte>() { 0x02 }; //attr
                resultBytesList.AddRange(MicroreaderCommunication.GetCommandDataToRaw(e.CardData));//uid
                resultBytesList.Add(0x03);//end uid
                resultBytesList.AddRange(MicroreaderCommunication.GetCommandTypeToRaw(e.Command)); //command
                resultBytesList.AddRange(MicroreaderCommunication.GetCommandDataToRaw(e.CommandData));//data
                resultBytesList.Add(0x04);//end data

                byte[] resultBytes = resultBytesList.ToArray();

                if ((_socket != null) && (_socket.Connected))
                    _socket.Send(resultBytes);
            }
            catch (Exception)
            {

            }
        }
        
        /// <summary>
        /// Parses one read as a single request frame. If it is valid, the request is raised through
        /// OnMifareRequest, and then the next receive is started.
        /// </summary>
        private void ReadCallBack(IAsyncResult asyncResult)
        {
            Socket currentSocket = null;

            try
            {
                currentSocket=(Socket) asyncResult.AsyncState;

                if (currentSocket.Connected)
                {

                    // A zero byte count means the peer closed the connection, so the socket is
                    // shut down and flagged closed without receiving again; the server closes it
                    // when it drops the client.
                    int byteCount = currentSocket.EndReceive(asyncResult);

                    if (byteCount > 0)
                    {
                        // Fixed limits are 2 command bytes, 256 data bytes and 16 UID bytes. Going
                        // past the UID or data limit sets frameTooLong, and the frame is dropped.
                        byte[] command = new byte[2];
                        byte[] data = new byte[256];
                        byte[] uid = new byte[16];

                        // State machine: 0x02 opens the UID zone. 0x03 ends it and opens the
                        // command zone. The first two bytes after 0x03 are the command, and every
                        // later byte is data until 0x04. Marker bytes are checked first, so they
                        // are never stored as content, and bytes before any marker are ignored.
                        // Example: 02 A1 B2 03 C1 C2 D1 04 gives uid {A1, B2, then zeros}, command
                        // {C1, C2} and data {D1}.
                        bool attrZone = false,
                             commandFinisced = false,
                             commandZone = false,
                             dataZone = false,
                             frameTooLong = false;

                        int commandIndex = 0,
                            dataIndex = 0,
                            uidIndex = 0;

                        for (int i = 0; i < byteCount; i++)
                        {
                            // Once 0x04 has been seen, the rest of the read is ignored.
                            if (commandFinisced)
                                break;

                            if (_buffer[i] == 0x02)
                            {
                                attrZone = true;
                                continue;
                            }
                            else if (_buffer[i] == 0x04)
                            {
                                // Data is trimmed to the bytes actually received, and 0x04 with no
                                // data gives an empty array. The UID is not trimmed, so it keeps
                                // its trailing zeros.
                                if (dataIndex > 0)
                                {
                                    byte[] tmpData = new byte[dataIndex];

                                    Array.Copy(data, tmpData, tmpData.Length);
                                    data = tmpData;
                                }
                                else
                                    data = new byte[0];

                                commandFinisced = true;
                                continue;
                            }
                            else if (_buffer[i] == 0x03)
                            {
                                commandZone = true;
                                attrZone = false;
                                continue;
                            }
                            

                            if (attrZone)
                            {
                                if (uidIndex >= uid.Length)
                                {
                                    frameTooLong = true;
                                    break;
                                }

                                uid[uidIndex] = _buffer[i];
                                uidIndex++;

                                continue;

                            }
                            else if (commandZone && !dataZone)
                            {
                                command[commandIndex] = _buffer[i];
                                commandIndex++;

                                // After the second command byte, dataZone is set. Every later
                                // non-marker byte then goes to data, even if another 0x03 arrives.
                                if (commandIndex > 1)
                                    dataZone = true;
                            }
                            else if (dataZone)
                            {
                                if (dataIndex >= data.Length)
                                {
                                    frameTooLong = true;
                                    break;
                                }

                                data[dataIndex] = _buffer[i];
                                dataIndex++;

                                continue;
                            }

                        }

                        // A frame that is too long raises no event, but receiving still continues
                        // below.
                        if (!frameTooLong)
                        {
                            MicroreaderCommunication.CommandType commandType = MicroreaderCommunication.GetCommandTypeFromRaw(command);
                            byte[] dataBytes = MicroreaderCommunication.GetDataFromRaw(data);
                            byte[] uidBytes = MicroreaderCommunication.GetDataFromRaw(uid);

                            // Frames with a command GetCommandTypeFromRaw does not recognise are
                            // dropped without a reply.
                            if (commandType != MicroreaderCommunication.CommandType.UnSupported)
                            {
                                if (OnMifareRequest != null)
                                {
                                    OnMifareRequest(this, (byte)commandType, uidBytes, dataBytes);
                                }
                            }
                        }


                        // The next receive starts only after parsing, so the shared buffer is not
                        // overwritten while it is still being read.
                        currentSocket.BeginReceive(this._buffer, 0, this._buffer.Length, SocketFlags.None,
                            new AsyncCallback(this.ReadCallBack), currentSocket);
                    }
                    else
                    {
                        currentSocket.Shutdown(SocketShutdown.Both);
                        _socketClosed = true;

                    }
                }

            }
            catch (Exception)
            {
                // A failed receive, such as a reset connection, ends the client as well.
                _socketClosed = true;
            }
        }
   
                
    }
}
