/*
 * Connects to a card reader over TCP, turns its text messages into card events, and raises
 * DoLineRestart when the line fails. Open starts an asynchronous connect whose callback chains
 * receives, and each receive appends its bytes to a shared text buffer under _receiveLock. A
 * polling thread running Loop takes terminated messages off that buffer, decodes the card id and
 * type, applies the filter and raises OnCard. Close stops that thread through the _stop/_stopped
 * handshake, then closes the socket.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace IDReaderTCPConnector
{
	public class IDReaderTCPConnector : XmlLoadSave, ILocalReader
	{
		private IPAddress _ipAddress = IPAddress.Loopback;
		private int _ipPort = 10777;

		private bool _restartRequested = false;

		private IDReaderTCPConnectorSettingControl _settingControl = null;

		private Thread _thread;
		/// <summary>
		/// Close sets _stop; Loop answers by setting _stopped and returning.
		/// </summary>
		private bool _stop;
		private bool _stopped;
		private Socket _socket;
		/// <summary>
		/// May be null when passed to the second constructor; Loop and ConfigurationInfo both check
		/// for that.
		/// </summary>
		private ProxFilter _filter;

		public bool RestartRequested
		{
			get { return _restartRequested; }
			set { _restartRequested = value; }
		}

		public Bitmap Miniature
		{
			get
			{
				return global::IDReaderTCPConnector.Properties.Resources.access_7c_16x16;
			}
		}

		[XmlSerializable]
		public IPAddress IPAddress
		{
			get { return _ipAddress; }
			set { _ipAddress = value; }
		}

		[XmlSerializable]
		public int IPPort
		{
			get { return _ipPort; }
			set { _ipPort = value; }
		}

		public string ConfigurationInfo
		{
			get { return $"IPAddress = {_ipAddress}, IPPort = {_ipPort}, {_filter?.ConfigurationInfo}"; }
		}

		public Control SettingControl
		{
			get
			{
				if (_settingControl == null)
				{
					_settingControl = new IDReaderTCPConnectorSettingControl(this);
				}

				return _settingControl;
			}
		}

		public bool ProxFilterAllowed
		{
			get
			{
				return true;
			}
		}

		public string Text
		{
			get
			{
				return "Access 7C2 (TCP/IP)";
			}
		}

		[XmlSerializable]
		public ProxFilter Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}

		public event CardReadEventHandler OnCard;
		public event EventHandler DoLineRestart;
		public event MessageEventHandler OnMessage;

		/// <summary>
		/// Keeps loopback and port 10777 and creates a filter, so Filter starts non-null on this
		/// path.
		/// </summary>
		public IDReaderTCPConnector()
		{
			_filter = new ProxFilter();
		}

		public IDReaderTCPConnector(IPAddress readerIPAddress, int readerIPPort, ProxFilter filter)
		{
			_ipAddress = readerIPAddress;
			_ipPort = readerIPPort;
			_filter = filter;
		}

		public void Open()
		{
			_stop = false;
			_stopped = false;
			_lastContact = DateTime.Now;

			_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			_socket.Blocking = false;
			// The socket is passed as state, so the callbacks work on the socket created by this
			// call.
			_socket.BeginConnect(new IPEndPoint(_ipAddress, _ipPort), new AsyncCallback(ConnectCallBack), _socket);

			_thread = new Thread(Loop);
			_thread.Name = "TF.MicroReaderServer.ReaderClientThread";
			_thread.Start();
		}


		/// <summary>
		/// Waits up to 5000 ms, polling every 10 ms, for Loop to acknowledge _stop, then aborts the
		/// thread either way and shuts down the socket.
		/// </summary>
		public void Close()
		{
			try
			{
				_stop = true;
				DateTime waitUntilTime = DateTime.Now.AddMilliseconds(5000);
				while (!_stopped && DateTime.Now < waitUntilTime)
				{
					Thread.Sleep(10);
				}

				_stop = false;
				_stopped = false;
				if (_thread != null)
				{
					lock (_thread)
					{
						_thread.Abort();
						_thread = null;
					}
				}
			}
			catch
			{
			}
			finally
			{
				_thread = null;
			}

			try
			{
				if (_socket != null)
				{
					lock (_socket)
					{
						// Shutdown runs only on a connected socket; _socket is cleared even if
						// closing throws.
						if (_socket.Connected)
						{
							_socket.Shutdown(SocketShutdown.Both);
						}
						_socket.Close();
					}
				}
			}
			finally
			{
				_socket = null;
			}

			_stop = false;
			_stopped = false;
		}


		/// <summary>
		/// Receive buffer for the socket; ReadCallBack copies it out before posting the next
		/// receive, so only one receive uses it at a time.
		/// </summary>
		byte[] buf = new byte[8192];
		string receiveBuffer = string.Empty;
		readonly object _receiveLock = new object();
		/// <summary>
		/// Loop sends a keep-alive 30 seconds after this time.
		/// </summary>
		DateTime _lastContact = DateTime.Now;

		/// <summary>
		/// Polls every 20 ms and takes at most one message per pass, and only while more than 23
		/// characters are buffered, so a shorter buffer waits for more data.
		/// </summary>
		private void Loop()
		{
			while (_thread.IsAlive)
			{
				if (receiveBuffer.Length > 23)
				{
					CardEventArgs cardEvent = null;

					string receivedMessage = string.Empty;

					lock (_receiveLock)
					{
						// The terminator is LF then CR, in that order; a CR LF pair does not
						// match.
						int messageEnd = receiveBuffer.IndexOf("\n\r", StringComparison.InvariantCulture);
						if (messageEnd >= 0)
						{
							receivedMessage = receiveBuffer.Substring(0, messageEnd);
							// The message is removed with its terminator, whatever its length.
							receiveBuffer = receiveBuffer.Remove(0, messageEnd + 2);
						}
					}

					// Characters 1 to 16 must be hex digits; another message gives no card.
					if (receivedMessage.Length == 25 && receivedMessage.Substring(1, 16).All(Uri.IsHexDigit))
					{
						cardEvent = new CardEventArgs();

						// Characters 1 to 16 hold eight hex pairs, least significant first, and the
						// loop reads them in reverse order: "0102030405060708" gives 0x0807060504030201.
						string cardNumber = receivedMessage.Substring(1, 16);

						for (int i = 8; i > 0; i--)
						{
							cardEvent.CardId = (cardEvent.CardId << 8) + Convert.ToByte(cardNumber.Substring(i * 2 - 2, 2), 16);
						}

						// Index 22 selects the type; any other character leaves CardType at its
						// default.
						switch (receivedMessage[22])
						{
							case '1':
								cardEvent.CardType = CardTypes.TF_EXACT_FORMAT_ISO;
								break;

							case '2':
								cardEvent.CardType = CardTypes.HID_SEOS;
								break;

							case '3':
								cardEvent.CardType = CardTypes.TF_EXACT_FORMAT_WIEGAND;
								break;

							case '4':
								cardEvent.CardType = CardTypes.HID;
								break;
						}

						if (_filter != null)
						{
							cardEvent.CardId = _filter.Convert(cardEvent.CardId);
						}

						OnCard?.Invoke(this, cardEvent);
					}

					// Any pass with more than 23 buffered characters counts as contact, whether or
					// not a card was decoded.
					_lastContact = DateTime.Now;
				}
				else if (_lastContact.AddSeconds(30) < DateTime.Now)
				{
					// The clock is reset before sending one zero byte, so a failing send raises
					// DoLineRestart at most every 30 seconds.
					try
					{
						_lastContact = DateTime.Now;
						_socket.Send(new byte[1]);
					}
					catch
					{
						DoLineRestart?.Invoke(this, EventArgs.Empty);
					}
				}
				// Close sees _stopped only after the current pass, including any OnCard handler,
				// finishes.
				if (_stop)
				{
					_stopped = true;
					return;
				}
				Thread.Sleep(20);
			}
		}

		/// <summary>
		/// On success posts the first receive; otherwise asks the owner to restart the line.
		/// </summary>
		void ConnectCallBack(IAsyncResult asyncResult)
		{
			Socket socket = (Socket)asyncResult.AsyncState;

			try
			{
				if (socket.Connected)
				{
					socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), socket);
				}
				else
				{
					DoLineRestart?.Invoke(this, EventArgs.Empty);
				}
			}
			catch
			{
				DoLineRestart?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each byte becomes one char of the same numeric value, e.g. bytes 0x41 0x0A give "A\n". A
		/// read of 0 bytes, a dropped connection or any exception raises DoLineRestart instead of
		/// posting another receive.
		/// </summary>
		void ReadCallBack(IAsyncResult asyncResult)
		{
			Socket socket = (Socket)asyncResult.AsyncState;

			try
			{
				if (socket.Connected)
				{
					int read = socket.EndReceive(asyncResult);

					if (read > 0)
					{
						string line = string.Empty;

						for (int i = 0; i < read; i++)
						{
							line += ((char)buf[i]).ToString();
						}

						lock (_receiveLock)
						{
							receiveBuffer += line;
						}

						socket.BeginReceive(buf, 0, buf.Length, SocketFlags.None, new AsyncCallback(ReadCallBack), socket);
					}
					else
					{
						DoLineRestart?.Invoke(this, EventArgs.Empty);
					}
				}
				else
				{
					DoLineRestart?.Invoke(this, EventArgs.Empty);
				}
			}
			catch (Exception)
			{
				DoLineRestart?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
