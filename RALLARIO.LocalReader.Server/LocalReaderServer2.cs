/*
 * Hosts a set of local card readers and a TCP server that forwards their card reads to remote
 * clients, with settings kept in an XML configuration file. ReadConfiguration rebuilds Readers
 * from the "Readers" element by matching element names against a static list of connector types.
 * WriteConfiguration writes the server settings and each reader back to the file. Open sets Status
 * to Starting, starts a background loop that reopens readers flagged by their DoLineRestart event,
 * opens the TCP server and wires each reader's events. Close undoes this, signalling the loop
 * through the shared _stop/_stopped flags and aborting it after a timeout. Mifare requests from
 * TCP clients go to the first REM181 USB connector in Readers, and that connector's results are
 * queued back on the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALLARIO.XmlLoadSave;
using RALLARIO.LocalReader.Base;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Xml;
using System.IO;
using System.Reflection;
using RALLARIO.LogFile;
using REM181USBConnector;
using System.ComponentModel;
using System.Net.Sockets;

namespace RALLARIO.LocalReader.Server
{
    /// <summary>
    /// Local reader server 2 version
    /// </summary>
    public class LocalReaderServer2 : XmlLoadSave.XmlLoadSave
    {
        #region " Delegates "

        /// <summary>
        /// Delegate for event status changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="status"></param>
        public delegate void StatusChangedEventHandler(object sender, Statuses status);

        #endregion

        #region " Enums "

        /// <summary>
        /// Server statuses
        /// </summary>
        public enum Statuses
        {
            /// <summary>
            /// The usual cycle is Stopped, then Starting (set by Open), then Running (set by the
            /// loop thread), then Stopping and Stopped again (both set by Close).
            /// </summary>
            Stopped = 0,
            Starting = 1,
            Running = 2,
            Stopping = 3
        }

        #endregion


        #region " Fields "
        

        #region " Private "

        #region " ApplicationSetting "

        /// <summary>
        /// Saved and loaded with the other [XmlSerializable] properties through SaveToXml and
        /// LoadFromXml on the configuration document.
        /// </summary>
        private IDMicroreaderServer2ApplicationSetting _applicationSetting = new IDMicroreaderServer2ApplicationSetting();

        #endregion

        /// <summary>
        /// Allowed clients (ipaddress)
        /// </summary>
        private List<IPAddress> _allowedClients = new List<IPAddress>();
        
        /// <summary>
        /// Port number
        /// </summary>
        private int _ipPort = 10777;

        /// <summary>
        /// Timeout for closing server while thread
        /// </summary>
        private int _maxThreadStopDelay = 500;
        
        /// <summary>
        /// Readers collection
        /// </summary>
        private BindingList<ILocalReader> _readers = new BindingList<ILocalReader>();
        
        /// <summary>
        /// Log file
        /// </summary>
        private LogFile.LogFile _logFile = new LogFile.LogFile(Assembly.GetExecutingAssembly().GetName().Name, string.Empty);
        
        /// <summary>
        /// LocalReader types
        /// </summary>
        private static List<Type> LocalReaderTypes = new List<Type>();

        /// <summary>
        /// Status
        /// </summary>
        private Statuses _status;

        /// <summary>
        /// Local reader setting control
        /// </summary>
        private LocalReaderServer2SettingControl _settingControl;

        /// <summary>
        /// Remote connections enabled
        /// </summary>
        private bool _remoteConnectionsEnabled;

        /// <summary>
        /// If true, thead must be stopped
        /// </summary>
        private bool _stop;

        /// <summary>
        /// Info, thread was stopped really
        /// </summary>
        private bool _stopped;

        /// <summary>
        /// Thread
        /// </summary>
        private Thread _thread;

        /// <summary>
        /// Remote connection server
        /// </summary>
        private LocalReaderTCPServer _server;

        /// <summary>
        /// TCP Server name in the configurations file
        /// </summary>
        private static string _fileName = string.Empty;

        /// <summary>
        /// Configurations xml
        /// </summary>
        private XmlDocument _configurationXml;

        #endregion

        #endregion

        #region " Events "

        /// <summary>
        /// Card read
        /// </summary>
        public event CardReadEventHandler DataRead;
        
        /// <summary>
        /// Status changed event
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;
        
        /// <summary>
        /// Connected clients changed
        /// </summary>
        public event EventHandler ConnectedClientsChanged;
        
        /// <summary>
        /// On log item
        /// </summary>
        public event LogItemDelegate OnLogItem;

        #endregion

        #region " Public properties "

        /// <summary>
        /// Status
        /// </summary>
        public Statuses Status
        {
            get
            {
                return _status;
            }
            set
            {
                // Only a real change logs and raises the event, so assigning the current status
                // again does nothing.
                if (_status != value)
                {
                    _status = value;
                    // Write log
                    try
                    {
                        // Logging and event failures are swallowed so that a broken log or
                        // subscriber cannot stop the status transition.
                        _logFile.Add(new LogItem(EventLevel.Info, this, _status.ToString()));
                    }
                    catch { }

                    // Status event
                    try
                    {
                        if (StatusChanged != null)
                        {
                            // Raised on whichever thread sets Status: the caller of Open or Close
                            // for Starting, Stopping and Stopped, and the loop thread for Running.
                            // UI subscribers must allow for either thread.
                            StatusChanged(this, Status);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Application settings
        /// </summary>
        [XmlSerializable]
        public IDMicroreaderServer2ApplicationSetting ApplicationSetting
        {
            get
            {
                return _applicationSetting;
            }
            set
            {
                _applicationSetting = value;
            }
        }

        /// <summary>
        /// Local reader setting control (update by call to "UpdateSettings" method)
        /// </summary>
        public LocalReaderServer2SettingControl SettingControl
        {
            get
            {
                // Created on first access and then reused; the control is given this server
                // instance.
                if (_settingControl == null)
                {
                    _settingControl = new LocalReaderServer2SettingControl(this);
                }
                return _settingControl;
            }
        }

        /// <summary>
        /// Allowed client IP addresses
        /// </summary>
        [XmlSerializable]
        public List<IPAddress> AllowedClients
        {
            get
            {
                return _allowedClients;
            }
        }

        /// <summary>
        /// Connected client endpoints
        /// </summary>
        public List<EndPoint> ConnectedClients
        {
            get 
            {
                // Before Open or after Close, _server is null and a new empty list is returned
                // instead of null, so callers can iterate without a check.
                if (_server != null)
                {
                    return _server.ConnectedClients;
                }
                else
                {
                    return new List<EndPoint>();
                }
            }
        }

        /// <summary>
        /// Remote connections port
        /// </summary>
        [XmlSerializable]
        public int IPPort
        {
            get
            {
                return _ipPort;
            }
            set
            {
                _ipPort = value;
            }
        }

        /// <summary>
        /// Remote connections enabled
        /// </summary>
        [XmlSerializable]
        public bool RemoteConnectionsEnabled
        {
            get
            {
                return _remoteConnectionsEnabled;
            }
            set
            {
                _remoteConnectionsEnabled = value;
                // Passed straight to a running server so the change applies at once; with no
                // server, Open applies the stored value when it creates one.
                if (_server != null)
                {
                    _server.RemoteConnectionsEnabled = _remoteConnectionsEnabled;
                }
            }
        }

        /// <summary>
        /// Log file information
        /// </summary>
        public LogFile.LogFile LogFile
        {
            get { return _logFile; }
        }
        
        /// <summary>
        /// Readers collection
        /// </summary>
        public BindingList<ILocalReader> Readers
        {
            get { return _readers; }
        }

        /// <summary>
        /// Configuration file name
        /// </summary>
        public static string FileName
        {
            get
            {
                // Computed once per process and cached in the static field. The first read also
                // creates the folder under the common application data directory, so reading this
                // property can touch the file system.
                if (_fileName == string.Empty)
                {
                    _fileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                        Path.DirectorySeparatorChar + "BRASADEX" + Path.DirectorySeparatorChar + "RALLARIO.LocalReader.Server";
                    if (!Directory.Exists(_fileName))
                    {
                        Directory.CreateDirectory(_fileName);
                    }
                    // The file name is appended only after the directory check, so
                    // Directory.Exists and CreateDirectory see the folder path and not the file
                    // path.
                    _fileName += Path.DirectorySeparatorChar + "RALLARIO.LocalReader.Server.config";
                }
                return _fileName;
            }
        }

        /// <summary>
        /// Configurations xml
        /// </summary>
        public XmlDocument ConfigurationXml
        {
            get
            {
                // Loaded once and then reused, so later changes to the file on disk are not seen
                // until a new instance is created.
                if (_configurationXml == null)
                {
                    try
                    {
                        _configurationXml = new XmlDocument();
                        // When no file exists, an empty configuration root is used;
                        // ReadConfiguration then finds no Readers element and creates no readers.
                        if (File.Exists(FileName))
                        {
                            _configurationXml.Load(FileName);
                        }
                        else
                        {
                            // Vytvoreni noveho configuracniho xml
                            _configurationXml.LoadXml("<?xml version=\"1.0\" encoding=\"unicode\"?><configuration></configuration>");
                        }
                    }
                    catch
                    {
                        // Set back to null before rethrowing so that the next access tries to load
                        // again instead of returning a half-built document.
                        _configurationXml = null;
                        throw;
                    }
                }
                return _configurationXml;
            }
        }
                

        #endregion

        #region " Constructor "

        /// <summary>
        /// Constructor
        /// </summary>
        public LocalReaderServer2()
        {
            // The list is static and shared by all instances, and each construction appends these
            // types. Only types listed here can be recreated by ReadConfiguration, which matches a
            // configuration element to the first type whose simple Name equals the element name.
            LocalReaderTypes.Add(typeof(IDReaderSerialConnector.IDReaderSerialConnector));
            LocalReaderTypes.Add(typeof(IDReaderTCPConnector.IDReaderTCPConnector));
            LocalReaderTypes.Add(typeof(MREM21SerialConnector.MREM21SerialConnector));
            LocalReaderTypes.Add(typeof(OCR31xSerialConnector.OCR31xSerialConnector));
            LocalReaderTypes.Add(typeof(R1USerialConnector.R1USerialConnector));
            LocalReaderTypes.Add(typeof(RALLARIO.APSLANW.APSLANW));
            LocalReaderTypes.Add(typeof(RALLARIO.PCSC.PCSCReader));
            LocalReaderTypes.Add(typeof(UB2100SerialConnector.UB2100SerialConnector));
            LocalReaderTypes.Add(typeof(BarcodeReaderConnector.TFBarcodeScanner));
            LocalReaderTypes.Add(typeof(REM181USBConnector.REM181USBSerialConnector));
            LocalReaderTypes.Add(typeof(SystemReaderTCPConnector.SystemReaderTCPConnector));
            LocalReaderTypes.Add(typeof(USBREM02SerialConnector.USBREM02SerialConnector));

            // The list-change handler logs additions and deletions as manual edits, which is why
            // ReadConfiguration detaches it while it fills the list from the file.
            _readers.ListChanged += new ListChangedEventHandler(_readers_ListChanged);
            _logFile.OnLogItem += new LogItemDelegate(_logFile_OnLogItem);
        }

        /// <summary>
        /// On log item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _logFile_OnLogItem(object sender, LogItemEventArgs e)
        {
            // Passes each log entry from the log file on to this object's OnLogItem subscribers
            // and keeps the original sender.
            if (OnLogItem != null)
            {
                OnLogItem(sender, e);
            }
        }

        /// <summary>
        /// Local readers list change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _readers_ListChanged(object sender, ListChangedEventArgs e)
        {
            try
            {
                // Only additions and deletions are logged. Other change types are ignored,
                // including the Reset that BindingList raises for _readers.Clear().
                switch (e.ListChangedType)
                {
                    case ListChangedType.ItemAdded:
                        // For ItemAdded, e.NewIndex is the position of the new item, so its Text
                        // can be read back from the list.
                        _logFile.Add(new LogItem(EventLevel.Info, this, "Local reader added manually (" + _readers[e.NewIndex].Text + ")"));
                        break;
                    case ListChangedType.ItemDeleted:
                        _logFile.Add(new LogItem(EventLevel.Info, this, "Local reader deleted manually"));
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~LocalReaderServer2()
        {
            // Does the same as CloseLogFile. Both set the field to null, so whichever runs second
            // finds nothing to do.
            if (_logFile != null)
            {
                _logFile.OnLogItem -= new LogItemDelegate(_logFile_OnLogItem);
                _logFile.Close();
                _logFile = null;
            }
        }

        /// <summary>
        /// Closes log file
        /// </summary>
        public void CloseLogFile()
        {
            // Every other method logs through _logFile without a null check, so call this only
            // after Close, once no reader or server events can arrive.
            if (_logFile != null)
            {
                _logFile.OnLogItem -= new LogItemDelegate(_logFile_OnLogItem);
                _logFile.Close();
                _logFile = null;
            }
        }
        
        #endregion

        #region " Methods "

        /// <summary>
        /// Установка новых значений считывателей
        /// </summary>
        public void ReadConfiguration()
        {
            // Zmazeme konstruktivni prvky
            _readers.Clear();

            // Nacteni vlastni nastaveni aplikace (pomoci XmlLoadSave)
            LoadFromXml(ConfigurationXml.DocumentElement);

            // Zalozime nove prvky
            foreach (XmlNode node in ConfigurationXml.DocumentElement.ChildNodes)
            {
                // Only top-level elements named "Readers" create readers; the server's own
                // settings were already read from the whole root by LoadFromXml. Readers cleared
                // at the start are not closed by this method, so call it while the server is
                // stopped.
                if (node.Name == "Readers")
                {
                    try
                    {
                        // Detached so that readers loaded from the file are logged as coming from
                        // the configuration file and not as manual additions. The finally block
                        // reattaches it even when a reader fails to load.
                        _readers.ListChanged -= new ListChangedEventHandler(_readers_ListChanged);
                        foreach (XmlNode readerNode in node.ChildNodes)
                        {
                            // An element such as <R1USerialConnector> creates an
                            // R1USerialConnector. Element names that match no listed type are
                            // skipped without a log entry.
                            foreach (Type localReaderType in LocalReaderTypes)
                            {
                                if (readerNode.Name == localReaderType.Name)
                                {
                                    // The type needs a public parameterless constructor, and it
                                    // must derive from XmlLoadSave for the cast on the next line
                                    // to succeed.
                                    ILocalReader localReader = (ILocalReader)Activator.CreateInstance(localReaderType);
                                    ((XmlLoadSave.XmlLoadSave)localReader).LoadFromXml(readerNode);
                                    // Added with the list handler detached, so only the message
                                    // below is logged for this reader.
                                    _readers.Add(localReader);
                                    _logFile.Add(new LogItem(EventLevel.Info, this, string.Format("Local reader added from configuration file - {0} ({1})", localReader.Text, localReader.ConfigurationInfo)));
                                    // Stops at the first matching type, so at most one reader is
                                    // created per element.
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // One exception ends the loading of the remaining readers in this element.
                        // Readers already added stay in the list.
                        _logFile.Add(new LogItem(EventLevel.Error, this, e.Message));
                    }
                    finally
                    {
                        _readers.ListChanged += new ListChangedEventHandler(_readers_ListChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Записывает текущие значения счтывателей
        /// </summary>
        public void WriteConfiguration()
        {
            // Vyprazdneni xml
            ConfigurationXml.RemoveAll();

            // Ulozeni vlastniho nastaveni aplikace (pomoci XmlLoadSave)
            ConfigurationXml.AppendChild(SaveToXml(ConfigurationXml));

            // Ulozeni noveho nastaveni
            XmlElement readersNode = ConfigurationXml.CreateElement("Readers");
            // Readers are written in list order, which is the order ReadConfiguration later
            // recreates them in.
            foreach (ILocalReader localReader in _readers)
            {
                // To survive a round trip, the element each reader writes must be named after its
                // type, because ReadConfiguration matches on that name.
                readersNode.AppendChild(((XmlLoadSave.XmlLoadSave)localReader).SaveToXml(ConfigurationXml));
            }
            // RemoveAll above discards the whole previous document, so the saved file holds only
            // what SaveToXml and the readers write here. The document element it appends to is the
            // one SaveToXml created.
            ConfigurationXml.DocumentElement.AppendChild(readersNode);

            // Ulozeni celeho xml
            ConfigurationXml.Save(FileName);
        }

        /// <summary>
        /// Opens readers
        /// </summary>
        public void Open()
        {
            // Status was changed
            Status = Statuses.Starting;

            #region " Thread open "

            // Status is not checked here, and each call creates a new loop thread and a new TCP
            // server. Call Open once, and again only after Close.
            try
            {
                // The loop sets Status to Running from the new thread, so Running can be reported
                // before the server and readers below are open.
                _thread = new Thread(new ThreadStart(Loop));
                // The thread name shows up in debuggers and thread lists.
                _thread.Name = "RALLARIO.MicroReaderServer2.MainThread";
                // _thread is assigned before Start, so the null check at the start of Loop sees
                // this thread.
                _thread.Start();
            }
            catch (Exception ex)
            {
                // A start failure is logged and Open goes on, but then nothing sets Running and
                // Status stays Starting.
                _logFile.Add(new LogItem(EventLevel.Error, this, ex.Message));
            }

            #endregion

            #region " Server open "

            try
            {
                // Listens on the port stored at this moment. Changing IPPort later has no effect
                // until Close and Open are called again.
                _server = new LocalReaderTCPServer(_ipPort);
                // All handlers are attached before _server.Open, so the first listen, connect and
                // Mifare events are not missed.
                _server.OnMifareRequest += new LocalReaderTCPServer.OnMifareOperationRequest(_server_OnMifareRequest);
                _server.RemoteConnectionsEnabled = _remoteConnectionsEnabled;
                // The allowed addresses are copied into the server's own list, so later changes to
                // AllowedClients do not reach a running server.
                foreach (IPAddress ip in _allowedClients)
                {
                    _server.AllowedClients.Add(ip);
                }
                _server.ClientsChanged += new EventHandler(_server_ClientsChanged);
                _server.ClientConnected += new LocalReaderTCPServer.TCPClientEventHandler(_server_ClientConnected);
                _server.ClientDisconnected += new LocalReaderTCPServer.TCPClientEventHandler(_server_ClientDisconnected);
                _server.ServerListen += new LocalReaderTCPServer.TCPServerListenEventHandler(_server_ServerListen);
                _server.ClientRejected += new LocalReaderTCPServer.EndPointEventHandler(_server_ClientRejected);
                _server.Open();
            }
            catch (Exception ex)
            {
                // A server failure is logged and the local readers are still opened, so cards are
                // still read, logged and raised through DataRead without remote clients.
                _logFile.Add(new LogItem(EventLevel.Error, this, ex.Message));
            }

            #endregion

            #region " Local readers open "

            // Открытие считывателей
            foreach (ILocalReader localReader in _readers)
            {
                try
                {
                    _logFile.Add(new LogItem(EventLevel.Info, localReader, "Open"));
                    // Clears any old restart flag so the loop does not restart a reader that has
                    // just been opened.
                    localReader.RestartRequested = false;
                    // Close removes each of these subscriptions one for one. Calling Open twice
                    // without Close in between would subscribe every handler twice.
                    localReader.OnCard += new CardReadEventHandler(reader_OnCard);
                    localReader.DoLineRestart += new EventHandler(reader_DoLineRestart);
                    localReader.OnMessage += new MessageEventHandler(reader_OnMessage);
                    // Only REM181 USB connectors report Mifare results; their results are relayed
                    // to TCP clients.
                    if (localReader is REM181USBSerialConnector)
                    {
                        ((REM181USBSerialConnector)localReader).MifareResult += new REM181USBSerialConnector.MifareOperationResultEventHandler(LocalReaderServer2_MifareResult);
                    }
                    localReader.Open();
                }
                catch (Exception ex)
                {
                    // Each reader has its own try block, so one failing reader does not stop the
                    // others from opening. The failed reader stays subscribed and is only reopened
                    // if it raises DoLineRestart.
                    _logFile.Add(new LogItem(EventLevel.Error, localReader, ex.Message));
                }
            }

            #endregion
        }

        /// <summary>
        /// Mifare result from local reader connector
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="UID"></param>
        /// <param name="command"></param>
        /// <param name="result"></param>
        private void LocalReaderServer2_MifareResult(object sender, byte[] UID, byte command, byte result)
        {
            // If the server is not running, the result is dropped without a log entry.
            try
            {
                if (_server != null)
                {
                    // The single result byte becomes a one-byte payload, and the UID and command
                    // are passed on unchanged.
                    _server.AddMifareOperation(new MifareCommandData(UID, command, new byte[] { result }));
                }
            }
            catch (Exception ex)
            {
                _logFile.Add(new LogItem(EventLevel.Error, sender, ex.Message));
            }
        }

        /// <summary>
        /// On mifare operation request
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="command"></param>
        /// <param name="UID"></param>
        /// <param name="data"></param>
        private void _server_OnMifareRequest(object sender, byte command, byte[] UID, byte[] data)
        {
            // Only the first REM181 USB connector in Readers serves Mifare requests. With none,
            // each handled command is answered with 0xFF bytes.
            REM181USBSerialConnector connector = null;
            foreach (ILocalReader localReader in _readers)
            {
                if (localReader is REM181USBSerialConnector)
                {
                    connector = (REM181USBSerialConnector)localReader;
                    break;
                }
            }
            // Command codes not listed below get no reply at all.
            switch ((MicroreaderCommunication.CommandType)command)
            {
                case MicroreaderCommunication.CommandType.GetMifareInFieldStatus:
                    if (connector != null)
                    {
                        // Each flag maps to 0x00 when the card or key is in the field and to 0xFF
                        // when it is not.
                        byte card = connector.CardInField ? (byte)00 : (byte)0xFF;
                        byte key = connector.APSKeyInField ? (byte)00 : (byte)0xFF;
                        // The reply payload is 0x00 followed by the card byte and the key byte;
                        // for example, a card in the field and no key gives {0x00, 0x00, 0xFF}.
                        // The reply carries the connector's MifareInFieldCode and not the request
                        // UID.
                        _server.AddMifareOperation(new MifareCommandData(connector.MifareInFieldCode, (byte)MicroreaderCommunication.CommandType.GetMifareInFieldStatus, new byte[] { 0x00, card, key }));
                    }
                    else
                    {
                        // Hack
                        _server.AddMifareOperation(new MifareCommandData(new byte[] { }, (byte)MicroreaderCommunication.CommandType.GetMifareInFieldStatus, new byte[] { 0xFF, 0xFF, 0xFF }));
                    }
                    break;
                case MicroreaderCommunication.CommandType.WriteAPSKeyData:
                    // Expected layout: data[0], then a 6-byte key at offsets 1 to 6, then a
                    // 64-byte block at offsets 7 to 70, which adds up to 1 + 6 + 64 = 71 bytes.
                    // Shorter or null data gets the 0xFF reply instead of an out-of-range copy.
                    if (connector != null && HasLength(data, 71))
                    {
                        byte[] key = new byte[6];
                        byte[] buffer = new byte[64];
                        Array.Copy(data, 1, key, 0, 6);
                        Array.Copy(data, 7, buffer, 0, 64);
                        // No reply is queued on this path; replies from the connector reach
                        // clients only through the MifareResult handler attached in Open.
                        connector.WriteAPSKeyDataOpen(UID, data[0], key, buffer);
                    }
                    else
                    {
                        _server.AddMifareOperation(new MifareCommandData(UID, (byte)MicroreaderCommunication.CommandType.WriteAPSKeyData, new byte[] { 0xFF }));
                    }
                    break;
                case MicroreaderCommunication.CommandType.WriteAPSKeyDataCtrl:
                    if (connector != null && HasLength(data, 71))
                    {
                        // Only the 64-byte block at offset 7 is used. The length check still
                        // requires all 71 bytes, and bytes 0 to 6 are ignored.
                        byte[] buffer = new byte[64];
                        Array.Copy(data, 7, buffer, 0, 64);
                        connector.WriteAPSKeyData(UID, buffer);
                    }
                    else
                    {
                        _server.AddMifareOperation(new MifareCommandData(UID, (byte)MicroreaderCommunication.CommandType.WriteAPSKeyData, new byte[] { 0xFF }));
                    }
                    break;
                case MicroreaderCommunication.CommandType.CheckDataInMemory:
                    // Uses the same 71-byte layout as WriteAPSKeyData: the data[0] byte, the
                    // 6-byte key, then the 64-byte block to compare.
                    if (connector != null && HasLength(data, 71))
                    {
                        byte[] key = new byte[6];
                        byte[] buffer = new byte[64];
                        Array.Copy(data, 1, key, 0, 6);
                        Array.Copy(data, 7, buffer, 0, 64);
                        connector.CheckAPSKeyDataOpen(UID, data[0], key, buffer);
                    }
                    else
                    {
                        _server.AddMifareOperation(new MifareCommandData(UID, (byte)MicroreaderCommunication.CommandType.CheckDataInMemory, new byte[] { 0xFF }));
                    }
                    break;
                case MicroreaderCommunication.CommandType.CheckDataInMemoryCtrl:
                    if (connector != null && HasLength(data, 71))
                    {
                        // As with the write command, only the block at offset 7 is passed on,
                        // although the full 71 bytes must be present.
                        byte[] buffer = new byte[64];
                        Array.Copy(data, 7, buffer, 0, 64);
                        connector.CheckAPSKeyData(UID, buffer);
                    }
                    else
                    {
                        _server.AddMifareOperation(new MifareCommandData(UID, (byte)MicroreaderCommunication.CommandType.CheckDataInMemory, new byte[] { 0xFF }));
                    }
                    break;
                case MicroreaderCommunication.CommandType.ReleaseAPSKey:
                    // Needs 7 bytes: the data[0] byte followed by the 6-byte key at offsets 1 to
                    // 6.
                    if (connector != null && HasLength(data, 7))
                    {
                        byte[] key = new byte[6];
                        Array.Copy(data, 1, key, 0, 6);
                        connector.ReleaseAPSKeyOpen(UID, data[0], key);
                    }
                    else
                    {
                        _server.AddMifareOperation(new MifareCommandData(UID, (byte)MicroreaderCommunication.CommandType.ReleaseAPSKey, new byte[] { 0xFF }));
                    }
                    break;
                case MicroreaderCommunication.CommandType.ReleaseAPSKeyCtrl:
                    // This release command takes only the UID, so the request data is not
                    // length-checked.
                    if (connector != null)
                    {
                        connector.ReleaseAPSKey(UID);
                    }
                    else
                    {
                        _server.AddMifareOperation(new MifareCommandData(UID, (byte)MicroreaderCommunication.CommandType.ReleaseAPSKeyCtrl, new byte[] { 0xFF }));
                    }
                    break;
            }
        }

        /// <summary>
        /// Checks that request data holds at least the given number of bytes
        /// </summary>
        /// <param name="data"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private static bool HasLength(byte[] data, int length)
        {
            // Null counts as too short, so a request with null data gets the 0xFF reply from the
            // callers above.
            return data != null && data.Length >= length;
        }

        /// <summary>
        /// On message from readers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="message"></param>
        private void reader_OnMessage(object sender, string message)
        {
            // The reader's Text is put in front of the message. The sender must be an
            // ILocalReader, as the reader events wired in Open provide.
            _logFile.Add(new LogItem(EventLevel.Info, sender, ((ILocalReader)sender).Text + ": " + message));
        }

        /// <summary>
        /// Client rejected remote connection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="endPoint"></param>
        void _server_ClientRejected(object sender, EndPoint endPoint)
        {
            try
            {
                // Logged as a warning with the server as sender. Any failure while formatting or
                // logging is swallowed.
                _logFile.Add(new LogItem(EventLevel.Warning, sender, string.Format("Client {0} rejected.", endPoint.ToString())));
            }
            catch { }
        }

        /// <summary>
        /// Server listen events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="listeners"></param>
        void _server_ServerListen(object sender, Socket[] listeners)
        {
            try
            {
                // Writes one log line for each listening socket, showing its local endpoint.
                foreach (Socket listener in listeners)
                {
                    _logFile.Add(new LogItem(EventLevel.Info, sender, string.Format("Listen on {0}", listener.LocalEndPoint.ToString())));
                }
            }
            catch { }
        }

        /// <summary>
        /// On restart request
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reader_DoLineRestart(object sender, EventArgs e)
        {
            try
            {
                // Only sets the flag. The loop thread does the actual close and reopen on its next
                // pass, about 50 ms later, so the reader's own callback returns quickly.
                ILocalReader localReader = (ILocalReader)sender;
                localReader.RestartRequested = true;
                // Logged at Error level so restarts stand out from routine Open and Close entries.
                _logFile.Add(new LogItem(EventLevel.Error, localReader, "Restart requested"));
            }
            catch { }
        }

        /// <summary>
        /// Card read from readers
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void reader_OnCard(object sender, CardEventArgs e)
        {
            try
            {
                // Server adding
                if (_server != null)
                {
                    // The event is queued on the server first, so remote clients still get it if
                    // logging or a DataRead subscriber throws; all exceptions here are swallowed.
                    _server.AddCardEvent(e);
                }

                // Log adding
                if (e.CardType == CardTypes.OCR31EurPassport)
                {
                    string ocrData = string.Empty;
                    // Each byte becomes the char with the same numeric value, so the OCR data is
                    // treated as single-byte text.
                    for (int i = 0; i < e.OcrData.Length; i++)
                    {
                        ocrData += ((char)e.OcrData[i]).ToString();
                    }
                    _logFile.Add(new LogItem(EventLevel.Info, sender, "OCR data read" + Environment.NewLine + ocrData));
                }
                else
                {
                    // Other card types are logged as the card string and the type name.
                    _logFile.Add(new LogItem(EventLevel.Info, sender, string.Format("Card read ({0}-{1})", e.CardString, e.CardType)));
                }

                // Card read event
                if (DataRead != null)
                {
                    // Raised on the thread on which the reader raised OnCard, with this server as
                    // sender.
                    DataRead(this, e);
                }
            }
            catch { }
        }

        /// <summary>
        /// Close reader and stop thread
        /// </summary>
        public void Close()
        {
            // Returns at once when already Stopped, so a repeated Close does nothing.
            if (Status != Statuses.Stopped)
            {
                Status = Statuses.Stopping;
            }
            else
            {
                return;
            }

            // _stopped is cleared before _stop is set, so an old true value cannot end the wait
            // below early.
            _stopped = false;
            _stop = true;

            // Waiting for thread is stopped
            DateTime deadLine = DateTime.Now.AddMilliseconds(_maxThreadStopDelay);
            // Polls every 10 ms for up to _maxThreadStopDelay (500 ms). The loop checks _stop
            // after its 50 ms sleep, so it normally ends within one pass.
            while (!_stopped && DateTime.Now < deadLine)
            {
                Thread.Sleep(10);
            }

            // If not stopped kill it
            try
            {
                // The thread is aborted only when it has not reported _stopped by the deadline and
                // is still running.
                if (!_stopped && _thread != null && _thread.IsAlive)
                {
                    _thread.Abort();
                }
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                _logFile.Add(new LogItem(EventLevel.Error, this, ex.Message));
            }
            finally
            {
                // Cleared whether or not the abort succeeded, so a later Open always creates a new
                // thread.
                _thread = null;
            }

            // Close local readers
            foreach (ILocalReader localReader in _readers)
            {
                try
                {
                    _logFile.Add(new LogItem(EventLevel.Info, localReader, "Close"));
                    // Handlers are removed before each reader is closed, so events raised during
                    // closing no longer reach the server or the log.
                    localReader.OnCard -= new CardReadEventHandler(reader_OnCard);
                    localReader.DoLineRestart -= new EventHandler(reader_DoLineRestart);
                    localReader.OnMessage -= new MessageEventHandler(reader_OnMessage);
                    // Cleared so that a flag set before Close does not carry over into the next
                    // Open.
                    localReader.RestartRequested = false;
                    if (localReader is REM181USBSerialConnector)
                    {
                        ((REM181USBSerialConnector)localReader).MifareResult -= new REM181USBSerialConnector.MifareOperationResultEventHandler(LocalReaderServer2_MifareResult);
                    }
                    // Each reader is closed in its own try block, so one failure is logged and the
                    // others still close.
                    localReader.Close();
                }
                catch (Exception ex)
                {
                    _logFile.Add(new LogItem(EventLevel.Error, localReader, ex.Message));
                }
            }

            // Close remote readers
            try
            {
                if (_server != null)
                {
                    // Handlers are removed before the server is closed, so disconnect events from
                    // the shutdown are not logged or passed on.
                    _server.ClientsChanged -= new EventHandler(_server_ClientsChanged);
                    _server.OnMifareRequest -= new LocalReaderTCPServer.OnMifareOperationRequest(_server_OnMifareRequest);
                    _server.ClientConnected -= new LocalReaderTCPServer.TCPClientEventHandler(_server_ClientConnected);
                    _server.ClientDisconnected -= new LocalReaderTCPServer.TCPClientEventHandler(_server_ClientDisconnected);
                    _server.ServerListen -= new LocalReaderTCPServer.TCPServerListenEventHandler(_server_ServerListen);
                    _server.ClientRejected -= new LocalReaderTCPServer.EndPointEventHandler(_server_ClientRejected);
                    _server.Close();
                    // With _server null, ConnectedClients returns an empty list and the card and
                    // Mifare handlers skip the server.
                    _server = null;
                }
            }
            catch (Exception ex)
            {
                // Server close failures are logged, and the method still goes on to reset the
                // flags and set Stopped.
                _logFile.Add(new LogItem(EventLevel.Error, this, ex.Message));
            }

            // Both flags are reset so that the next Open starts a loop that does not stop at once.
            _stop = false;
            _stopped = false;
            // Setting Status raises StatusChanged, as the value changes here.
            Status = Statuses.Stopped;
        }

        /// <summary>
        /// Client disconncted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="client"></param>
        void _server_ClientDisconnected(object sender, LocalReaderTCPClient client)
        {
            // Logs the client's remote endpoint and the local endpoint it was connected to.
            _logFile.Add(new LogItem(EventLevel.Info, sender, string.Format("Client {0} disconnected from {1}.", client.RemoteEndPoint.ToString(), client.LocalEndpoint.ToString())));
        }

        /// <summary>
        /// Client connected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="client"></param>
        void _server_ClientConnected(object sender, LocalReaderTCPClient client)
        {
            // Logs the client's remote endpoint and the local endpoint it connected to.
            _logFile.Add(new LogItem(EventLevel.Info, sender, string.Format("Client {0} connected to {1}.", client.RemoteEndPoint.ToString(), client.LocalEndpoint.ToString())));
        }

        /// <summary>
        /// Remote clients changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _server_ClientsChanged(object sender, EventArgs e)
        {
            // Passed on with this server as sender and empty arguments; the TCP server's own
            // sender is not passed on.
            if (ConnectedClientsChanged != null)
            {
                ConnectedClientsChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Main thread
        /// </summary>
        private void Loop()
        {
            // Runs on the background thread started in Open.
            _logFile.Add(new LogItem(EventLevel.Info, this, "Thread started"));

            // Running is set from this thread, so StatusChanged for Running is raised here and not
            // on the thread that called Open.
            Status = Statuses.Running;

            if (_thread != null)
            {
                // While this thread runs, _thread.IsAlive stays true, so the loop ends through the
                // _stop check below or through an abort from Close.
                while (_thread.IsAlive)
                {
                    try
                    {

                        // Iterates the shared Readers list. If another thread changes the list
                        // during a pass, the enumerator throws InvalidOperationException, which is
                        // logged below, and the next pass tries again.
                        foreach (ILocalReader localReader in _readers)
                        {
                            if (localReader.RestartRequested)
                            {
                                // REM181 USB connectors are restarted without blocking the loop:
                                // they are closed once and reopened on a later pass, when 5 s have
                                // passed since RestartMark.
                                if (localReader is REM181USBSerialConnector)
                                {
                                    if (!((REM181USBSerialConnector)localReader).ClosedByRestartMechanism)
                                    {
                                        _logFile.Add(new LogItem(EventLevel.Info, localReader, "Close"));
                                        localReader.Close();
                                        ((REM181USBSerialConnector)localReader).ClosedByRestartMechanism = true;
                                    }
                                    // For example, with RestartMark at 12:00:00.000 and a restart
                                    // request at 12:00:03, the reader stays closed until the first
                                    // pass after 12:00:05. If RestartMark is older than 5 s, it is
                                    // reopened in the same pass that closed it. Because
                                    // RestartMark is updated on reopen, two reopens are always at
                                    // least 5 s apart.
                                    if (((REM181USBSerialConnector)localReader).RestartMark.AddMilliseconds(5000) < DateTime.Now)
                                    {
                                        ((REM181USBSerialConnector)localReader).ClosedByRestartMechanism = false;
                                        ((REM181USBSerialConnector)localReader).RestartMark = DateTime.Now;
                                        _logFile.Add(new LogItem(EventLevel.Info, localReader, "Open"));
                                        // The flag is cleared before Open, so a DoLineRestart
                                        // raised during Open sets it again and triggers another
                                        // restart.
                                        localReader.RestartRequested = false;
                                        localReader.Open();
                                    }
                                }
                                else
                                {
                                    // Other reader types are closed and reopened at once in the
                                    // same pass.
                                    _logFile.Add(new LogItem(EventLevel.Info, localReader, "Close"));
                                    localReader.Close();
                                    _logFile.Add(new LogItem(EventLevel.Info, localReader, "Open"));
                                    // Cleared before Open for the same reason as for REM181
                                    // connectors: a restart request raised during Open is kept.
                                    localReader.RestartRequested = false;
                                    localReader.Open();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception ends the rest of the current pass, and readers later in the
                        // list wait for the next pass.
                        _logFile.Add(new LogItem(EventLevel.Error, this, ex.Message));
                    }

                    // Pause between iterations
                    Thread.Sleep(50);

                    // _stop is checked after the sleep, so stopping takes up to about 50 ms plus
                    // the time of the current pass.
                    if (_stop)
                    {
                        break;
                    }
                }
            }

            // Tells Close that the loop ended by itself, so no abort is needed.
            _stopped = true;
            _logFile.Add(new LogItem(EventLevel.Info, this, "Thread stopped"));
        }

        #endregion
    }
}
