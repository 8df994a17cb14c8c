using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Collections.Generic;
using System.ComponentModel;

using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;

namespace MREM21SerialConnector
{
	#region Setting Control Class
	/// <summary>
	/// Setting control for the MREM 21 serial connector.
	/// </summary>
	public class MREM21SerialConnectorSettingControl : System.Windows.Forms.UserControl
	{
		private MREM21SerialConnector _connector;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox comboBoxCOMport;
		private System.Windows.Forms.Label labelCOMPort;
		private RALLARIO.LocalReader.Base.ProxFilterControl proxFilterControl1;
		private System.Windows.Forms.PictureBox pictureBox1;
		public MREM21SerialConnector Connector
		{
			get
			{
				return _connector;
			}
			// Pushes the connector's current port and filter into the controls.
			set
			{
				_connector = value;
				this.comboBoxCOMport.Text = _connector.COMPort;
				this.proxFilterControl1.Filter = _connector.Filter;
			}
		}

		public MREM21SerialConnectorSettingControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		public MREM21SerialConnectorSettingControl( MREM21SerialConnector connector ) : this()
		{
			this.Connector = connector;
		}

		private void comboBoxCOMport_DropDown(object sender, System.EventArgs e)
		{
			// The port list is refreshed each time the list opens. Filling the items selects none,
			// so the port shown stays until one is picked.
			this.comboBoxCOMport.Items.Clear();
			this.comboBoxCOMport.Items.AddRange( PortNames.GetPortNames().ToArray() );
		}

