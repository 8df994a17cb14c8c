/*
 * Binds a settings panel to a LocalReaderServer2. Assigning Server copies its port,
 * remote-connection flag and allowed-client list into the controls, and each control's change
 * handler validates the edit and writes it straight back to the server. Invalid input turns the
 * field pink and leaves the server's port unchanged, while the client list is rebuilt from
 * whichever lines are valid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace RALLARIO.LocalReader.Server
{
	/// <summary>
	/// Settings control for the LocalReaderServer2.
	/// </summary>
	public partial class LocalReaderServer2SettingControl : UserControl
	{
        private LocalReaderServer2 _server;

        /// <summary>
        /// Gets or sets the LocalReaderServer.
        /// </summary>
        public LocalReaderServer2 Server
        {
            get
            {
                return this._server;
            }
            // The value must be non-null, because it is dereferenced at once. Setting each
            // control's Text or Checked fires its change handler, which writes the same value back
            // to the server.
            set
            {
                this._server = value;
                this.textBoxIPPort.Text = this._server.IPPort.ToString();
                this.checkBoxRemoteConnectionsEnabled.Checked = this._server.RemoteConnectionsEnabled;
                StringBuilder sb = new StringBuilder();
                foreach(IPAddress ip in _server.AllowedClients)
                    sb.AppendLine(ip.ToString());
                // The client list has already been fully read before this assignment. The
                // TextChanged handler then clears it and refills it from this text.
                this.textBoxAllowedClients.Text = sb.ToString();
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="server"></param>
        public LocalReaderServer2SettingControl(LocalReaderServer2 server)
		{
            InitializeComponent();
            this.Server = server;
		}

        private void textBoxIPPort_TextChanged(object sender, EventArgs e)
        {
            int port;
            if (int.TryParse(textBoxIPPort.Text, out port))
            {
                // Only 1 to 65535 is accepted. For example, "0" or "70000" turns the box pink and
                // keeps the previous port on the server.
                if (port > 0 && port <= UInt16.MaxValue)
                {
                    textBoxIPPort.BackColor = SystemColors.Window;
                    if (_server != null)
                        _server.IPPort = port;
                }
                else
                    textBoxIPPort.BackColor = Color.LightPink;
            }
            else
                textBoxIPPort.BackColor = Color.LightPink;
        }

        private void checkBoxRemoteConnectionsEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (_server != null)
                _server.RemoteConnectionsEnabled = checkBoxRemoteConnectionsEnabled.Checked;
            // The client list is only editable while remote connections are on. The designer
            // starts both controls disabled, so an unchanged false value needs no event.
            labelRemoteClients.Enabled = checkBoxRemoteConnectionsEnabled.Checked;
            textBoxAllowedClients.Enabled = checkBoxRemoteConnectionsEnabled.Checked;
        }

        private void textBoxAllowedClients_TextChanged(object sender, EventArgs e)
        {
            bool contains_invalid_lines = false;
            List<IPAddress> ip_addresses = new List<IPAddress>();
            string[] lines = textBoxAllowedClients.Lines;
            foreach (string line in lines)
            {
                if (line.Length > 0)
                {
                    IPAddress ip;
                    if (IPAddress.TryParse(line, out ip))
                    {
                        string[] ip_parts = line.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        if (ip_parts.Length == 4)
                            ip_addresses.Add(ip);
                        else
                            contains_invalid_lines = true;
                    }
                    else
                        contains_invalid_lines = true;
                }
            }
            if (_server != null)
            {
                // The list is replaced even when some lines are invalid, so only the valid
                // addresses remain.
                _server.AllowedClients.Clear();
                foreach (IPAddress ip in ip_addresses)
                    _server.AllowedClients.Add(ip);
            }
            textBoxAllowedClients.BackColor = contains_invalid_lines ? Color.LightPink : SystemColors.Window;
        }

        private void buttonDefaultport_Click(object sender, EventArgs e)
        {
            // Setting Text runs textBoxIPPort_TextChanged, which validates the value and stores it
            // on the server.
            textBoxIPPort.Text = "10777";
        }
	}
}
