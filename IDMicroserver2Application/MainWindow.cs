/*
 * Main window for a local card-reader server. It shows a tree of the server, its application and
 * service settings and its configured readers, puts the selected item's setting control in the
 * right-hand panel, and starts or stops the in-process LocalReaderServer2. MainWindow_Load creates
 * _server, reads its stored configuration and fills the Readers branch; the add-reader handlers
 * and Delete then keep _server.Readers and the tree nodes in step, and each reader node's Tag
 * holds its reader. Server and service events can arrive on other threads, so each handler
 * re-invokes itself on the UI thread before it touches controls. Card data from DataRead is
 * reshaped by the application settings and then copied to the clipboard, typed with SendKeys, or
 * both. Closing saves the window layout and the configuration, detaches the handlers and closes
 * the server.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using APS.SDK;
using IDReaderSerialConnector;
using IDReaderTCPConnector;
using MREM21SerialConnector;
using OCR31xSerialConnector;
using R1USerialConnector;
using REM181USBConnector;
using SystemReaderTCPConnector;
using RALLARIO.APSLANW;
using RALLARIO.BarcodeReaderConnector;
using RALLARIO.LocalReader.Base;
using RALLARIO.LocalReader.Server;
using RALLARIO.LogFile;
using RALLARIO.PCSC;
using TF.SystemInfo;
using TF.Winform.Configuration;
using UB2100SerialConnector;
using USBREM02SerialConnector;

namespace IDMicroserver2Application
{
	/// <summary>
	/// Description of MainWindow.
	/// </summary>
	public partial class MainWindow : Form
	{
		#region Assembly resources

		/// <summary>
		/// Format text whose {0} is the reader's menu name. It is asked as a Yes/No question with
		/// No as the default, so a second reader of the same type needs an explicit Yes.
		/// </summary>
		private static string rsReaderTypeAlreadyExists = "Selected reader type \"{0}\" already exists in current configuration. Do you really want to add new one?";

		/// <summary>
		/// Used only by lS2208BarcodeReaderToolStripMenuItem_Click, where a second TFBarcodeScanner
		/// is refused with an information box instead of being asked about.
		/// </summary>
		private static string rsReaderTypeAlreadyExistsAndCannotBeUsed = "Selected reader type \"{0}\" already exists in current configuration. Program cannot use more than one reader if this type";

		/// <summary>
		/// Asked when the list already holds readers, none of them of the requested type; Yes/No
		/// with No as the default.
		/// </summary>
		private static string rsReaderAlreadyExists = "Current configuration already contains readers. Do you really want to add new one?";

		/// <summary>
		/// {0} is the Text of the ILocalReader stored in the selected node's Tag.
		/// </summary>
		private static string rsReallyDeleteReader = "Do you really want to delete reader \"{0}\"?";

		/// <summary>
		/// Opened by displayHelpFileToolStripMenuItem_Click from the folder of the executing
		/// assembly.
		/// </summary>
		private static string rsHelpFileNameCZ = "m_idmicroserver2_cz.pdf";

		/// <summary>
		/// Opened by toolStripMenuItem3_Click from the same folder.
		/// </summary>
		private static string rsHelpFileNameEN = "m_idmicroserver2_en.pdf";

		/// <summary>
		/// Shown by mREM21ToolStripMenuItem_Click when SystemInfo.IsSevenOrLater is true; {0} is
		/// the reader's menu name.
		/// </summary>
		private static string rsSelectedReaderIsNotSupportedOnCurrentOperatingSystem = "Selected reader (\"{0}\") is not supported on current operating system.";

		/// <summary>
		/// Shown when constructing TFBarcodeScanner throws TypeInitializationException, which means
		/// a static initialiser of that type failed.
		/// </summary>
		private static string rsErrorOnAddingBarcodeReader = "Error on attempt to add a LS2208 barcode reader. Please check, if the reader drivers are installed correctly.";
		#endregion

		#region Class data members

		/// <summary>
		/// Cleared by the ServiceNotInstalled event and set again by every ServiceStatusInfo event.
		/// While it is true, the service's status counts in _anyServerRunning and decides whether
		/// Start/Stop is enabled.
		/// </summary>
		private bool _serviceInstalled = true;

		/// <summary>
		/// Makes the first ServiceStatusInfo event select the Service node even when the reported
		/// status equals the initial _lastServiceStatus.
		/// </summary>
		private bool _firstRead = true;

		/// <summary>
		/// Starts as Running. Together with _serviceInstalled = true, the form treats the service
		/// as running, and keeps configuration locked, until the service control reports a real
		/// status or reports that the service is not installed.
		/// </summary>
		private System.ServiceProcess.ServiceControllerStatus _lastServiceStatus = System.ServiceProcess.ServiceControllerStatus.Running;
		#endregion

		#region Class private data members

		private bool _obvirenFirstLaunch;

		/// <summary>
		/// The in-process server this window works on. It is created in MainWindow_Load, stored in
		/// serverNode.Tag, and supplies Readers and ApplicationSetting. MainWindow_FormClosing sets
		/// it to null.
		/// </summary>
		private LocalReaderServer2 _server;

		/// <summary>
		/// Set only by CreateAplicationServer and cleared by DestroyApplicationServer. It is wired
		/// to the same four handlers as _server.
		/// </summary>
		private LocalReaderServer2 _applicationServer;

		/// <summary>
		/// Root of the configuration tree. MainWindow_Load puts _server in its Tag, so selecting it
		/// shows the server's own SettingControl.
		/// </summary>
		private TreeNode serverNode;

		/// <summary>
		/// Has no Tag, so treeViewConfiguration_AfterSelect finds it by reference and shows
		/// _applicationControl.
		/// </summary>
		private TreeNode applicationNode;

		/// <summary>
		/// Has no Tag; selecting it shows _serviceControl, and each change of service status
		/// selects it again.
		/// </summary>
		private TreeNode serviceNode;

		/// <summary>
		/// Parent of one child node per configured reader, with the reader in the child's Tag. The
		/// add handlers read its child count to decide whether to ask before adding.
		/// </summary>
		private TreeNode readersNode;

		/// <summary>
		/// Created in MainWindow_Load. It reports the service status through events and asks for
		/// the configuration to be written before it starts the service.
		/// </summary>
		private LocalReaderServerServiceSettingControl _serviceControl;

		/// <summary>
		/// Created in MainWindow_Load from _server.ApplicationSetting, the settings that
		/// _server_DataRead reads for each card.
		/// </summary>
		private IDMicroserver2ApplicationSettingControl _applicationControl;

		/// <summary>
		/// Page shown for the Readers node. Its AddReader event is routed into the same add
		/// handlers as the context menu.
		/// </summary>
		private ReadersControl _readersControl;

		/// <summary>
		/// Read only in the constructor and in CheckPorts. When it is true, Start/Stop is enabled
		/// from the start and missing COM ports do not block starting.
		/// </summary>
		private bool _debug;

		/// <summary>
		/// Set on the first visit to the Status tab, so that tab's splitter layout is loaded only
		/// once.
		/// </summary>
		private bool tabPageStatusDisplayed;
		#endregion

		/// <summary>
		/// Builds the fixed part of the tree: Server with its Application, Service and Readers
		/// children. The reader nodes and serverNode.Tag are added later in MainWindow_Load, once
		/// _server exists.
		/// </summary>
		public MainWindow(string[] args)
		{
			InitializeComponent();
			// Start/Stop takes the value of _debug until the first status event or
			// EnableConfigurationControls sets it again.
			buttonStartStop.Enabled = this._debug;
			//----
			this.serverNode = new TreeNode("Server");												// Construction of the tree nodes
			// Image indexes are positions in imageListTreeViewConfiguration as filled in
			// InitializeComponent. Indexes 8 to 11 go to the four fixed nodes, so readers use 1 to
			// 7 and 12 to 16.
			this.serverNode.ImageIndex = 8;
			this.serverNode.SelectedImageIndex = 8;
			//----
			this.applicationNode = new TreeNode("Application");
			this.applicationNode.ImageIndex = 9;
			this.applicationNode.SelectedImageIndex = 9;
			this.serverNode.Nodes.Add(this.applicationNode);
			//----
			this.serviceNode = new TreeNode("Service");
			this.serviceNode.ImageIndex = 10;
			this.serviceNode.SelectedImageIndex = 10;
			this.serverNode.Nodes.Add(this.serviceNode);
			//----
			this.readersNode = new TreeNode("Readers");
			this.readersNode.ImageIndex = 11;
			this.readersNode.SelectedImageIndex = 11;
			this.serverNode.Nodes.Add(this.readersNode);
			//----
			this.treeViewConfiguration.Nodes.Add(this.serverNode);									// Add configuration nodes to tree
		}

		/// <summary>
		/// Recomputes what may be used. With the service installed, Start/Stop is enabled only
		/// while the service is Stopped; without the service it is always enabled. Both status
		/// handlers call this last, so its result overrides what they set on the button just
		/// before.
		/// </summary>
		private void EnableConfigurationControls()
		{
			if (this._serviceInstalled)
			{
				this.buttonStartStop.Enabled = this._lastServiceStatus == System.ServiceProcess.ServiceControllerStatus.Stopped;
			}
			else
			{
				this.buttonStartStop.Enabled = true;
			}
			//----
			this._serviceControl.Enabled = (this._server.Status == LocalReaderServer2.Statuses.Stopped);
			// The line above keeps the service page editable only while the local server is
			// Stopped. Every other setting control, including each reader's, is locked while
			// _anyServerRunning is true.
			if (this._server != null)
			{
				this._server.SettingControl.Enabled = !this._anyServerRunning;
			}
			this._applicationControl.Enabled = !this._anyServerRunning;
			this._readersControl.Enabled = !this._anyServerRunning;
			// Walks only the direct children of readersNode; nodes whose Tag is not an
			// ILocalReader are skipped.
			foreach (TreeNode _node in this.readersNode.Nodes)
			{
				if (_node.Tag is ILocalReader)
				{
					((ILocalReader)_node.Tag).SettingControl.Enabled = !this._anyServerRunning;
				}
			}
		}

		/// <summary>
		/// True when the local server is in any state other than Stopped, or when the service is
		/// installed and not Stopped. Example: the service is installed and reports StartPending
		/// while the local server is Stopped; the result is true, so Add and Delete in the tree
		/// menu are off and the setting controls are locked.
		/// </summary>
		private bool _anyServerRunning
		{
			get
			{
				return this._server.Status != LocalReaderServer2.Statuses.Stopped ||
					(this._serviceInstalled && this._lastServiceStatus != System.ServiceProcess.ServiceControllerStatus.Stopped);
			}
		}

		/// <summary>
		/// Handles status reports from the service control. Off the UI thread it re-invokes itself
		/// with Invoke, which waits for the UI thread. On the UI thread it records that the service
		/// exists, shows the status name and refreshes what is enabled.
		/// </summary>
		private void _serviceControl_ServiceStatusInfo(object sender, System.ServiceProcess.ServiceControllerStatus status)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new LocalReaderServerServiceSettingControl.ServiceStatusEventHandler(this._serviceControl_ServiceStatusInfo), new object[] { sender, status });
			}
			else
			{
				this._serviceInstalled = true;
				this.labelServiceStatus.Text = status.ToString();
				//----
				if (this._lastServiceStatus != status || this._firstRead)
				{
					// Only a change of status, or the first report, moves the selection to the
					// Service node; repeated identical reports just refresh the label and the
					// enabled state.
					this._firstRead = false;
					this._lastServiceStatus = status;
					this.treeViewConfiguration.SelectedNode = this.serviceNode;
				}
				// Enabled from the status stored above
				this.EnableConfigurationControls();
			}
		}

		/// <summary>
		/// Marks the service as absent. From then on _anyServerRunning depends on the local server
		/// alone, and EnableConfigurationControls enables Start/Stop.
		/// </summary>
		private void _serviceControl_ServiceNotInstalled(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler(this._serviceControl_ServiceNotInstalled), new object[] { sender, e });
			}
			else
			{
				this.labelServiceStatus.Text = "Unknown / not installed";
				this._serviceInstalled = false;
				this.EnableConfigurationControls();
			}
		}

		/// <summary>
		/// Creates a second LocalReaderServer2 with the same logging and event wiring that
		/// MainWindow_Load gives _server, then loads its stored configuration. The catch only
		/// rethrows, so failures reach the caller unchanged.
		/// </summary>
		private void CreateAplicationServer()
		{
			try
			{
				this._applicationServer = new LocalReaderServer2();
				this._applicationServer.LogFile.Add(new LogItem(EventLevel.Info, this, "Started"));
				this._applicationServer.StatusChanged += new LocalReaderServer2.StatusChangedEventHandler(this._server_StatusChanged);
				this._applicationServer.ConnectedClientsChanged += new EventHandler(this._server_ConnectedClientsChanged);
				this._applicationServer.OnLogItem += new LogItemDelegate(this._server_OnLogItem);
				this._applicationServer.DataRead += new CardReadEventHandler(this._server_DataRead);
				this._applicationServer.ReadConfiguration();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Closes the second server, detaches the four handlers that CreateAplicationServer added
		/// and clears the field. When the field is already null, it only sets it to null again.
		/// </summary>
		private void DestroyApplicationServer()
		{
			try
			{
				if (this._applicationServer != null)
				{
					this._applicationServer.Close();
					// Removing a new delegate instance works because delegates compare equal by
					// target and method, so it matches the one added earlier; the same holds in
					// MainWindow_FormClosing.
					this._applicationServer.StatusChanged -= new LocalReaderServer2.StatusChangedEventHandler(this._server_StatusChanged);
					this._applicationServer.ConnectedClientsChanged -= new EventHandler(this._server_ConnectedClientsChanged);
					this._applicationServer.OnLogItem -= new LogItemDelegate(this._server_OnLogItem);
					this._applicationServer.DataRead -= new CardReadEventHandler(this._server_DataRead);
				}
				this._applicationServer = null;
			}
			catch
			{
				throw;
			}
		}

		#region MainWindow events
		/// <summary>
		/// Runs once when the form loads. A failure while loading the stored window configuration
		/// is shown and loading continues. A failure anywhere in the server block is shown and
		/// skips the rest of that block.
		/// </summary>
		void MainWindow_Load(object sender, EventArgs e)
		{
			// Read configuration from the file ConfigurationXml.xml
			try
			{
				ConfigurationXml.LoadConfiguration(this);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Create internal server thread
			try
			{
				this._server = new LocalReaderServer2();
				// Putting the server in the root's Tag is what makes
				// treeViewConfiguration_AfterSelect show the server's SettingControl for that
				// node.
				this.serverNode.Tag = this._server;
				this._server.LogFile.Add(new LogItem(EventLevel.Info, this, "Started"));
				this._server.StatusChanged += new LocalReaderServer2.StatusChangedEventHandler(this._server_StatusChanged);
				this._server.ConnectedClientsChanged += new EventHandler(this._server_ConnectedClientsChanged);
				this._server.OnLogItem += new LogItemDelegate(this._server_OnLogItem);
				this._server.DataRead += new CardReadEventHandler(this._server_DataRead);
				// The handlers are attached before ReadConfiguration, so any log items or status
				// changes it raises already reach the window.
				this._server.ReadConfiguration();
				//----
				this._serviceControl = new LocalReaderServerServiceSettingControl();
				this._serviceControl.Dock = DockStyle.Fill;
				this._serviceControl.BackColor = BackColor;
				this._serviceControl.ServiceNotInstalled += new EventHandler(this._serviceControl_ServiceNotInstalled);
				this._serviceControl.ServiceStatusInfo += new LocalReaderServerServiceSettingControl.ServiceStatusEventHandler(this._serviceControl_ServiceStatusInfo);
				this._serviceControl.BeforeServiceStart += new EventHandler(this._serviceControl_BeforeServiceStart);
				//----
				this._applicationControl = new IDMicroserver2ApplicationSettingControl(this._server.ApplicationSetting);
				// Placed at the top-left instead of docked, unlike the service and readers
				// controls, which fill Panel2.
				this._applicationControl.Location = new Point(0, 0);
				this._applicationControl.BackColor = BackColor;
				//----
				this._readersControl = new ReadersControl();
				this._readersControl.Dock = DockStyle.Fill;
				this._readersControl.BackColor = BackColor;
				// Requests from the readers page go through _readersControl_AddReader to the menu
				// handlers, so they get the same duplicate checks and node setup.
				this._readersControl.AddReader += _readersControl_AddReader;
				//----
				foreach (ILocalReader _reader in this._server.Readers) 				// Add readers to the configuration service setting tree
				{
					// Each reader node shows the reader's Text as it is at load time, and the
					// node's Tag holds the reader for AfterSelect, Delete and the enable loops.
					TreeNode _node = new TreeNode(_reader.Text);
					_node.Tag = _reader;
					this.readersNode.Nodes.Add(_node);

					// The image is chosen by the reader's runtime type and must match the index
					// the matching add handler uses. Both connector types tested here share image
					// 1. A reader of a type not listed keeps the tree's default image, index 0.
					if (_reader is IDReaderSerialConnector.IDReaderSerialConnector || _reader is IDReaderTCPConnector.IDReaderTCPConnector)
					{
						_node.ImageIndex = 1;
						_node.SelectedImageIndex = 1;
					}
					else if (_reader is RALLARIO.APSLANW.APSLANW)
					{
						_node.ImageIndex = 2;
						_node.SelectedImageIndex = 2;
					}
					else if (_reader is RALLARIO.PCSC.PCSCReader)
					{
						_node.ImageIndex = 3;
						_node.SelectedImageIndex = 3;
					}
					else if (_reader is R1USerialConnector.R1USerialConnector)
					{
						_node.ImageIndex = 4;
						_node.SelectedImageIndex = 4;
					}
					else if (_reader is MREM21SerialConnector.MREM21SerialConnector)
					{
						_node.ImageIndex = 5;
						_node.SelectedImageIndex = 5;
					}
					else if (_reader is OCR31xSerialConnector.OCR31xSerialConnector)
					{
						_node.ImageIndex = 6;
						_node.SelectedImageIndex = 6;
					}
					else if (_reader is UB2100SerialConnector.UB2100SerialConnector)
					{
						_node.ImageIndex = 7;
						_node.SelectedImageIndex = 7;
					}
					else if (_reader is USBREM02SerialConnector.USBREM02SerialConnector)
					{
						_node.ImageIndex = 12;
						_node.SelectedImageIndex = 12;
					}
					else if (_reader is TFBarcodeScanner)
					{
						_node.ImageIndex = 14;
						_node.SelectedImageIndex = 14;
					}
					else if (_reader is REM181USBConnector.REM181USBSerialConnector)
					{
						_node.ImageIndex = 15;
						_node.SelectedImageIndex = 15;
					}
					else if (_reader is SystemReaderTCPConnector.SystemReaderTCPConnector)
					{
						_node.ImageIndex = 16;
						_node.SelectedImageIndex = 16;
					}
				}
				//----
				this.treeViewConfiguration.ExpandAll();												// Expand the tree nodes
				// Setting SelectedNode raises AfterSelect, which needs the three setting controls
				// created above. With no readers, the Readers page is shown; otherwise the first
				// reader's settings are shown.
				if (this.readersNode.Nodes.Count == 0) 												// Select the tree node on main window opening
				{
					this.treeViewConfiguration.SelectedNode = this.readersNode;
				}
				else
				{
					this.treeViewConfiguration.SelectedNode = this.readersNode.Nodes[0];
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Raised by the service control just before it starts the service; writes _server's
		/// configuration first. An error is shown, but the event carries plain EventArgs, so the
		/// start cannot be cancelled from here.
		/// </summary>
		private void _serviceControl_BeforeServiceStart(object sender, EventArgs e)
		{
			try
			{
				this._server.WriteConfiguration();
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Turns each card read into text for the clipboard, for keystrokes, or for both. Off the
		/// UI thread it re-invokes itself, because the clipboard needs an STA thread and SendKeys
		/// types into the foreground window. Passport OCR data and all other cards take separate
		/// branches, and an exception in either is shown and drops that read.
		/// </summary>
		private void _server_DataRead(object sender, CardEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new CardReadEventHandler(this._server_DataRead), new object[] { sender, e });
			}
			else if (e.CardType == CardTypes.OCR31EurPassport)
			{
				try
				{
					// Two copies are built. _tempData keeps the bytes as they are, while
					// _tempDataWithNewLine adds "\n" after each 0x0D, turning every carriage
					// return into CR LF on the clipboard. Each byte becomes the char with the same
					// code, for example 0x41 becomes 'A'.
					string _tempData = String.Empty;
					string _tempDataWithNewLine = String.Empty;
					for (int _i = 0; _i < e.OcrData.Length; _i++)
					{
						_tempData += ((char)e.OcrData[_i]).ToString();
						_tempDataWithNewLine += ((char)e.OcrData[_i]).ToString();
						if (e.OcrData[_i] == 0x0D)
						{
							_tempDataWithNewLine += "\n";
						}
					}

					//---------
					if (this._server.ApplicationSetting.CopyToClipboard)
					{
						// The clipboard gets the OCR text without prefix or suffix characters.
						Clipboard.SetText(_tempDataWithNewLine);
					}
					// In this branch the prefix and suffix are added whenever SendKeys is on,
					// without checking AppendCharacrersEnabled or FitLength; the non-OCR branch
					// checks both.
					if (this._server.ApplicationSetting.SendKeys)
					{
						//Sending prefix chars
						for (int _i = this._server.ApplicationSetting.PrefixChars.Count; _i > 0; _i--)
						{
							// Walking from the last prefix down and prepending each one keeps
							// their order. With PrefixChars ["A","B"], step 2 gives "B"+data and
							// step 1 gives "AB"+data.
							_tempData = this._server.ApplicationSetting.PrefixChars[_i - 1] + _tempData;
						}

						//Sending suffix chars
						for (int _i = 0; _i < this._server.ApplicationSetting.SuffixChars.Count; _i++)
						{
							_tempData += this._server.ApplicationSetting.SuffixChars[_i];
						}
						// SendKeys.Send reads characters such as + ^ % ~ ( ) and braces as key
						// codes, so the string is typed as keys, not always as literal text.
						SendKeys.Send(_tempData);
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				try
				{
					// CardString is used as it is unless decimal output is turned on.
					string _tempData = e.CardString;
					//---------
					if (this._server.ApplicationSetting.InterpretDataInDecimalFormat)
					{
						// Reads CardString as hexadecimal and writes it in decimal, for example
						// "1A2B" becomes "6699". Text that is not hex, or a value above
						// UInt64.MaxValue, makes Parse throw, and the read is reported instead of
						// sent.
						_tempData = UInt64.Parse(e.CardString, System.Globalization.NumberStyles.HexNumber).ToString();
					}
					//---------
					if (this._server.ApplicationSetting.SendKeys || this._server.ApplicationSetting.CopyToClipboard)
					{
						// Nothing is shaped when neither output is on. Fit length keeps the
						// rightmost FitLength characters. With FitLength 8, "123456789AB" becomes
						// "456789AB", and "6699" becomes "00006699" only when AppendLeadingZeros
						// is on.
						if (this._server.ApplicationSetting.FitLengthEnabled) 												//---- Fit length
						{
							if (_tempData.Length > this._server.ApplicationSetting.FitLength)
							{
								_tempData = _tempData.Substring(_tempData.Length - this._server.ApplicationSetting.FitLength, this._server.ApplicationSetting.FitLength);
							}
							//--------
							if (this._server.ApplicationSetting.AppendLeadingZeros)
							{
								// Padding runs after trimming, so with a positive FitLength and
								// padding on, the result is exactly FitLength characters long.
								while (_tempData.Length < this._server.ApplicationSetting.FitLength)
								{
									_tempData = "0" + _tempData;
								}
							}
						}
						//---------
						if (this._server.ApplicationSetting.AppendCharacrersEnabled)
						{
							// The prefix and suffix lists are joined in their stored order and
							// wrapped around the value after fitting, so they do not count toward
							// FitLength.
							string _prefix = String.Empty;
							for (int _i = 0; _i < this._server.ApplicationSetting.PrefixChars.Count; _i++)
							{
								_prefix += this._server.ApplicationSetting.PrefixChars[_i];
							}

							string _suffix = String.Empty;
							for (int _i = 0; _i < this._server.ApplicationSetting.SuffixChars.Count; _i++)
							{
								_suffix += this._server.ApplicationSetting.SuffixChars[_i];
							}

							_tempData = _prefix + _tempData + _suffix;
						}
						// Here the clipboard and the keystrokes get the same string, unlike in the
						// OCR branch.
						if (this._server.ApplicationSetting.CopyToClipboard)
						{
							Clipboard.SetText(_tempData);
						}
						if (this._server.ApplicationSetting.SendKeys)
						{
							SendKeys.Send(_tempData);
						}
					}
				}
				catch (Exception err)
				{
					MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Log items are shown newest first. Each item's line is placed before the existing text
		/// and the whole box is replaced, so the text is rebuilt in full for every item.
		/// </summary>
		void _server_OnLogItem(object sender, LogItemEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new LogItemDelegate(this._server_OnLogItem), new object[] { sender, e });
			}
			else
			{
				StringBuilder _tempString = new StringBuilder();
				_tempString.AppendLine(e.LogItem.ToString());
				//----
				_tempString.Append(this.textBoxMessages.Text);
				//----
				this.textBoxMessages.Text = _tempString.ToString();
			}
		}

		/// <summary>
		/// Rebuilds the client list from _server.ConnectedClients, one endpoint per line; with no
		/// clients the box is emptied.
		/// </summary>
		void _server_ConnectedClientsChanged(object sender, EventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new EventHandler(this._server_ConnectedClientsChanged), new object[] { sender, e });
			}
			else
			{
				StringBuilder _tempString = new StringBuilder();
				foreach (EndPoint _endPoint in this._server.ConnectedClients)
				{
					_tempString.AppendLine(_endPoint.ToString());
				}
				this.textBoxConnectedClients.Text = _tempString.ToString();
			}
		}

		/// <summary>
		/// Shows the local server's status. Stopped and Running set the button's caption and image
		/// and switch tabs. Any other status clears Enabled before EnableConfigurationControls sets
		/// it again from the service state.
		/// </summary>
		void _server_StatusChanged(object sender, LocalReaderServer2.Statuses status)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new LocalReaderServer2.StatusChangedEventHandler(this._server_StatusChanged), new object[] { sender, status });
			}
			else
			{
				this.labelLocalThreadStatus.Text = status.ToString();
				//----
				switch (status)
				{
					// Stopped returns to the Configuration tab and empties the client list.
					// Running opens the Status tab, which raises tabControl1_SelectedIndexChanged;
					// that handler can send the user back while Start/Stop is disabled.
					case LocalReaderServer2.Statuses.Stopped:
						{
							this.buttonStartStop.Text = "Start";
							this.buttonStartStop.Image = Properties.Resources.Start_36;
							this.buttonStartStop.Enabled = true;
							//----
							this.tabControl1.SelectedTab = this.tabPageConfiguration;
							this.textBoxConnectedClients.Text = String.Empty;
							//---
							break;
						}
					case LocalReaderServer2.Statuses.Running:
						{
							this.buttonStartStop.Text = "Stop";
							this.buttonStartStop.Image = Properties.Resources.Stop_4_36;
							this.buttonStartStop.Enabled = true;
							//----
							this.tabControl1.SelectedTab = this.tabPageStatus;
							//--
							break;
						}
					default:
						{
							this.buttonStartStop.Enabled = false;
							break;
						}
				}
				// Runs after the switch, so its service-based value for Start/Stop is the one that
				// stays.
				this.EnableConfigurationControls();
			}
		}

		void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Service events are detached first, so status reports that arrive during shutdown no
			// longer reach the form.
			this._serviceControl.ServiceNotInstalled -= new EventHandler(this._serviceControl_ServiceNotInstalled);
			this._serviceControl.ServiceStatusInfo -= new LocalReaderServerServiceSettingControl.ServiceStatusEventHandler(this._serviceControl_ServiceStatusInfo);
			this._serviceControl.BeforeServiceStart -= new EventHandler(this._serviceControl_BeforeServiceStart);
			//-----
			try
			{
				// The window and both splitters are saved into one section under the form's Name,
				// the same name MainWindow_Shown and tabControl1_SelectedIndexChanged load from.
				NameValueCollection _tempCollection = new NameValueCollection();
				_tempCollection = ConfigurationXml.AppendConfiguration(_tempCollection, this);
				_tempCollection = ConfigurationXml.AppendConfiguration(_tempCollection, this.splitContainerConfiguration);
				_tempCollection = ConfigurationXml.AppendConfiguration(_tempCollection, this.splitContainerStatus);
				ConfigurationXml.SetSection(this, this.Name, _tempCollection);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			try
			{
				// The configuration is written before the handlers are removed and the server
				// closed, so the status change from Close is no longer delivered to this window.
				this._server.WriteConfiguration();
				//----
				this._server.StatusChanged -= new LocalReaderServer2.StatusChangedEventHandler(this._server_StatusChanged);
				this._server.ConnectedClientsChanged -= new EventHandler(this._server_ConnectedClientsChanged);
				this._server.OnLogItem -= new LogItemDelegate(this._server_OnLogItem);
				this._server.DataRead -= new CardReadEventHandler(this._server_DataRead);

				// CloseServer shows its own errors and returns, so the final "Stopped" log entry
				// and CloseLogFile still run if Close fails.
				this.CloseServer();
				//----
				this._server.LogFile.Add(new LogItem(EventLevel.Info, this, "Stopped"));
				this._server.CloseLogFile();
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// _server is cleared whether or not the steps above succeeded.
				this._server = null;
				//----
				GC.Collect();
			}
		}
		#endregion

		#region Execution class methods
		/// <summary>
		/// Start server thread
		/// </summary>
		private void OpenServer()
		{
			// Opens only from Stopped; any other status is reported, and nothing happens when
			// _server is null. The button and tabs change later through StatusChanged, not here.
			try
			{
				if (this._server != null)
				{
					if (this._server.Status == LocalReaderServer2.Statuses.Stopped)
					{
						this._server.Open();
					}
					else
					{
						MessageBox.Show(String.Format("Cannot start server, current status is \"{0}\"", this._server.Status), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		///  Stop server thread
		/// </summary>
		private void CloseServer()
		{
			// The client list is cleared at once, before Close, and again when the Stopped status
			// arrives. Errors from Close are shown, not rethrown.
			try
			{
				this.textBoxConnectedClients.Text = String.Empty;
				//----
				if (this._server != null)
				{
					this._server.Close();
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Execution class methods (TreeViewConfiguration)
		/// <summary>
		/// Puts the editor for the selected node into Panel2. Tag tests run first, so reader nodes
		/// and the server root use their objects' SettingControl, while the three untagged fixed
		/// nodes are matched by reference. Controls.Clear detaches the previous control without
		/// disposing it, so the same controls are reused on each visit. A null node or any other
		/// node leaves the panel empty in the tree's colour.
		/// </summary>
		void treeViewConfiguration_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (e.Node == null)
			{
				this.splitContainerConfiguration.Panel2.BackColor = System.Drawing.Color.LightSteelBlue;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
			}
			else if (e.Node.Tag is ILocalReader)
			{
				this.splitContainerConfiguration.Panel2.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
				//--
				ILocalReader _reader = (ILocalReader)e.Node.Tag;
				// Each reader's control goes at the top-left and takes the form's background
				// colour.
				_reader.SettingControl.Location = new System.Drawing.Point(0, 0);
				_reader.SettingControl.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Add(_reader.SettingControl);
			}
			else if (e.Node.Tag is LocalReaderServer2)
			{
				this.splitContainerConfiguration.Panel2.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
				//--
				LocalReaderServer2 _readerServer = (LocalReaderServer2)e.Node.Tag;
				_readerServer.SettingControl.Location = new System.Drawing.Point(0, 0);
				_readerServer.SettingControl.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Add(_readerServer.SettingControl);
			}
			else if (e.Node == this.serviceNode)
			{
				this.splitContainerConfiguration.Panel2.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
				this.splitContainerConfiguration.Panel2.Controls.Add(this._serviceControl);
			}
			else if (e.Node == this.applicationNode)
			{
				this.splitContainerConfiguration.Panel2.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
				this.splitContainerConfiguration.Panel2.Controls.Add(this._applicationControl);
			}
			else if (e.Node == this.readersNode)
			{
				this.splitContainerConfiguration.Panel2.BackColor = BackColor;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
				this.splitContainerConfiguration.Panel2.Controls.Add(this._readersControl);
			}
			else
			{
				this.splitContainerConfiguration.Panel2.BackColor = System.Drawing.Color.LightSteelBlue;
				this.splitContainerConfiguration.Panel2.Controls.Clear();
			}
			// Repaints the panel at once after the swap.
			this.splitContainerConfiguration.Panel2.Refresh();
		}

		/// <summary>
		/// Maps a reader type requested by the readers page to its menu handler. A type that is not
		/// listed does nothing.
		/// </summary>
		private void _readersControl_AddReader(object sender, Type type)
		{
			if (type == typeof(IDReaderSerialConnector.IDReaderSerialConnector))
			{
				this.access7C2serialPortToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(IDReaderTCPConnector.IDReaderTCPConnector))
			{
				this.access7C2TCPipToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(RALLARIO.APSLANW.APSLANW))
			{
				this.aPSLANWIEGANDModeToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(RALLARIO.PCSC.PCSCReader))
			{
				this.hIDOmnikeyToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(R1USerialConnector.R1USerialConnector))
			{
				this.lektorD1USBToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(MREM21SerialConnector.MREM21SerialConnector))
			{
				this.mREM21ToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(OCR31xSerialConnector.OCR31xSerialConnector))
			{
				this.oCR31xToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(UB2100SerialConnector.UB2100SerialConnector))
			{
				this.uB2100ToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(USBREM02SerialConnector.USBREM02SerialConnector))
			{
				this.uSBREM02ToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(TFBarcodeScanner))
			{
				this.lS2208BarcodeReaderToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(REM181USBConnector.REM181USBSerialConnector))
			{
				this.rEM181USBToolStripMenuItem_Click(this, EventArgs.Empty);
			}
			else if (type == typeof(SystemReaderTCPConnector.SystemReaderTCPConnector))
			{
				this.systemReaderToolStripMenuItem_Click(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Adds an IDReaderSerialConnector through the checks every add handler shares. If a reader
		/// of this type exists, the user must confirm a duplicate. Otherwise, if any reader exists,
		/// the user must confirm adding another. An empty list adds without asking, and both
		/// questions default to No.
		/// </summary>
		private void access7C2serialPortToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				// The 'is' test also matches types derived from this one, so such a reader counts
				// as already present.
				if (_tempNode.Tag is (IDReaderSerialConnector.IDReaderSerialConnector))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "Access 7C2 (serial port)"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				IDReaderSerialConnector.IDReaderSerialConnector _tempReader = new IDReaderSerialConnector.IDReaderSerialConnector();
				// The reader goes into _server.Readers and into the tree together. Selecting the
				// new node raises AfterSelect, which shows its SettingControl. Nothing is written
				// to storage until WriteConfiguration runs at start, at service start or at
				// closing.
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 1;
				_tempNode.SelectedImageIndex = 1;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for IDReaderTCPConnector. It is checked only against its own type, so a serial
		/// and a TCP/IP connector are treated as different types.
		/// </summary>
		private void access7C2TCPipToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (IDReaderTCPConnector.IDReaderTCPConnector))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "Access 7C2 (TCP/IP)"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				IDReaderTCPConnector.IDReaderTCPConnector _tempReader = new IDReaderTCPConnector.IDReaderTCPConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				// Uses image 1 like the serial connector, as in MainWindow_Load.
				_tempNode.ImageIndex = 1;
				_tempNode.SelectedImageIndex = 1;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for APSLANW, with image 2.
		/// </summary>
		private void aPSLANWIEGANDModeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (RALLARIO.APSLANW.APSLANW))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "APSLAN (WIEGAND mode)"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				RALLARIO.APSLANW.APSLANW _tempReader = new RALLARIO.APSLANW.APSLANW();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 2;
				_tempNode.SelectedImageIndex = 2;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for PCSCReader; the duplicate question names it by its menu text.
		/// </summary>
		private void hIDOmnikeyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (RALLARIO.PCSC.PCSCReader))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "HID Omnikey"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				RALLARIO.PCSC.PCSCReader _tempReader = new RALLARIO.PCSC.PCSCReader();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				// Image 3, matching MainWindow_Load for PCSCReader.
				_tempNode.ImageIndex = 3;
				_tempNode.SelectedImageIndex = 3;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for R1USerialConnector, with image 4.
		/// </summary>
		private void lektorD1USBToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (R1USerialConnector.R1USerialConnector))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "Lektor D-1-USB"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				R1USerialConnector.R1USerialConnector _tempReader = new R1USerialConnector.R1USerialConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 4;
				_tempNode.SelectedImageIndex = 4;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Refuses this reader outright when SystemInfo.IsSevenOrLater is true, before any
		/// duplicate check. Otherwise it follows the usual flow with image 5.
		/// </summary>
		private void mREM21ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (SystemInfo.IsSevenOrLater)
			{
				MessageBox.Show(String.Format(rsSelectedReaderIsNotSupportedOnCurrentOperatingSystem, "MREM 21"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				bool _readerTypeAlreadyExists = false;
				bool _addReader = false;
				/* Check if we alredy have this type of reader in current configuration */
				foreach (TreeNode _tempNode in this.readersNode.Nodes)
				{
					if (_tempNode.Tag is (MREM21SerialConnector.MREM21SerialConnector))
					{
						_readerTypeAlreadyExists = true;
						break;
					}
				}
				if (_readerTypeAlreadyExists)
				{
					if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "MREM 21"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					if (this.readersNode.Nodes.Count > 0)
					{
						if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							_addReader = true;
						}
					}
					else
					{
						_addReader = true;
					}
				}
				if (_addReader)
				{
					MREM21SerialConnector.MREM21SerialConnector _tempReader = new MREM21SerialConnector.MREM21SerialConnector();
					this._server.Readers.Add(_tempReader);
					TreeNode _tempNode = new TreeNode(_tempReader.Text);
					_tempNode.Tag = _tempReader;
					_tempNode.ImageIndex = 5;
					_tempNode.SelectedImageIndex = 5;
					this.readersNode.Nodes.Add(_tempNode);
					this.treeViewConfiguration.SelectedNode = _tempNode;
				}
			}
		}

		/// <summary>
		/// Same flow for OCR31xSerialConnector, with image 6.
		/// </summary>
		private void oCR31xToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (OCR31xSerialConnector.OCR31xSerialConnector))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "OCR 31x"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				OCR31xSerialConnector.OCR31xSerialConnector _tempReader = new OCR31xSerialConnector.OCR31xSerialConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 6;
				_tempNode.SelectedImageIndex = 6;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for UB2100SerialConnector, with image 7.
		/// </summary>
		private void uB2100ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (UB2100SerialConnector.UB2100SerialConnector))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "UB 2100"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				UB2100SerialConnector.UB2100SerialConnector _tempReader = new UB2100SerialConnector.UB2100SerialConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 7;
				_tempNode.SelectedImageIndex = 7;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for USBREM02SerialConnector, with image 12, since 8 to 11 belong to the fixed
		/// nodes.
		/// </summary>
		private void uSBREM02ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is (USBREM02SerialConnector.USBREM02SerialConnector))
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "USBREM 02"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				USBREM02SerialConnector.USBREM02SerialConnector _tempReader = new USBREM02SerialConnector.USBREM02SerialConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 12;
				_tempNode.SelectedImageIndex = 12;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Prepares the tree's menu each time it opens, from the selection and _anyServerRunning.
		/// With nothing selected, all three items are off. While idle, Add reader works on the
		/// Readers node or a reader node, and Delete only on a reader node. While a server runs,
		/// both are off, and Use TFCFG file is on only for a REM181USBSerialConnector node. The
		/// menu still opens in every case.
		/// </summary>
		private void contextMenuStripTreeViewConfiguration_Opening(object sender, CancelEventArgs e)
		{
			if (this.treeViewConfiguration.SelectedNode == null)
			{
				this.addReaderToolStripMenuItem.Enabled = false;
				this.deleteToolStripMenuItem.Enabled = false;
				this.useTFCFGFileToolStripMenuItem.Enabled = false;
				return;
			}
			else
			{
				if (!this._anyServerRunning)
				{
					this.addReaderToolStripMenuItem.Enabled = this.treeViewConfiguration.SelectedNode == this.readersNode || this.treeViewConfiguration.SelectedNode.Tag is ILocalReader;
					this.deleteToolStripMenuItem.Enabled = this.treeViewConfiguration.SelectedNode.Tag is ILocalReader;
					this.useTFCFGFileToolStripMenuItem.Enabled = false;
				}
				else
				{
					this.addReaderToolStripMenuItem.Enabled = false;
					this.deleteToolStripMenuItem.Enabled = false;
					this.useTFCFGFileToolStripMenuItem.Enabled = (this.treeViewConfiguration.SelectedNode.Tag is REM181USBConnector.REM181USBSerialConnector);
				}
			}
		}
		#endregion
		#region ContextMenuStripTreeViewConfiguration (ToolStripItem (Delete))
		/// <summary>
		/// Same confirmation path as the Delete key.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Delete();
		}

		/// <summary>
		/// Asks for confirmation, with No as the default, and removes the reader from
		/// _server.Readers before removing its node. Only nodes tagged with an ILocalReader are
		/// handled, so the fixed nodes cannot be deleted here.
		/// </summary>
		private void Delete()
		{
			if (this.treeViewConfiguration.SelectedNode != null)
			{
				if (this.treeViewConfiguration.SelectedNode.Tag is ILocalReader)
				{
					if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReallyDeleteReader, ((ILocalReader)this.treeViewConfiguration.SelectedNode.Tag).Text), "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						this._server.Readers.Remove((ILocalReader)this.treeViewConfiguration.SelectedNode.Tag);
						// The node is removed from its own parent (Readers): Mono's root collection
						// ignores a node that is not directly in it.
						this.treeViewConfiguration.SelectedNode.Remove();
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// From Stopped, it writes the configuration (an error is shown, but starting still goes
		/// ahead) and opens only if CheckPorts passes. From Running, it closes. Any other status is
		/// reported and nothing changes. The button's text and image change later, through
		/// _server_StatusChanged.
		/// </summary>
		void buttonStartStop_Click(object sender, EventArgs e)
		{
			if (this._server == null)
			{
				MessageBox.Show("Cannot start server, internal server thread is not initialized.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				switch (this._server.Status)
				{
					case LocalReaderServer2.Statuses.Stopped:
						{
							try
							{
								this._server.WriteConfiguration();
							}
							catch (Exception err)
							{
								MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							//----
							if (this.CheckPorts())
							{
								this.OpenServer();
							}
							break;
						}
					case LocalReaderServer2.Statuses.Running:
						{
							this.CloseServer();
							break;
						}
					default:
						{
							MessageBox.Show(String.Format("Cannot change server status, current status is \"{0}\".", this._server.Status), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Only plain Delete and Insert are handled. Keys with modifiers are ignored. Delete is
		/// locked while a server runs, as the menu's Delete is.
		/// </summary>
		private void treeViewConfiguration_KeyDown(object sender, KeyEventArgs e)
		{
			// The server check is repeated here because Delete() does not check it.
			if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
			{
				if (this.contextMenuStripTreeViewConfiguration.Enabled && !this._anyServerRunning)
				{
					this.Delete();
				}
			}
			// Insert also needs a selected node, because the menu is placed at that node's bounds.
			if (e.KeyCode == Keys.Insert && e.Modifiers == Keys.None && this.treeViewConfiguration.SelectedNode != null)
			{
				if (this.contextMenuStripTreeViewConfiguration.Enabled)
				{
					if (this.treeViewConfiguration.SelectedNode == readersNode ||
						this.treeViewConfiguration.SelectedNode.Tag is ILocalReader)
					{
						// Show raises Opening, so Add reader is already disabled there while a
						// server runs. The Add submenu is then opened with its first entry
						// selected, so the arrow keys can pick a reader type.
						contextMenuStripTreeViewConfiguration.Show(this.treeViewConfiguration, this.treeViewConfiguration.SelectedNode.Bounds.X, this.treeViewConfiguration.SelectedNode.Bounds.Y);
						this.addReaderToolStripMenuItem.ShowDropDown();
						this.access7C2serialPortToolStripMenuItem.Select();
					}
				}
			}
		}

		/// <summary>
		/// Toggles visibility, so one item both shows and hides; its caption is set when the menu
		/// opens.
		/// </summary>
		private void showToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Visible = !this.Visible;
		}

		private void contextMenuStripNotifyIcon_Opening(object sender, CancelEventArgs e)
		{
			if (this.Visible)
			{
				this.showToolStripMenuItem.Text = "Hide";
			}
			else
			{
				this.showToolStripMenuItem.Text = "Show";
			}
		}
		/// <summary>
		/// Checks for COM ports names in _server.
		/// </summary>
		/// <returns>False if a configured COM port was not found.</returns>
		private bool CheckPorts()
		{
			// Compares each serial-port reader's PortName with the names PortNames.GetPortNames
			// returns, ignoring case, so "com3" matches "COM3". Readers that are not
			// ISerialPortConnector are not checked, and with _server null the result is true.
			List<string> _comPortsNames = PortNames.GetPortNames();
			bool _foundNonExistingPortName = false;
			string _namesOfNonExistingPorts = string.Empty;
			if (this._server != null)
			{
				foreach (ILocalReader _reader in this._server.Readers)
				{
					if (_reader is ISerialPortConnector)
					{
						bool _found = false;
						foreach (string _comPortName in _comPortsNames)
						{
							if (string.Compare(_comPortName, ((ISerialPortConnector)_reader).PortName, true) == 0)
							{
								_found = true;
								break;
							}
						}
						if (!_found)
						{
							// Missing names are joined with ", ", for example "COM3, COM7".
							_namesOfNonExistingPorts = _namesOfNonExistingPorts == string.Empty ? ((ISerialPortConnector)_reader).PortName : _namesOfNonExistingPorts + ", " + ((ISerialPortConnector)_reader).PortName;
							_foundNonExistingPortName = true;
						}
					}
				}
			}
			//----------
			if (_foundNonExistingPortName & !this._debug)
			{
				// A comma picks the plural message: "COM3, COM7" gives "COM ports not found (COM3,
				// COM7).". With _debug on, missing ports are not reported and true is returned.
				MessageBox.Show(_namesOfNonExistingPorts.Contains(",") ? "Cannot start server, COM ports not found (" + _namesOfNonExistingPorts + ")." : "Cannot start server, COM port not found (" + _namesOfNonExistingPorts + ").", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads the saved window and configuration splitter layout once the form is shown. This
		/// handler assumes _server was created in MainWindow_Load.
		/// </summary>
		private void MainWindow_Shown(object sender, EventArgs e)
		{
			// Read application user configuration
			ConfigurationXml.LoadConfiguration(this, this.Name, this.splitContainerConfiguration);
			//----
			if (this._server.ApplicationSetting.StartAndMinimize)
			{
				// With StartAndMinimize on, the server opens and the window hides only when every
				// configured serial port exists. OpenServer shows its own errors, so the window
				// still hides if opening fails.
				if (this.CheckPorts())
				{
					this.OpenServer();
					this.Visible = false;
				}
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.tabControl1.SelectedTab == this.tabPageStatus)
			{
				// The Status splitter layout is loaded on the first visit to that tab, not at
				// startup.
				if (!this.tabPageStatusDisplayed)
				{
					this.tabPageStatusDisplayed = true;
					ConfigurationXml.LoadConfiguration(this, this.Name, this.splitContainerStatus);
				}
			}
			// While Start/Stop is disabled, the Status tab cannot stay selected: selection returns
			// to Configuration and the user is offered the log folder. Setting SelectedTab raises
			// this handler again with the Configuration tab, which passes neither test.
			if (!this.buttonStartStop.Enabled && this.tabControl1.SelectedTab == this.tabPageStatus)
			{
				this.tabControl1.SelectedTab = this.tabPageConfiguration;
				if (MessageBox.Show("Service is runnig, current status is saved in the log file.\r\nDo you want to open the log files folder?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
				{
					this.openFolderWithLogFilesToolStripMenuItem_Click(this, EventArgs.Empty);
				}
			}
		}

		#region ToolStripMenu
		/// <summary>
		/// Close raises FormClosing, which saves the layout and configuration and shuts the server
		/// down.
		/// </summary>
		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Shows the File menu under the button's bottom-left corner.
		/// </summary>
		private void buttonFile_Click(object sender, EventArgs e)
		{
			this.contextMenuStripFile.Show(this.buttonFile, 0, this.buttonFile.Height);
		}

		/// <summary>
		/// The Help menu opens the same way.
		/// </summary>
		private void buttonHelp_Click(object sender, EventArgs e)
		{
			this.contextMenuStripHelp.Show(this.buttonHelp, 0, this.buttonHelp.Height);
		}

		/// <summary>
		/// Show the folder with log files.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void openFolderWithLogFilesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Hands the log directory to the shell, which opens it with the default folder
			// handler; any error, including a missing folder, is shown.
			try
			{
				Process.Start(this._server.LogFile.LogDir);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Display help file in the pdf reader.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void displayHelpFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			String _filePath = string.Format("{0}{1}{2}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.DirectorySeparatorChar, rsHelpFileNameCZ);
			try
			{
				Process.Start("file://" + _filePath);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message + "\r\n(" + _filePath + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void toolStripMenuItem3_Click(object sender, EventArgs e)
		{
			// Same as displayHelpFileToolStripMenuItem_Click, but for rsHelpFileNameEN.
			String _filePath = String.Format("{0}{1}{2}", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.DirectorySeparatorChar, rsHelpFileNameEN);
			try
			{
				Process.Start("file://" + _filePath);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message + "\r\n(" + _filePath + ")", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void aboutIDMicroserver2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog is shown modally over the main window.
			new AboutDlg().ShowDialog();
		}
		#endregion

		/// <summary>
		/// Wired to both Click and DoubleClick of the tray icon. It toggles visibility and, when
		/// the window becomes visible while minimized, restores it, because MainWindow_SizeChanged
		/// hides it on minimize.
		/// </summary>
		void notifyIconIDMicroserver2Application_DoubleClick(object sender, EventArgs e)
		{
			this.Visible = !this.Visible;
			if (this.Visible && this.WindowState == FormWindowState.Minimized)
			{
				this.WindowState = FormWindowState.Normal;
			}
		}

		void MainWindow_SizeChanged(object sender, EventArgs e)
		{
			// Minimizing hides the window, so only the tray icon and its menu can bring it back.
			if (this.WindowState == FormWindowState.Minimized)
			{
				this.Visible = false;
			}
		}

		#region LS 2208 Barcode Reader
		/// <summary>
		/// Differs from the other add handlers in two ways. A second TFBarcodeScanner is refused
		/// with an information box instead of being asked about. The whole method is wrapped so
		/// that a TypeInitializationException from constructing TFBarcodeScanner gets the driver
		/// message, while other errors show their own text.
		/// </summary>
		private void lS2208BarcodeReaderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				bool _readerTypeAlreadyExists = false;
				bool _addReader = false;
				/* Check if we alredy have this type of reader in current configuration */
				foreach (TreeNode _tempNode in this.readersNode.Nodes)
				{
					if (_tempNode.Tag is TFBarcodeScanner)
					{
						_readerTypeAlreadyExists = true;
						break;
					}
				}
				if (_readerTypeAlreadyExists)
				{
					MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExistsAndCannotBeUsed, "LS 2208"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				}
				else
				{
					if (this.readersNode.Nodes.Count > 0)
					{
						if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						{
							_addReader = true;
						}
					}
					else
					{
						_addReader = true;
					}
				}

				if (_addReader)
				{
					TFBarcodeScanner _tempReader = new TFBarcodeScanner();
					this._server.Readers.Add(_tempReader);
					TreeNode _tempNode = new TreeNode(_tempReader.Text);
					_tempNode.Tag = _tempReader;
					// Image 14, matching MainWindow_Load for TFBarcodeScanner.
					_tempNode.ImageIndex = 14;
					_tempNode.SelectedImageIndex = 14;
					this.readersNode.Nodes.Add(_tempNode);
					this.treeViewConfiguration.SelectedNode = _tempNode;
				}
			}
			catch (TypeInitializationException)
			{
				MessageBox.Show(IDMicroserver2Application.MainWindow.rsErrorOnAddingBarcodeReader, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Same flow for REM181USBSerialConnector, with image 15. This is the reader type the Use
		/// TFCFG file item works with.
		/// </summary>
		private void rEM181USBToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is REM181USBConnector.REM181USBSerialConnector)
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "REM181.USB"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				REM181USBConnector.REM181USBSerialConnector _tempReader = new REM181USBConnector.REM181USBSerialConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 15;
				_tempNode.SelectedImageIndex = 15;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}

		/// <summary>
		/// Same flow for SystemReaderTCPConnector, with image 16, the last entry in the image list.
		/// </summary>
		private void systemReaderToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool _readerTypeAlreadyExists = false;
			bool _addReader = false;
			/* Check if we alredy have this type of reader in current configuration */
			foreach (TreeNode _tempNode in this.readersNode.Nodes)
			{
				if (_tempNode.Tag is SystemReaderTCPConnector.SystemReaderTCPConnector)
				{
					_readerTypeAlreadyExists = true;
					break;
				}
			}
			if (_readerTypeAlreadyExists)
			{
				if (MessageBox.Show(String.Format(IDMicroserver2Application.MainWindow.rsReaderTypeAlreadyExists, "System reader"), "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					_addReader = true;
				}
			}
			else
			{
				if (this.readersNode.Nodes.Count > 0)
				{
					if (MessageBox.Show(rsReaderAlreadyExists, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						_addReader = true;
					}
				}
				else
				{
					_addReader = true;
				}
			}
			if (_addReader)
			{
				SystemReaderTCPConnector.SystemReaderTCPConnector _tempReader = new SystemReaderTCPConnector.SystemReaderTCPConnector();
				this._server.Readers.Add(_tempReader);
				TreeNode _tempNode = new TreeNode(_tempReader.Text);
				_tempNode.Tag = _tempReader;
				_tempNode.ImageIndex = 16;
				_tempNode.SelectedImageIndex = 16;
				this.readersNode.Nodes.Add(_tempNode);
				this.treeViewConfiguration.SelectedNode = _tempNode;
			}
		}
		#endregion

		/// <summary>
		/// Loads a TFCFG file for the selected REM181USBSerialConnector and, after a serial-number
		/// match and a confirmation, passes it to that reader's ConsumeTFCFG. The cast relies on
		/// the Opening handler, which enables this item only for such a node while a server runs.
		/// The body goes through Invoke, which runs it at once when called on the UI thread.
		/// </summary>
		private void useTFCFGFileToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Invoke(new Action(() =>
			{
				string _snOfReader = ((REM181USBConnector.REM181USBSerialConnector)this.treeViewConfiguration.SelectedNode.Tag).SerialNumber;
				OpenFileDialog _openFileDialog = new OpenFileDialog();
				_openFileDialog.Title = "Open TFCFG file";
				_openFileDialog.DefaultExt = "*.tfcfg";
				_openFileDialog.Filter = "TFCGF files (*.tfcfg)|*.tfcfg";
				// The dialog starts in the folder of the last file used, otherwise on the Desktop.
				// The suggested name is the reader's SerialNumber plus ".tfcfg" when the serial is
				// known; otherwise it is the last file's name, but only when a last file exists.
				if (this._server.ApplicationSetting.LastTFCFGFileName.Length > 0)
				{
					_openFileDialog.InitialDirectory = Path.GetDirectoryName(this._server.ApplicationSetting.LastTFCFGFileName);
					if (_snOfReader != String.Empty)
					{
						_openFileDialog.FileName = _snOfReader + ".tfcfg";
					}
					else
					{
						_openFileDialog.FileName = this._server.ApplicationSetting.LastTFCFGFileName;
					}
				}
				else
				{
					_openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					if (_snOfReader != String.Empty)
					{
						_openFileDialog.FileName = _snOfReader + ".tfcfg";
					}
				}

				if (_openFileDialog.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// The chosen name is stored before loading, so it is remembered even when
						// the file fails to load or does not match.
						this._server.ApplicationSetting.LastTFCFGFileName = _openFileDialog.FileName;
						XmlDocument _xmlDocument = new XmlDocument();
						// With XmlResolver null, DTDs and external entities that the file
						// references are not fetched.
						_xmlDocument.XmlResolver = null;
						_xmlDocument.Load(this._server.ApplicationSetting.LastTFCFGFileName);
						TFCFG _tfcfg = new TFCFG();
						_tfcfg.FromXmlDocument(_xmlDocument);

						if (_snOfReader != String.Empty)
						{
							// The file's SerialNumber is formatted as eight uppercase hex digits
							// and compared exactly. 0x1A2B gives "00001A2B", so a reader serial of
							// "1A2B" or "00001a2b" does not match.
							if (_snOfReader == _tfcfg.SerialNumber.ToString("X8"))
							{
								String _msg = String.Format(
									"Device SN: {0}\r\n" +
									"Description: {1}\r\n" +
									"Created on: {2}\r\n" +
									"Do you really want to use the file to upgrade the reader?",
									_tfcfg.SerialNumber.ToString("X8"),
									_tfcfg.Description,
									DateTime.Now.ToString("yyyy/MM/dd hh:mm:ss"));
								if (DialogResult.Yes == MessageBox.Show(_msg, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
								{
									// Selecting Status raises tabControl1_SelectedIndexChanged,
									// which returns to Configuration while Start/Stop is disabled.
									this.tabControl1.SelectedTab = this.tabPageStatus;
									((REM181USBConnector.REM181USBSerialConnector)this.treeViewConfiguration.SelectedNode.Tag).ConsumeTFCFG(_tfcfg);
								}
							}
							else
							{
								MessageBox.Show("The TFCFG file is created for device a with different SN.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
						else
						{
							// An empty reader serial ends the operation after the file has been
							// loaded and its name stored.
							MessageBox.Show("Connected reader SN is not read. Cannot perform the upgrade operation.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					catch (Exception err)
					{
						MessageBox.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}));
		}
	}
}
