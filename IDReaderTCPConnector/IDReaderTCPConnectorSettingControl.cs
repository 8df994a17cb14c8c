/*
 * Edits a connector's address, port and filter: setting Connector fills the boxes from it, each
 * valid edit is written straight back, and invalid text only turns the box pink, leaving the
 * connector unchanged.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace IDReaderTCPConnector
{
	public partial class IDReaderTCPConnectorSettingControl : UserControl
	{
		private IDReaderTCPConnector _connector;

		public IDReaderTCPConnector Connector
		{
			get
			{
				return _connector;
			}
			set
			{
				// The value must not be null, since its properties are read at once; filling the
				// boxes fires the TextChanged handlers, which write the same values back.
				_connector = value;
				this.textBoxIPAddress.Text = _connector.IPAddress.ToString();
				this.textBoxIPPort.Text = _connector.IPPort.ToString();
				this.proxFilterControl1.Filter = _connector.Filter;
			}
		}

		public IDReaderTCPConnectorSettingControl()
		{
			InitializeComponent();
		}

		public IDReaderTCPConnectorSettingControl(IDReaderTCPConnector connector) : this()
		{
			Connector = connector;
		}

		private void textBoxIPAddress_TextChanged(object sender, EventArgs e)
		{
			if (IPAddress.TryParse(this.textBoxIPAddress.Text, out IPAddress address))
			{
				this.textBoxIPAddress.BackColor = SystemColors.Window;
				if (_connector != null)
				{
					_connector.IPAddress = address;
				}
			}
			else
			{
				this.textBoxIPAddress.BackColor = Color.LightPink;
			}
		}

		private void textBoxIPPort_TextChanged(object sender, EventArgs e)
		{
			if (int.TryParse(this.textBoxIPPort.Text, out int port))
			{
				// Port 0 and values above 65535 are rejected, e.g. "70000" parses but stays pink.
				if (port > 0 && port <= 65535)
				{
					this.textBoxIPPort.BackColor = SystemColors.Window;
					if (_connector != null)
					{
						_connector.IPPort = port;
					}
				}
				else
				{
					this.textBoxIPPort.BackColor = Color.LightPink;
				}
			}
			else
			{
				this.textBoxIPPort.BackColor = Color.LightPink;
			}
		}
	}
}