		private void comboBoxCOMport_TextChanged(object sender, System.EventArgs e)
		{
			// The designer constructor leaves _connector null, so typing is ignored until a
			// connector is set.
			if ( _connector != null )
			{
				_connector.COMPort = comboBoxCOMport.Text;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
{
	this.comboBoxCOMport = new System.Windows.Forms.ComboBox();
	this.labelCOMPort = new System.Windows.Forms.Label();
	this.proxFilterControl1 = new RALLARIO.LocalReader.Base.ProxFilterControl();
	this.pictureBox1 = new System.Windows.Forms.PictureBox();
	((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
	this.SuspendLayout();
	// 
	// comboBoxCOMport
	// 
	this.comboBoxCOMport.FormattingEnabled = true;
	this.comboBoxCOMport.Location = new System.Drawing.Point(126, 15);
	this.comboBoxCOMport.Name = "comboBoxCOMport";
	this.comboBoxCOMport.Size = new System.Drawing.Size(121, 25);
	this.comboBoxCOMport.TabIndex = 6;
	this.comboBoxCOMport.DropDown += new System.EventHandler(this.comboBoxCOMport_DropDown);
	this.comboBoxCOMport.TextChanged += new System.EventHandler(this.comboBoxCOMport_TextChanged);
	// 
	// labelCOMPort
	// 
	this.labelCOMPort.AutoSize = true;
	this.labelCOMPort.Location = new System.Drawing.Point(16, 18);
	this.labelCOMPort.Name = "labelCOMPort";
	this.labelCOMPort.Size = new System.Drawing.Size(70, 17);
	this.labelCOMPort.TabIndex = 5;
	this.labelCOMPort.Text = "COM port:";
	// 
	// proxFilterControl1
	// 
	this.proxFilterControl1.BackColor = System.Drawing.Color.Transparent;
	this.proxFilterControl1.Filter = null;
	this.proxFilterControl1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
	this.proxFilterControl1.Location = new System.Drawing.Point(19, 47);
	this.proxFilterControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
	this.proxFilterControl1.Name = "proxFilterControl1";
	this.proxFilterControl1.Size = new System.Drawing.Size(480, 212);
	this.proxFilterControl1.TabIndex = 7;
	// 
	// pictureBox1
	// 
	this.pictureBox1.Image = global::MREM21SerialConnector.Properties.Resources.mrem_21_218x128;
	this.pictureBox1.Location = new System.Drawing.Point(375, 15);
	this.pictureBox1.Name = "pictureBox1";
	this.pictureBox1.Size = new System.Drawing.Size(128, 128);
	this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
	this.pictureBox1.TabIndex = 11;
	this.pictureBox1.TabStop = false;
	// 
	// MREM21SerialConnectorSettingControl
	// 
	this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	this.Controls.Add(this.pictureBox1);
	this.Controls.Add(this.proxFilterControl1);
	this.Controls.Add(this.comboBoxCOMport);
	this.Controls.Add(this.labelCOMPort);
	this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
	this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
	this.Name = "MREM21SerialConnectorSettingControl";
	this.Size = new System.Drawing.Size(503, 258);
	((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
	this.ResumeLayout(false);
	this.PerformLayout();

}
		#endregion
	}
	#endregion

	/// <summary>
	/// Serial port connector for the MREM 21 reader.
	/// </summary>
	public class MREM21SerialConnector : XmlLoadSave, ILocalReader, ISerialPortConnector
	{
		private string _comPort = @"COM2";
		private bool _restartRequested = false;
		private MREM21SerialConnectorSettingControl _settingControl;
		private SerialPort _port = null;
		private byte[] _receiveBuffer = new byte[0];
		private readonly object _receiveBufferLock = new object();
		private Thread _thread = null;
		private bool _stop;
		private bool _stopped;
		private ProxFilter _filter;
		public bool RestartRequested
		{
			get { return _restartRequested; }
			set { _restartRequested = value; }
		}

		public Bitmap Miniature { get { return global::MREM21SerialConnector.Properties.Resources.mrem_21_16x16; } }

		[XmlSerializable]
		public string COMPort { get { return _comPort; } set { _comPort = value; } }

		public string PortName
		{
			get { return _comPort; }
		}

		public string ConfigurationInfo
		{
			get { return string.Format("COMPort = {0}, {1}", _comPort, _filter?.ConfigurationInfo); }
		}

		public Control SettingControl
		{
			get
			{
				// Created on first use, and the same control is returned on every later call.
				if ( _settingControl == null )
					_settingControl = new MREM21SerialConnectorSettingControl( this );
				return _settingControl;
			}
		}

		public bool ProxFilterAllowed
		{
			get { return true; }
		}

		[XmlSerializable]
		public ProxFilter Filter { get { return _filter; } set { _filter = value; } }

		public MREM21SerialConnector()
		{
			_filter = new ProxFilter();
		}

		public MREM21SerialConnector( string portName, ProxFilter filter )
		{
			_comPort = portName;
			_filter = filter;
		}

		#region ILocalReader Members

		public string Text
		{
			get { return "MREM 21"; }
		}

		public event CardReadEventHandler OnCard;
		public event EventHandler DoLineRestart;
		public event MessageEventHandler OnMessage;

		public void Open()
		{
			try
			{
				_stop = false;
				_stopped = false;
				// The reader line runs at 1200 baud with 5 data bits, no parity and one stop bit.
				_port = new SerialPort( _comPort, 1200, Parity.None, 5, StopBits.One );
				_port.Handshake = Handshake.None;
				// A threshold of 1 raises DataReceived for every byte that arrives.
				_port.ReceivedBytesThreshold = 1;
				_port.DiscardNull = false;
				_port.ParityReplace = 0;
				_port.RtsEnable = true;
				_port.DtrEnable = true;
				_port.DataReceived += new SerialDataReceivedEventHandler( _port_DataReceived );
				_port.ErrorReceived += new SerialErrorReceivedEventHandler( _port_ErrorReceived );
				_port.Open();
				// Tell ourselves not to finalise this object, since it's 
				// the GarbageCollector that's calling Close
				// and it actually causes an unhandled exception when it tries to close
				// this object's serial port also.
				GC.SuppressFinalize( _port.BaseStream );

				_thread = new Thread( new ThreadStart( Loop ) );
				_thread.Name = "TF.MicroReaderServer.ReaderClientThread";
				_thread.Start();
			}
			catch
			{
				throw;
			}
		}

		private void _port_ErrorReceived( object sender, SerialErrorReceivedEventArgs e )
		{
		}

		/// <summary>
		/// This runs on the serial port's event thread. Incoming bytes are appended by replacing
		/// the buffer with a larger copy, which Loop then reads. The port is read under the lock
		/// Close takes to close it, and only while it is open.
		/// </summary>
		private void _port_DataReceived( object sender, SerialDataReceivedEventArgs e )
		{
			SerialPort port = (SerialPort)sender;
			lock ( port )
			{
				int bytesToRead = port.IsOpen ? port.BytesToRead : 0;
				if ( bytesToRead > 0 )
				{
					byte[] buffer = new byte[ bytesToRead ];
					int read = port.Read( buffer, 0, buffer.Length );
					lock ( _receiveBufferLock )
					{
						byte[] newBuffer = new byte[ _receiveBuffer.Length + read ];
						for ( int i = 0; i < newBuffer.Length; i++ )
						{
							if ( i < _receiveBuffer.Length )
								newBuffer[ i ] = _receiveBuffer[ i ];
							else
								newBuffer[ i ] = buffer[ i - _receiveBuffer.Length ];
						}

						_receiveBuffer = newBuffer;
					}
				}
			}
		}

		public void Close()
		{
			if ( _port != null )
			{
				lock ( _port )
				{
					try 
					{
						// Finalisation was suppressed in Open, so it is re-enabled before closing
						// the stream.
						if ( _port.IsOpen ) GC.ReRegisterForFinalize( _port.BaseStream );
						_port.DataReceived -= new SerialDataReceivedEventHandler( _port_DataReceived );
						_port.ErrorReceived -= new SerialErrorReceivedEventHandler( _port_ErrorReceived );
						_port.Close();
						_port.Dispose();
					}
					catch 
					{
						// Just swallow it, since the Microreader is closing on exit and
						// as a result of the application exit being cancelled, there's 
						// a chance this method will get called when the serial port isn't
						// open.
					}
					finally
					{
						_port = null;
					}
				}
			}
			try
			{
				// Give Loop up to 5000 ms, checked every 10 ms, to see _stop and set _stopped. The
				// thread is aborted afterwards whether or not it finished.
				_stop = true;
				DateTime start = DateTime.Now;
				while ( !_stopped && DateTime.Now < start.AddMilliseconds( 5000 ) ) Thread.Sleep( 10 );
				// The flags are reset so that a later Open starts cleanly.
				_stop = false;
				_stopped = false;
				if ( _thread != null )
				{
					lock ( _thread )
					{
						_thread.Abort();
						_thread = null;
					}
				}
			}
			catch { return; }
			finally
			{
				_thread = null;
			}
		}
		#endregion

		private void Loop()
		{
			while ( _thread.IsAlive )
			{
				if ( _receiveBuffer.Length > 0 )
				{
					List<byte> raw = new List<byte>();
					lock ( _receiveBufferLock )
					{
						// A frame starts after a byte of 31. Its ten data bytes are collected, and
						// the buffer is cut after the tenth one. If fewer than ten bytes follow the
						// marker, nothing is removed and the buffer is scanned again on the next
						// pass.
						bool start = false;
						for ( int i = 0; i < _receiveBuffer.Length; i++ )
						{
							if ( start )
								raw.Add( _receiveBuffer[ i ] );
							else if ( _receiveBuffer[ i ] == 31 ) start = true;
							if ( raw.Count >= 10 )
							{
								byte[] newBuffer = new byte[ _receiveBuffer.Length - i - 1 ];
								for ( int j = i + 1; j < _receiveBuffer.Length; j++ )
									newBuffer[ j - i - 1 ] = _receiveBuffer[ j ];
								_receiveBuffer = newBuffer;
								break;
							}
						}

						// Each of the ten bytes carries one hex digit in bits 1 to 4, so ten bytes
						// build a 40-bit number, most significant digit first. For example, a byte
						// of 0x14 gives (0x14 >> 1) & 0xF = 0xA.
						if ( raw.Count == 10 )
						{
							ulong number = 0;
							for ( int i = 0; i < raw.Count; i++ )
								number = number * 16 + (ulong)( ( raw[ i ] >> 1 ) & 0xf );

							CardEventArgs args = new CardEventArgs();
							// The type is decided by the top of the 40-bit number: top byte 0xEA
							// is MREM21, top 16 bits 0x0F00 or 0x0100 are iCLASS, and everything
							// else counts as MIFARE.
							if ( ( number & 0xFF00000000 ) == 0xEA00000000 )
								args.CardType = CardTypes.MREM21;
							else if ( ( number & 0xFFFF000000 ) == 0x0F00000000 || ( number & 0xFFFF000000 ) == 0x0100000000 )
								args.CardType = CardTypes.MREM21iCLASS;
							else
								args.CardType = CardTypes.MREM21MIFARE;
							// With no filter, the raw decoded number is passed on unchanged.
							if ( _filter != null )
								args.CardId = _filter.Convert( number );
							else
								args.CardId = number;
							if ( OnCard != null )
								OnCard( this, args );
						}
					}
				}

				// _stop is checked only once per pass, after any pending frame is handled.
				if ( _stop ) break;
				Thread.Sleep( 20 );
			}

			// Close waits for this flag before it aborts the thread.
			_stopped = true;
			// Cleared only while it still names this thread: an Open after Close may have started
			// a new one.
			Interlocked.CompareExchange( ref _thread, null, Thread.CurrentThread );
		}
	}
}
