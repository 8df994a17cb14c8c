/*
 * Accepts TCP connections on one port, keeps the accepted clients in a list, and relays queued
 * card events and Mifare operation results to every client whose socket is open. Open binds a
 * listening socket for each local IPv4 address plus one on loopback, or loopback alone when remote
 * connections are disabled. It starts asynchronous accepts and a background loop thread. Accepted
 * remote peers are checked against the allowed-address list. The loop drains the locked queues
 * that AddCardEvent and AddMifareOperation fill, broadcasts each item, and drops closed clients.
 * Close stops the loop and closes clients and listeners.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using RALLARIO.LocalReader.Base;
using System.Threading;

namespace RALLARIO.LocalReader.Server
{
	public class LocalReaderTCPServer
	{
		/// <summary>
		/// Built by Open with loopback always in the last slot; set to null by Close.
		/// </summary>
		private Socket[] _listeners = null;

		private System.Threading.Thread _thread = null;
		/// <summary>
		/// _stop asks the loop and the accept callback to finish; the loop sets _stopped on exit,
		/// and Close polls it.
		/// </summary>
		private bool _stop = false;
		private bool _stopped = false;

		/// <summary>
		/// Addresses other than loopback that are admitted in remote mode, matched exactly;
		/// AllowedClients hands out this list itself, so callers edit it in place, and accepts read
		/// it without a lock.
		/// </summary>
		private List<IPAddress> _allowedClients = new List<IPAddress>();
		/// <summary>
		/// Open reads it to choose what to bind, and each accept reads it to choose whether to
		/// filter, so a change while open alters filtering at once but binding only at the next
		/// Open.
		/// </summary>
		private bool _remoteConnectionsEnabled = true;

		public event OnMifareOperationRequest OnMifareRequest;
		public List<System.Net.IPAddress> AllowedClients
		{
			get { return this._allowedClients; }
		}

		public bool RemoteConnectionsEnabled
		{
			get { return _remoteConnectionsEnabled; }
			set { this._remoteConnectionsEnabled = value; }
		}
		public event EventHandler ClientsChanged;
		public event TCPClientEventHandler ClientConnected;
		public event TCPClientEventHandler ClientDisconnected;
		public event TCPServerListenEventHandler ServerListen;
		public event EndPointEventHandler ClientRejected;

		private int _port = 10777;
		private List<LocalReaderTCPClient> _clients = new List<LocalReaderTCPClient>();
		/// <summary>
		/// FIFO queues drained one item per loop pass.
		/// </summary>
		private List<CardEventArgs> _cardEvents = new List<CardEventArgs>();
		private List<MifareCommandData> _mifareOperationsArgs = new List<MifareCommandData>();

		public LocalReaderTCPServer(int port)
		{
			this._port = port;
		}
		public List<EndPoint> ConnectedClients
		{
			get
			{
				// A new list built under the clients lock, so later connects and disconnects don't
				// change what the caller holds; clients with no remote end point are left out.
				List<EndPoint> result = new List<EndPoint>();
				lock (this._clients)
				{
					EndPoint endPoint = null;
					foreach (LocalReaderTCPClient client in this._clients)
					{
						endPoint = client.RemoteEndPoint;
						if (endPoint != null)
						{
							result.Add(endPoint);
						}

					}
				}
				return result;
			}
		}
		public void Open()
		{
			this._stop = false;
			this._stopped = false;
			IPAddress[] localAddresses = null;
			try
			{
				// Only IPv4 addresses are kept because every listener socket is created as
				// InterNetwork.
				localAddresses = Dns.GetHostEntry(Environment.MachineName).AddressList;
				List<IPAddress> ipV4Addresses = new List<IPAddress>();
				for (int i = 0; i < localAddresses.Length; i++)
				{
					if (localAddresses[i].AddressFamily == AddressFamily.InterNetwork)
						ipV4Addresses.Add(localAddresses[i]);
				}
				localAddresses = ipV4Addresses.ToArray();
			}
			catch
			{
				throw;
			}
			if (localAddresses != null)
			{
				try
				{
					if (localAddresses.Length == 1 && localAddresses[0].Equals(IPAddress.Loopback))
					{
						this._listeners = new Socket[localAddresses.Length];
					}
					else
					{
						this._listeners = new Socket[localAddresses.Length + 1];
					}



					// Overrides the sizing above: only the loopback socket is made, and the empty
					// address array leaves the loop nothing else to bind.
					if (this._remoteConnectionsEnabled == false)
					{
						this._listeners = new Socket[1];
						localAddresses = new IPAddress[0];
					}
					for (int i = 0; i < this._listeners.Length; i++)
					{
						this._listeners[i] = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
						// The last index is the loopback slot, which is why the array has one
						// extra entry.
						if (i == this._listeners.Length - 1)
						{
							IPEndPoint endPoint = new IPEndPoint(IPAddress.Loopback, this._port);
							this._listeners[i].Bind(endPoint);
						}
						else
						{
							if (localAddresses[i].AddressFamily == AddressFamily.InterNetwork)
							{
								IPEndPoint endPoint = new IPEndPoint(localAddresses[i], this._port);
								this._listeners[i].Bind(endPoint);
							}
							else
							{
								this._listeners[i] = null;
							}
						}
						if (this._listeners[i] != null)
						{
							// Each socket keeps one outstanding accept, which OnConnectRequest
							// re-arms.
							this._listeners[i].Listen(2048);
							this._listeners[i].BeginAccept(new AsyncCallback(OnConnectRequest), this._listeners[i]);
						}
					}
					if (this.ServerListen != null)
					{
						this.ServerListen.Invoke(this, this._listeners);
					}
				}
				catch
				{
					throw;
				}
			}
			// Loop reads _thread in its own condition, so the field is assigned before Start.
			this._thread = new System.Threading.Thread(new ThreadStart(Loop));
			this._thread.Name = "RALLARIO.MicroReaderServer.ServerThread";
			this._thread.Start();

		}
		public void Close()
		{
			try
			{
				this._stop = true;
				// Waits up to 5 seconds in 10 ms steps for the loop to notice _stop; Abort only
				// matters if it has not finished by then.
				DateTime timeOut = DateTime.Now.AddMilliseconds(5000);
				while (this._stopped == false && DateTime.Now < timeOut)
				{
					Thread.Sleep(10);
				}
				if (this._thread != null)
				{
					lock (this._thread)
					{
						this._thread.Abort();
						this._thread = null;
					}
				}
			}
			catch
			{
			}
			finally
			{
				this._thread = null;
			}
			if (this._clients != null)
			{
				foreach (LocalReaderTCPClient client in this._clients)
				{
					client.Close();
				}
			}
			// _clients is emptied, not dropped, so a later Open takes clients again.
			this._clients.Clear();
			if (this._listeners != null)
			{
				// Each listener closes in its own try so one failure leaves the rest still to be
				// closed.
				for (int i = 0; i < this._listeners.Length; i++)
				{
					try
					{
						if (this._listeners[i] != null && this._listeners[i].Connected == true)
						{
							this._listeners[i].Shutdown(SocketShutdown.Both);
						}
						this._listeners[i].Close();
					}
					catch
					{

					}
				}
			}
			this._listeners = null;
			// Reset so a later Open starts from the same flag state as a new server.
			this._stop = false;
			this._stopped = false;
		}
		public void OnConnectRequest(IAsyncResult ar)
		{
			// An exception before BeginAccept, such as from EndAccept on a listener that Close has
			// closed, is swallowed and ends that listener's accept chain.
			try
			{
				// Once _stop is set no new accept is issued, so accepting ends.
				if (!this._stop)
				{
					Socket listener = (Socket)ar.AsyncState;
					Socket socket = listener.EndAccept(ar);
					// Re-armed before the checks and event handlers below, so they don't delay the
					// next connection on this listener.
					listener.BeginAccept(new AsyncCallback(OnConnectRequest), listener);

					bool allowed = false;

					if (this._remoteConnectionsEnabled)
					{
						System.Net.IPEndPoint endPoint = (System.Net.IPEndPoint)socket.RemoteEndPoint;

						if (System.Net.IPAddress.Loopback.Equals(endPoint.Address))
						{
							allowed = true;
						}
						else
						{
							foreach (System.Net.IPAddress address in this._allowedClients)
							{
								if (object.Equals(address, endPoint.Address))
								{
									allowed = true;
									break;
								}
							}
						}
					}
					else
					{
						allowed = true;
					}


					if (allowed == true)
					{
						LocalReaderTCPClient client = new LocalReaderTCPClient(socket);
						// The subscription is removed when the loop drops this client.
						client.OnMifareRequest += new LocalReaderTCPClient.OnMifareOperationRequest(Client_OnMifareRequest);
						lock (this._clients)
						{
							this._clients.Add(client);
						}
						if (this.ClientConnected != null)
						{
							this.ClientConnected(this, client);
						}
						if (this.ClientsChanged != null)
						{
							this.ClientsChanged(this, EventArgs.Empty);
						}
					}
					else
					{
						// RemoteEndPoint is read before Disconnect, while the socket still has
						// its peer, so the rejected client can be reported.
						EndPoint rejectedEndPoint = socket.RemoteEndPoint;
						socket.Disconnect(false);
						socket.Close();
						if (this.ClientRejected != null)
						{
							this.ClientRejected(this, rejectedEndPoint);
						}
					}
				}
			}
			catch
			{

			}
		}
		private void Client_OnMifareRequest(object sender, byte command, byte[] UID, byte[] data)
		{
			if (this.OnMifareRequest != null)
			{
				this.OnMifareRequest(sender, command, UID, data);
			}
		}
		/// <summary>
		/// Events added before Open wait in the queue until the loop runs, then go to each client
		/// open at that moment.
		/// </summary>
		public void AddCardEvent(CardEventArgs e)
		{
			lock (this._cardEvents)
			{
				this._cardEvents.Add(e);
			}
		}

		public void AddMifareOperation(MifareCommandData e)
		{
			lock (this._mifareOperationsArgs)
			{
				this._mifareOperationsArgs.Add(e);
			}
		}


		private void Loop()
		{
			// _thread is this thread while it runs, so exit normally comes through the _stop check
			// below.
			while (this._thread.IsAlive)
			{
				CardEventArgs data = null;
				lock (this._cardEvents)
				{
					// At most one event per pass; on an empty queue data stays null and
					// Remove(null) finds nothing. With the 10 ms sleep this drains roughly 100
					// items a second.
					if (this._cardEvents.Count > 0)
					{
						data = this._cardEvents[0];
					}
					this._cardEvents.Remove(data);
				}

				if (data != null)
				{
					lock (this._clients)
					{
						foreach (LocalReaderTCPClient client in this._clients)
						{
							if (client.SocketClosed == false)
							{
								client.AddCardEvent(data);
							}
						}
					}
				}


				MifareCommandData mifareResult = null;
				lock (this._mifareOperationsArgs)
				{
					if (this._mifareOperationsArgs.Count > 0)
					{
						mifareResult = this._mifareOperationsArgs[0];
					}
					this._mifareOperationsArgs.Remove(mifareResult);
				}

				if (mifareResult != null)
				{
					lock (this._clients)
					{
						foreach (LocalReaderTCPClient client in this._clients)
						{
							if (client.SocketClosed == false)
							{
								client.AddMifareOperationResult(mifareResult);
							}
						}
					}
				}

				bool clientRemoved = false;
				lock (this._clients)
				{
					// ClientDisconnected handlers run inside the clients lock; the i-- re-checks
					// the element RemoveAt shifted into slot i.
					for (int i = 0; i < this._clients.Count; i++)
					{
						if (this._clients[i].SocketClosed == true)
						{
							if (this.ClientDisconnected != null)
							{
								this.ClientDisconnected(this, this._clients[i]);
							}
							// Its socket is closed once the disconnect has been reported with it.
							this._clients[i].Close();
							this._clients[i].OnMifareRequest -= Client_OnMifareRequest;
							this._clients.RemoveAt(i);
							clientRemoved = true;
							i--;
						}
					}
				}
				// Raised once per pass, outside the lock, however many clients were removed.
				if (clientRemoved && this.ClientsChanged != null)
				{
					this.ClientsChanged(this, EventArgs.Empty);
				}

				if (this._stop == true)
				{
					break;
				}
				System.Threading.Thread.Sleep(10);
			}
			// Close polls this flag to learn the loop has ended.
			this._stopped = true;
			// Cleared only while it still names this thread: an Open after Close may have started
			// a new one.
			Interlocked.CompareExchange(ref this._thread, null, Thread.CurrentThread);
		}

		public delegate void TCPClientEventHandler(object sender, LocalReaderTCPClient client);
		public delegate void TCPServerListenEventHandler(object sender, Socket[] listeners);
		public delegate void EndPointEventHandler(object sender, EndPoint endPoint);
		public delegate void OnMifareOperationRequest(object sender, byte command, byte[] UID, byte[] data);
	}
}
