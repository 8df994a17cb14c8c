using System;
using System.ServiceProcess;
using System.Windows.Forms;

namespace RALLARIO.LocalReader.Server
{
    /// <summary>
    /// Panel of the Windows service that runs the same server configuration: shows the service's
    /// status once a second and starts or stops it.
    /// </summary>
    public partial class LocalReaderServerServiceSettingControl : UserControl
    {
        /// <summary>
        /// Delegate for the service status event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="status"></param>
        public delegate void ServiceStatusEventHandler(object sender, ServiceControllerStatus status);

        /// <summary>
        /// Name of the service in the service manager
        /// </summary>
        public const string ServiceName = "RALLARIO.LocalReader.Server";

        /// <summary>
        /// The service manager knows no such service or cannot be asked
        /// </summary>
        public event EventHandler ServiceNotInstalled;

        /// <summary>
        /// The service's status, raised on every check
        /// </summary>
        public event ServiceStatusEventHandler ServiceStatusInfo;

        /// <summary>
        /// Raised just before the service is started
        /// </summary>
        public event EventHandler BeforeServiceStart;

        public LocalReaderServerServiceSettingControl()
        {
            InitializeComponent();
            this.timerStatus.Start();
        }

        private void timerStatus_Tick(object sender, EventArgs e)
        {
            CheckStatus();
        }

        /// <summary>
        /// Asks the service manager for the status and raises ServiceStatusInfo, or
        /// ServiceNotInstalled when it fails
        /// </summary>
        public void CheckStatus()
        {
            ServiceControllerStatus status;
            try
            {
                using (ServiceController service = new ServiceController(ServiceName))
                {
                    status = service.Status;
                }
            }
            catch (Exception)
            {
                this.labelStatusValue.Text = "Unknown / not installed";
                this.buttonStart.Enabled = false;
                this.buttonStop.Enabled = false;
                if (ServiceNotInstalled != null)
                {
                    ServiceNotInstalled(this, EventArgs.Empty);
                }
                return;
            }
            this.labelStatusValue.Text = status.ToString();
            this.buttonStart.Enabled = status == ServiceControllerStatus.Stopped;
            this.buttonStop.Enabled = status == ServiceControllerStatus.Running;
            if (ServiceStatusInfo != null)
            {
                ServiceStatusInfo(this, status);
            }
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            try
            {
                if (BeforeServiceStart != null)
                {
                    BeforeServiceStart(this, EventArgs.Empty);
                }
                using (ServiceController service = new ServiceController(ServiceName))
                {
                    service.Start();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            CheckStatus();
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {
                using (ServiceController service = new ServiceController(ServiceName))
                {
                    service.Stop();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            CheckStatus();
        }
    }
}
