namespace IDMicroserver2Application
{
	partial class MainWindow
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the form's controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
			this.panelTopMenu = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panelServerStatus = new System.Windows.Forms.Panel();
			this.tableLayoutPanelStatus = new System.Windows.Forms.TableLayoutPanel();
			this.labelServiceStatus = new System.Windows.Forms.Label();
			this.labelLocalThreadStatus = new System.Windows.Forms.Label();
			this.labelLocalThread = new System.Windows.Forms.Label();
			this.labelService = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.panelFilter = new System.Windows.Forms.Panel();
			this.panelControlButtonsContainer = new System.Windows.Forms.Panel();
			this.panelControlButtons = new System.Windows.Forms.Panel();
			this.panelControlButtonsHint = new System.Windows.Forms.Panel();
			this.labelControlButtonsHint = new System.Windows.Forms.Label();
			this.panelMenuButtons = new System.Windows.Forms.Panel();
			this.panelOperatingModeButtons = new System.Windows.Forms.Panel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonStartStop = new System.Windows.Forms.Button();
			this.buttonFile = new System.Windows.Forms.Button();
			this.splitContainerConfiguration = new System.Windows.Forms.SplitContainer();
			this.treeViewConfiguration = new System.Windows.Forms.TreeView();
			this.contextMenuStripTreeViewConfiguration = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addReaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.access7C2serialPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.access7C2TCPipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aPSLANWIEGANDModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hIDOmnikeyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lektorD1USBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mREM21ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.oCR31xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uB2100ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uSBREM02ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lS2208BarcodeReaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.rEM181USBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.systemReaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.useTFCFGFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageListTreeViewConfiguration = new System.Windows.Forms.ImageList(this.components);
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageConfiguration = new System.Windows.Forms.TabPage();
			this.tabPageStatus = new System.Windows.Forms.TabPage();
			this.splitContainerStatus = new System.Windows.Forms.SplitContainer();
			this.textBoxConnectedClients = new System.Windows.Forms.TextBox();
			this.panelConnectedClients = new System.Windows.Forms.Panel();
			this.labelConnectedClients = new System.Windows.Forms.Label();
			this.textBoxMessages = new System.Windows.Forms.TextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.labelMessages = new System.Windows.Forms.Label();
			this.notifyIconIDMicroserver2Application = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStripNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.showToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripFile = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.openFolderWithLogFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStripHelp = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.displayHelpFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutIDMicroserver2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelTopMenu.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panelServerStatus.SuspendLayout();
			this.tableLayoutPanelStatus.SuspendLayout();
			this.panelFilter.SuspendLayout();
			this.panelControlButtonsContainer.SuspendLayout();
			this.panelControlButtonsHint.SuspendLayout();
			this.panelMenuButtons.SuspendLayout();
			this.panelOperatingModeButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerConfiguration)).BeginInit();
			this.splitContainerConfiguration.Panel1.SuspendLayout();
			this.splitContainerConfiguration.SuspendLayout();
			this.contextMenuStripTreeViewConfiguration.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPageConfiguration.SuspendLayout();
			this.tabPageStatus.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerStatus)).BeginInit();
			this.splitContainerStatus.Panel1.SuspendLayout();
			this.splitContainerStatus.Panel2.SuspendLayout();
			this.splitContainerStatus.SuspendLayout();
			this.panelConnectedClients.SuspendLayout();
			this.panel2.SuspendLayout();
			this.contextMenuStripNotifyIcon.SuspendLayout();
			this.contextMenuStripFile.SuspendLayout();
			this.contextMenuStripHelp.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopMenu
			// 
			this.panelTopMenu.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panelTopMenu.Controls.Add(this.panel1);
			this.panelTopMenu.Controls.Add(this.panelFilter);
			this.panelTopMenu.Controls.Add(this.panelMenuButtons);
			this.panelTopMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTopMenu.Location = new System.Drawing.Point(0, 0);
			this.panelTopMenu.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelTopMenu.Name = "panelTopMenu";
			this.panelTopMenu.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.panelTopMenu.Size = new System.Drawing.Size(806, 72);
			this.panelTopMenu.TabIndex = 6;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(215, 228, 242);
			this.panel1.Controls.Add(this.panelServerStatus);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(272, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(534, 69);
			this.panel1.TabIndex = 5;
			// 
			// panelServerStatus
			// 
			this.panelServerStatus.Controls.Add(this.tableLayoutPanelStatus);
			this.panelServerStatus.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelServerStatus.Location = new System.Drawing.Point(211, 0);
			this.panelServerStatus.Name = "panelServerStatus";
			this.panelServerStatus.Size = new System.Drawing.Size(323, 69);
			this.panelServerStatus.TabIndex = 0;
			// 
			// tableLayoutPanelStatus
			// 
			this.tableLayoutPanelStatus.BackColor = System.Drawing.Color.FromArgb(244, 247, 252);
			this.tableLayoutPanelStatus.ColumnCount = 2;
			this.tableLayoutPanelStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelStatus.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanelStatus.Controls.Add(this.labelServiceStatus, 1, 2);
			this.tableLayoutPanelStatus.Controls.Add(this.labelLocalThreadStatus, 1, 1);
			this.tableLayoutPanelStatus.Controls.Add(this.labelLocalThread, 0, 1);
			this.tableLayoutPanelStatus.Controls.Add(this.labelService, 0, 2);
			this.tableLayoutPanelStatus.Controls.Add(this.labelStatus, 0, 0);
			this.tableLayoutPanelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelStatus.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelStatus.Name = "tableLayoutPanelStatus";
			this.tableLayoutPanelStatus.RowCount = 3;
			this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanelStatus.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
			this.tableLayoutPanelStatus.Size = new System.Drawing.Size(323, 69);
			this.tableLayoutPanelStatus.TabIndex = 0;
			// 
			// labelServiceStatus
			// 
			this.labelServiceStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelServiceStatus.Location = new System.Drawing.Point(164, 46);
			this.labelServiceStatus.Name = "labelServiceStatus";
			this.labelServiceStatus.Size = new System.Drawing.Size(156, 23);
			this.labelServiceStatus.TabIndex = 3;
			this.labelServiceStatus.Text = "Unknown / not installed";
			this.labelServiceStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelLocalThreadStatus
			// 
			this.labelLocalThreadStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLocalThreadStatus.Location = new System.Drawing.Point(164, 23);
			this.labelLocalThreadStatus.Name = "labelLocalThreadStatus";
			this.labelLocalThreadStatus.Size = new System.Drawing.Size(156, 23);
			this.labelLocalThreadStatus.TabIndex = 2;
			this.labelLocalThreadStatus.Text = "Stopped";
			this.labelLocalThreadStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelLocalThread
			// 
			this.labelLocalThread.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelLocalThread.Location = new System.Drawing.Point(3, 23);
			this.labelLocalThread.Name = "labelLocalThread";
			this.labelLocalThread.Size = new System.Drawing.Size(155, 23);
			this.labelLocalThread.TabIndex = 0;
			this.labelLocalThread.Text = "Application server";
			this.labelLocalThread.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelService
			// 
			this.labelService.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelService.Location = new System.Drawing.Point(3, 46);
			this.labelService.Name = "labelService";
			this.labelService.Size = new System.Drawing.Size(155, 23);
			this.labelService.TabIndex = 1;
			this.labelService.Text = "Service server";
			this.labelService.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelStatus
			// 
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelStatus.BackColor = System.Drawing.Color.SteelBlue;
			this.tableLayoutPanelStatus.SetColumnSpan(this.labelStatus, 2);
			this.labelStatus.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.labelStatus.ForeColor = System.Drawing.Color.White;
			this.labelStatus.Location = new System.Drawing.Point(0, 0);
			this.labelStatus.Margin = new System.Windows.Forms.Padding(0);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(323, 23);
			this.labelStatus.TabIndex = 4;
			this.labelStatus.Text = "Current status";
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panelFilter
			// 
			this.panelFilter.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panelFilter.Controls.Add(this.panelControlButtonsContainer);
			this.panelFilter.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelFilter.Location = new System.Drawing.Point(272, 0);
			this.panelFilter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelFilter.Name = "panelFilter";
			this.panelFilter.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.panelFilter.Size = new System.Drawing.Size(0, 69);
			this.panelFilter.TabIndex = 4;
			// 
			// panelControlButtonsContainer
			// 
			this.panelControlButtonsContainer.BackColor = System.Drawing.Color.FromArgb(215, 228, 242);
			this.panelControlButtonsContainer.Controls.Add(this.panelControlButtons);
			this.panelControlButtonsContainer.Controls.Add(this.panelControlButtonsHint);
			this.panelControlButtonsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControlButtonsContainer.Location = new System.Drawing.Point(1, 0);
			this.panelControlButtonsContainer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelControlButtonsContainer.Name = "panelControlButtonsContainer";
			this.panelControlButtonsContainer.Size = new System.Drawing.Size(0, 69);
			this.panelControlButtonsContainer.TabIndex = 2;
			// 
			// panelControlButtons
			// 
			this.panelControlButtons.BackColor = System.Drawing.Color.FromArgb(215, 228, 242);
			this.panelControlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelControlButtons.Location = new System.Drawing.Point(0, 0);
			this.panelControlButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelControlButtons.Name = "panelControlButtons";
			this.panelControlButtons.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.panelControlButtons.Size = new System.Drawing.Size(0, 38);
			this.panelControlButtons.TabIndex = 3;
			// 
			// panelControlButtonsHint
			// 
			this.panelControlButtonsHint.BackColor = System.Drawing.Color.FromArgb(244, 247, 252);
			this.panelControlButtonsHint.Controls.Add(this.labelControlButtonsHint);
			this.panelControlButtonsHint.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControlButtonsHint.Location = new System.Drawing.Point(0, 38);
			this.panelControlButtonsHint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelControlButtonsHint.Name = "panelControlButtonsHint";
			this.panelControlButtonsHint.Padding = new System.Windows.Forms.Padding(1);
			this.panelControlButtonsHint.Size = new System.Drawing.Size(0, 31);
			this.panelControlButtonsHint.TabIndex = 2;
			// 
			// labelControlButtonsHint
			// 
			this.labelControlButtonsHint.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControlButtonsHint.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			this.labelControlButtonsHint.ForeColor = System.Drawing.Color.SlateGray;
			this.labelControlButtonsHint.Location = new System.Drawing.Point(1, 1);
			this.labelControlButtonsHint.Name = "labelControlButtonsHint";
			this.labelControlButtonsHint.Size = new System.Drawing.Size(0, 29);
			this.labelControlButtonsHint.TabIndex = 0;
			this.labelControlButtonsHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelMenuButtons
			// 
			this.panelMenuButtons.BackColor = System.Drawing.Color.LightSteelBlue;
			this.panelMenuButtons.Controls.Add(this.panelOperatingModeButtons);
			this.panelMenuButtons.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelMenuButtons.Location = new System.Drawing.Point(0, 0);
			this.panelMenuButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelMenuButtons.Name = "panelMenuButtons";
			this.panelMenuButtons.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.panelMenuButtons.Size = new System.Drawing.Size(272, 69);
			this.panelMenuButtons.TabIndex = 1;
			// 
			// panelOperatingModeButtons
			// 
			this.panelOperatingModeButtons.BackColor = System.Drawing.Color.FromArgb(215, 228, 242);
			this.panelOperatingModeButtons.Controls.Add(this.buttonHelp);
			this.panelOperatingModeButtons.Controls.Add(this.buttonStartStop);
			this.panelOperatingModeButtons.Controls.Add(this.buttonFile);
			this.panelOperatingModeButtons.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelOperatingModeButtons.Location = new System.Drawing.Point(1, 0);
			this.panelOperatingModeButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.panelOperatingModeButtons.Name = "panelOperatingModeButtons";
			this.panelOperatingModeButtons.Size = new System.Drawing.Size(270, 69);
			this.panelOperatingModeButtons.TabIndex = 1;
			// 
			// buttonHelp
			// 
			this.buttonHelp.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonHelp.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.buttonHelp.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp.Image")));
			this.buttonHelp.Location = new System.Drawing.Point(180, 0);
			this.buttonHelp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(90, 69);
			this.buttonHelp.TabIndex = 7;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonStartStop
			// 
			this.buttonStartStop.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonStartStop.Enabled = false;
			this.buttonStartStop.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.buttonStartStop.Image = ((System.Drawing.Image)(resources.GetObject("buttonStartStop.Image")));
			this.buttonStartStop.Location = new System.Drawing.Point(90, 0);
			this.buttonStartStop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.buttonStartStop.Name = "buttonStartStop";
			this.buttonStartStop.Size = new System.Drawing.Size(90, 69);
			this.buttonStartStop.TabIndex = 6;
			this.buttonStartStop.Text = "Start";
			this.buttonStartStop.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonStartStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonStartStop.UseVisualStyleBackColor = true;
			this.buttonStartStop.Click += new System.EventHandler(this.buttonStartStop_Click);
			// 
			// buttonFile
			// 
			this.buttonFile.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonFile.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.buttonFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonFile.Image")));
			this.buttonFile.Location = new System.Drawing.Point(0, 0);
			this.buttonFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.buttonFile.Name = "buttonFile";
			this.buttonFile.Size = new System.Drawing.Size(90, 69);
			this.buttonFile.TabIndex = 3;
			this.buttonFile.Text = "File";
			this.buttonFile.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.buttonFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buttonFile.UseVisualStyleBackColor = true;
			this.buttonFile.Click += new System.EventHandler(this.buttonFile_Click);
			// 
			// splitContainerConfiguration
			// 
			this.splitContainerConfiguration.BackColor = System.Drawing.Color.LightSteelBlue;
			this.splitContainerConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerConfiguration.Location = new System.Drawing.Point(0, 0);
			this.splitContainerConfiguration.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.splitContainerConfiguration.Name = "splitContainerConfiguration";
			// 
			// splitContainerConfiguration.Panel1
			// 
			this.splitContainerConfiguration.Panel1.Controls.Add(this.treeViewConfiguration);
			// 
			// splitContainerConfiguration.Panel2
			// 
			this.splitContainerConfiguration.Panel2.AutoScroll = true;
			this.splitContainerConfiguration.Size = new System.Drawing.Size(798, 320);
			this.splitContainerConfiguration.SplitterDistance = 264;
			this.splitContainerConfiguration.SplitterWidth = 5;
			this.splitContainerConfiguration.TabIndex = 7;
			// 
			// treeViewConfiguration
			// 
			this.treeViewConfiguration.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeViewConfiguration.ContextMenuStrip = this.contextMenuStripTreeViewConfiguration;
			this.treeViewConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewConfiguration.HideSelection = false;
			this.treeViewConfiguration.ImageIndex = 0;
			this.treeViewConfiguration.ImageList = this.imageListTreeViewConfiguration;
			this.treeViewConfiguration.Location = new System.Drawing.Point(0, 0);
			this.treeViewConfiguration.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.treeViewConfiguration.Name = "treeViewConfiguration";
			this.treeViewConfiguration.SelectedImageIndex = 0;
			this.treeViewConfiguration.Size = new System.Drawing.Size(264, 320);
			this.treeViewConfiguration.TabIndex = 0;
			this.treeViewConfiguration.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewConfiguration_AfterSelect);
			this.treeViewConfiguration.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewConfiguration_KeyDown);
			// 
			// contextMenuStripTreeViewConfiguration
			// 
			this.contextMenuStripTreeViewConfiguration.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addReaderToolStripMenuItem,
			this.deleteToolStripMenuItem,
			this.useTFCFGFileToolStripMenuItem});
			this.contextMenuStripTreeViewConfiguration.Name = "contextMenuStripTreeViewConfiguration";
			this.contextMenuStripTreeViewConfiguration.Size = new System.Drawing.Size(150, 70);
			this.contextMenuStripTreeViewConfiguration.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripTreeViewConfiguration_Opening);
			// 
			// addReaderToolStripMenuItem
			// 
			this.addReaderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.access7C2serialPortToolStripMenuItem,
			this.access7C2TCPipToolStripMenuItem,
			this.aPSLANWIEGANDModeToolStripMenuItem,
			this.hIDOmnikeyToolStripMenuItem,
			this.lektorD1USBToolStripMenuItem,
			this.mREM21ToolStripMenuItem,
			this.oCR31xToolStripMenuItem,
			this.uB2100ToolStripMenuItem,
			this.uSBREM02ToolStripMenuItem,
			this.lS2208BarcodeReaderToolStripMenuItem,
			this.rEM181USBToolStripMenuItem,
			this.systemReaderToolStripMenuItem});
			this.addReaderToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("addReaderToolStripMenuItem.Image")));
			this.addReaderToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.addReaderToolStripMenuItem.Name = "addReaderToolStripMenuItem";
			this.addReaderToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
			this.addReaderToolStripMenuItem.Text = "Add reader";
			// 
			// access7C2serialPortToolStripMenuItem
			// 
			this.access7C2serialPortToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("access7C2serialPortToolStripMenuItem.Image")));
			this.access7C2serialPortToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.access7C2serialPortToolStripMenuItem.Name = "access7C2serialPortToolStripMenuItem";
			this.access7C2serialPortToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.access7C2serialPortToolStripMenuItem.Text = "Access 7C2 (serial port)";
			this.access7C2serialPortToolStripMenuItem.Click += new System.EventHandler(this.access7C2serialPortToolStripMenuItem_Click);
			// 
			// access7C2TCPipToolStripMenuItem
			// 
			this.access7C2TCPipToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("access7C2TCPipToolStripMenuItem.Image")));
			this.access7C2TCPipToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.access7C2TCPipToolStripMenuItem.Name = "access7C2TCPipToolStripMenuItem";
			this.access7C2TCPipToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.access7C2TCPipToolStripMenuItem.Text = "Access 7C2 (TCP/IP)";
			this.access7C2TCPipToolStripMenuItem.Click += new System.EventHandler(this.access7C2TCPipToolStripMenuItem_Click);
			// 
			// aPSLANWIEGANDModeToolStripMenuItem
			// 
			this.aPSLANWIEGANDModeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("aPSLANWIEGANDModeToolStripMenuItem.Image")));
			this.aPSLANWIEGANDModeToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.aPSLANWIEGANDModeToolStripMenuItem.Name = "aPSLANWIEGANDModeToolStripMenuItem";
			this.aPSLANWIEGANDModeToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.aPSLANWIEGANDModeToolStripMenuItem.Text = "APSLAN (WIEGAND mode)";
			this.aPSLANWIEGANDModeToolStripMenuItem.Click += new System.EventHandler(this.aPSLANWIEGANDModeToolStripMenuItem_Click);
			// 
			// hIDOmnikeyToolStripMenuItem
			// 
			this.hIDOmnikeyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("hIDOmnikeyToolStripMenuItem.Image")));
			this.hIDOmnikeyToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.hIDOmnikeyToolStripMenuItem.Name = "hIDOmnikeyToolStripMenuItem";
			this.hIDOmnikeyToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.hIDOmnikeyToolStripMenuItem.Text = "HID Omnikey ";
			this.hIDOmnikeyToolStripMenuItem.Click += new System.EventHandler(this.hIDOmnikeyToolStripMenuItem_Click);
			// 
			// lektorD1USBToolStripMenuItem
			// 
			this.lektorD1USBToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("lektorD1USBToolStripMenuItem.Image")));
			this.lektorD1USBToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.lektorD1USBToolStripMenuItem.Name = "lektorD1USBToolStripMenuItem";
			this.lektorD1USBToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.lektorD1USBToolStripMenuItem.Text = "Lektor D-1-USB";
			this.lektorD1USBToolStripMenuItem.Click += new System.EventHandler(this.lektorD1USBToolStripMenuItem_Click);
			// 
			// mREM21ToolStripMenuItem
			// 
			this.mREM21ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("mREM21ToolStripMenuItem.Image")));
			this.mREM21ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mREM21ToolStripMenuItem.Name = "mREM21ToolStripMenuItem";
			this.mREM21ToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.mREM21ToolStripMenuItem.Text = "MREM 21";
			this.mREM21ToolStripMenuItem.Click += new System.EventHandler(this.mREM21ToolStripMenuItem_Click);
			// 
			// oCR31xToolStripMenuItem
			// 
			this.oCR31xToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("oCR31xToolStripMenuItem.Image")));
			this.oCR31xToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.oCR31xToolStripMenuItem.Name = "oCR31xToolStripMenuItem";
			this.oCR31xToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.oCR31xToolStripMenuItem.Text = "OCR 31x";
			this.oCR31xToolStripMenuItem.Click += new System.EventHandler(this.oCR31xToolStripMenuItem_Click);
			// 
			// uB2100ToolStripMenuItem
			// 
			this.uB2100ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("uB2100ToolStripMenuItem.Image")));
			this.uB2100ToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.uB2100ToolStripMenuItem.Name = "uB2100ToolStripMenuItem";
			this.uB2100ToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.uB2100ToolStripMenuItem.Text = "UB 2100";
			this.uB2100ToolStripMenuItem.Click += new System.EventHandler(this.uB2100ToolStripMenuItem_Click);
			// 
			// uSBREM02ToolStripMenuItem
			// 
			this.uSBREM02ToolStripMenuItem.Image = global::IDMicroserver2Application.Properties.Resources.usbrem02_16x16_wo_logo;
			this.uSBREM02ToolStripMenuItem.Name = "uSBREM02ToolStripMenuItem";
			this.uSBREM02ToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.uSBREM02ToolStripMenuItem.Text = "USBREM 02";
			this.uSBREM02ToolStripMenuItem.Click += new System.EventHandler(this.uSBREM02ToolStripMenuItem_Click);
			// 
			// lS2208BarcodeReaderToolStripMenuItem
			// 
			this.lS2208BarcodeReaderToolStripMenuItem.Image = global::IDMicroserver2Application.Properties.Resources.ls2208_16x16;
			this.lS2208BarcodeReaderToolStripMenuItem.Name = "lS2208BarcodeReaderToolStripMenuItem";
			this.lS2208BarcodeReaderToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.lS2208BarcodeReaderToolStripMenuItem.Text = "LS 2208 Barcode Reader";
			this.lS2208BarcodeReaderToolStripMenuItem.Click += new System.EventHandler(this.lS2208BarcodeReaderToolStripMenuItem_Click);
			// 
			// rEM181USBToolStripMenuItem
			// 
			this.rEM181USBToolStripMenuItem.Image = global::IDMicroserver2Application.Properties.Resources.rem181usb_16x16;
			this.rEM181USBToolStripMenuItem.Name = "rEM181USBToolStripMenuItem";
			this.rEM181USBToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.rEM181USBToolStripMenuItem.Text = "REM181.USB";
			this.rEM181USBToolStripMenuItem.Click += new System.EventHandler(this.rEM181USBToolStripMenuItem_Click);
			// 
			// systemReaderToolStripMenuItem
			// 
			this.systemReaderToolStripMenuItem.Image = global::IDMicroserver2Application.Properties.Resources.NREM61_16x16;
			this.systemReaderToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.systemReaderToolStripMenuItem.Name = "systemReaderToolStripMenuItem";
			this.systemReaderToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.systemReaderToolStripMenuItem.Text = "System reader";
			this.systemReaderToolStripMenuItem.Click += new System.EventHandler(this.systemReaderToolStripMenuItem_Click);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("deleteToolStripMenuItem.Image")));
			this.deleteToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// useTFCFGFileToolStripMenuItem
			// 
			this.useTFCFGFileToolStripMenuItem.Image = global::IDMicroserver2Application.Properties.Resources._16_open;
			this.useTFCFGFileToolStripMenuItem.Name = "useTFCFGFileToolStripMenuItem";
			this.useTFCFGFileToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
			this.useTFCFGFileToolStripMenuItem.Text = "Use TFCFG file";
			this.useTFCFGFileToolStripMenuItem.Click += new System.EventHandler(this.useTFCFGFileToolStripMenuItem_Click);
			// 
			// imageListTreeViewConfiguration
			// 
			this.imageListTreeViewConfiguration.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTreeViewConfiguration.ImageStream")));
			this.imageListTreeViewConfiguration.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListTreeViewConfiguration.Images.SetKeyName(0, "transparent_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(1, "access_7c_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(2, "apslan_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(3, "5321_usb_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(4, "lektor_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(5, "mrem_21_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(6, "OCR312_1_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(7, "ub2100_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(8, "EthernetPlug_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(9, "application_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(10, "Service_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(11, "Card_Known_16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(12, "usbrem02_16x16_wo_logo.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(13, "RMS-ACS-DCR_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(14, "ls2208_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(15, "rem181usb_16x16.png");
			this.imageListTreeViewConfiguration.Images.SetKeyName(16, "NREM61_16x16.png");
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageConfiguration);
			this.tabControl1.Controls.Add(this.tabPageStatus);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 72);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(806, 350);
			this.tabControl1.TabIndex = 8;
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPageConfiguration
			// 
			this.tabPageConfiguration.Controls.Add(this.splitContainerConfiguration);
			this.tabPageConfiguration.Location = new System.Drawing.Point(4, 26);
			this.tabPageConfiguration.Name = "tabPageConfiguration";
			this.tabPageConfiguration.Size = new System.Drawing.Size(798, 320);
			this.tabPageConfiguration.TabIndex = 0;
			this.tabPageConfiguration.Text = "Configuration";
			this.tabPageConfiguration.UseVisualStyleBackColor = true;
			// 
			// tabPageStatus
			// 
			this.tabPageStatus.Controls.Add(this.splitContainerStatus);
			this.tabPageStatus.Location = new System.Drawing.Point(4, 26);
			this.tabPageStatus.Name = "tabPageStatus";
			this.tabPageStatus.Size = new System.Drawing.Size(798, 320);
			this.tabPageStatus.TabIndex = 1;
			this.tabPageStatus.Text = "Application server status";
			this.tabPageStatus.UseVisualStyleBackColor = true;
			// 
			// splitContainerStatus
			// 
			this.splitContainerStatus.BackColor = System.Drawing.Color.LightSteelBlue;
			this.splitContainerStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerStatus.Location = new System.Drawing.Point(0, 0);
			this.splitContainerStatus.Name = "splitContainerStatus";
			// 
			// splitContainerStatus.Panel1
			// 
			this.splitContainerStatus.Panel1.Controls.Add(this.textBoxConnectedClients);
			this.splitContainerStatus.Panel1.Controls.Add(this.panelConnectedClients);
			// 
			// splitContainerStatus.Panel2
			// 
			this.splitContainerStatus.Panel2.AutoScroll = true;
			this.splitContainerStatus.Panel2.Controls.Add(this.textBoxMessages);
			this.splitContainerStatus.Panel2.Controls.Add(this.panel2);
			this.splitContainerStatus.Size = new System.Drawing.Size(798, 320);
			this.splitContainerStatus.SplitterDistance = 264;
			this.splitContainerStatus.TabIndex = 0;
			// 
			// textBoxConnectedClients
			// 
			this.textBoxConnectedClients.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxConnectedClients.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.textBoxConnectedClients.Location = new System.Drawing.Point(0, 25);
			this.textBoxConnectedClients.Multiline = true;
			this.textBoxConnectedClients.Name = "textBoxConnectedClients";
			this.textBoxConnectedClients.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxConnectedClients.Size = new System.Drawing.Size(264, 295);
			this.textBoxConnectedClients.TabIndex = 1;
			this.textBoxConnectedClients.WordWrap = false;
			// 
			// panelConnectedClients
			// 
			this.panelConnectedClients.BackColor = System.Drawing.Color.SteelBlue;
			this.panelConnectedClients.Controls.Add(this.labelConnectedClients);
			this.panelConnectedClients.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelConnectedClients.Location = new System.Drawing.Point(0, 0);
			this.panelConnectedClients.Name = "panelConnectedClients";
			this.panelConnectedClients.Size = new System.Drawing.Size(264, 25);
			this.panelConnectedClients.TabIndex = 0;
			// 
			// labelConnectedClients
			// 
			this.labelConnectedClients.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelConnectedClients.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.labelConnectedClients.ForeColor = System.Drawing.Color.White;
			this.labelConnectedClients.Location = new System.Drawing.Point(0, 0);
			this.labelConnectedClients.Name = "labelConnectedClients";
			this.labelConnectedClients.Size = new System.Drawing.Size(264, 25);
			this.labelConnectedClients.TabIndex = 0;
			this.labelConnectedClients.Text = "Connected clients";
			this.labelConnectedClients.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// textBoxMessages
			// 
			this.textBoxMessages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxMessages.Font = new System.Drawing.Font("Consolas", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.textBoxMessages.Location = new System.Drawing.Point(0, 25);
			this.textBoxMessages.Multiline = true;
			this.textBoxMessages.Name = "textBoxMessages";
			this.textBoxMessages.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxMessages.Size = new System.Drawing.Size(530, 295);
			this.textBoxMessages.TabIndex = 2;
			this.textBoxMessages.WordWrap = false;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.SteelBlue;
			this.panel2.Controls.Add(this.labelMessages);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(530, 25);
			this.panel2.TabIndex = 1;
			// 
			// labelMessages
			// 
			this.labelMessages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelMessages.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.labelMessages.ForeColor = System.Drawing.Color.White;
			this.labelMessages.Location = new System.Drawing.Point(0, 0);
			this.labelMessages.Name = "labelMessages";
			this.labelMessages.Size = new System.Drawing.Size(530, 25);
			this.labelMessages.TabIndex = 1;
			this.labelMessages.Text = "Messages";
			this.labelMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// notifyIconIDMicroserver2Application
			// 
			this.notifyIconIDMicroserver2Application.ContextMenuStrip = this.contextMenuStripNotifyIcon;
			this.notifyIconIDMicroserver2Application.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconIDMicroserver2Application.Icon")));
			this.notifyIconIDMicroserver2Application.Text = "ID Microserver 2 Application";
			this.notifyIconIDMicroserver2Application.Visible = true;
			this.notifyIconIDMicroserver2Application.Click += new System.EventHandler(this.notifyIconIDMicroserver2Application_DoubleClick);
			this.notifyIconIDMicroserver2Application.DoubleClick += new System.EventHandler(this.notifyIconIDMicroserver2Application_DoubleClick);
			// 
			// contextMenuStripNotifyIcon
			// 
			this.contextMenuStripNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.showToolStripMenuItem});
			this.contextMenuStripNotifyIcon.Name = "contextMenuStripNotifyIcon";
			this.contextMenuStripNotifyIcon.Size = new System.Drawing.Size(104, 26);
			this.contextMenuStripNotifyIcon.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripNotifyIcon_Opening);
			// 
			// showToolStripMenuItem
			// 
			this.showToolStripMenuItem.Name = "showToolStripMenuItem";
			this.showToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
			this.showToolStripMenuItem.Text = "Show";
			this.showToolStripMenuItem.Click += new System.EventHandler(this.showToolStripMenuItem_Click);
			// 
			// contextMenuStripFile
			// 
			this.contextMenuStripFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openFolderWithLogFilesToolStripMenuItem,
			this.toolStripMenuItem1,
			this.closeToolStripMenuItem});
			this.contextMenuStripFile.Name = "contextMenuStrip1";
			this.contextMenuStripFile.Size = new System.Drawing.Size(217, 54);
			// 
			// openFolderWithLogFilesToolStripMenuItem
			// 
			this.openFolderWithLogFilesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("openFolderWithLogFilesToolStripMenuItem.Image")));
			this.openFolderWithLogFilesToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.openFolderWithLogFilesToolStripMenuItem.Name = "openFolderWithLogFilesToolStripMenuItem";
			this.openFolderWithLogFilesToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.openFolderWithLogFilesToolStripMenuItem.Text = "Open folder with log files...";
			this.openFolderWithLogFilesToolStripMenuItem.Click += new System.EventHandler(this.openFolderWithLogFilesToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(213, 6);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("closeToolStripMenuItem.Image")));
			this.closeToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.ShortcutKeyDisplayString = "Alt+F4";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
			this.closeToolStripMenuItem.Text = "Exit";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			// 
			// contextMenuStripHelp
			// 
			this.contextMenuStripHelp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItem3,
			this.displayHelpFileToolStripMenuItem,
			this.toolStripMenuItem2,
			this.aboutIDMicroserver2ToolStripMenuItem});
			this.contextMenuStripHelp.Name = "contextMenuStripHelp";
			this.contextMenuStripHelp.Size = new System.Drawing.Size(205, 76);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem3.Image")));
			this.toolStripMenuItem3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(204, 22);
			this.toolStripMenuItem3.Text = "Help...";
			this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
			// 
			// displayHelpFileToolStripMenuItem
			// 
			this.displayHelpFileToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("displayHelpFileToolStripMenuItem.Image")));
			this.displayHelpFileToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.displayHelpFileToolStripMenuItem.Name = "displayHelpFileToolStripMenuItem";
			this.displayHelpFileToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.displayHelpFileToolStripMenuItem.Text = "Nápověda...";
			this.displayHelpFileToolStripMenuItem.Click += new System.EventHandler(this.displayHelpFileToolStripMenuItem_Click);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(201, 6);
			// 
			// aboutIDMicroserver2ToolStripMenuItem
			// 
			this.aboutIDMicroserver2ToolStripMenuItem.Name = "aboutIDMicroserver2ToolStripMenuItem";
			this.aboutIDMicroserver2ToolStripMenuItem.Size = new System.Drawing.Size(204, 22);
			this.aboutIDMicroserver2ToolStripMenuItem.Text = "About ID Microserver 2...";
			this.aboutIDMicroserver2ToolStripMenuItem.Click += new System.EventHandler(this.aboutIDMicroserver2ToolStripMenuItem_Click);
			// 
			// MainWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(215, 228, 242);
			this.ClientSize = new System.Drawing.Size(806, 422);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panelTopMenu);
			this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "MainWindow";
			this.Text = "ID Microserver 2 Application";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.Shown += new System.EventHandler(this.MainWindow_Shown);
			this.SizeChanged += new System.EventHandler(this.MainWindow_SizeChanged);
			this.panelTopMenu.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panelServerStatus.ResumeLayout(false);
			this.tableLayoutPanelStatus.ResumeLayout(false);
			this.panelFilter.ResumeLayout(false);
			this.panelControlButtonsContainer.ResumeLayout(false);
			this.panelControlButtonsHint.ResumeLayout(false);
			this.panelMenuButtons.ResumeLayout(false);
			this.panelOperatingModeButtons.ResumeLayout(false);
			this.splitContainerConfiguration.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerConfiguration)).EndInit();
			this.splitContainerConfiguration.ResumeLayout(false);
			this.contextMenuStripTreeViewConfiguration.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPageConfiguration.ResumeLayout(false);
			this.tabPageStatus.ResumeLayout(false);
			this.splitContainerStatus.Panel1.ResumeLayout(false);
			this.splitContainerStatus.Panel1.PerformLayout();
			this.splitContainerStatus.Panel2.ResumeLayout(false);
			this.splitContainerStatus.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerStatus)).EndInit();
			this.splitContainerStatus.ResumeLayout(false);
			this.panelConnectedClients.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.contextMenuStripNotifyIcon.ResumeLayout(false);
			this.contextMenuStripFile.ResumeLayout(false);
			this.contextMenuStripHelp.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Panel panelTopMenu;
		private System.Windows.Forms.Panel panelFilter;
		private System.Windows.Forms.Panel panelControlButtonsContainer;
		private System.Windows.Forms.Panel panelControlButtons;
		private System.Windows.Forms.Panel panelControlButtonsHint;
		private System.Windows.Forms.Label labelControlButtonsHint;
		private System.Windows.Forms.Panel panelMenuButtons;
		private System.Windows.Forms.Panel panelOperatingModeButtons;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonStartStop;
		private System.Windows.Forms.Button buttonFile;
		private System.Windows.Forms.SplitContainer splitContainerConfiguration;
		private System.Windows.Forms.TreeView treeViewConfiguration;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripTreeViewConfiguration;
		private System.Windows.Forms.ToolStripMenuItem addReaderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lektorD1USBToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem hIDOmnikeyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem access7C2serialPortToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem access7C2TCPipToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aPSLANWIEGANDModeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mREM21ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem oCR31xToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uB2100ToolStripMenuItem;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ImageList imageListTreeViewConfiguration;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageConfiguration;
		private System.Windows.Forms.TabPage tabPageStatus;
		private System.Windows.Forms.SplitContainer splitContainerStatus;
		private System.Windows.Forms.Panel panelConnectedClients;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelConnectedClients;
		private System.Windows.Forms.TextBox textBoxConnectedClients;
		private System.Windows.Forms.Label labelMessages;
		private System.Windows.Forms.TextBox textBoxMessages;
		private System.Windows.Forms.NotifyIcon notifyIconIDMicroserver2Application;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripNotifyIcon;
		private System.Windows.Forms.ToolStripMenuItem showToolStripMenuItem;
		private System.Windows.Forms.Panel panelServerStatus;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelStatus;
		private System.Windows.Forms.Label labelServiceStatus;
		private System.Windows.Forms.Label labelLocalThreadStatus;
		private System.Windows.Forms.Label labelLocalThread;
		private System.Windows.Forms.Label labelService;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripFile;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openFolderWithLogFilesToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripHelp;
		private System.Windows.Forms.ToolStripMenuItem displayHelpFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem aboutIDMicroserver2ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem uSBREM02ToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem lS2208BarcodeReaderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem rEM181USBToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem useTFCFGFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem systemReaderToolStripMenuItem;
	}
}
