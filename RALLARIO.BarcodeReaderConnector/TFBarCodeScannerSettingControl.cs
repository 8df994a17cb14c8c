using System;
using System.Windows.Forms;

namespace RALLARIO.BarcodeReaderConnector
{
    /// <summary>
    /// Shows the scanner's picture and what the connector reports: the last barcode and its list
    /// of driver calls and scans. The scanner has no settings to edit.
    /// </summary>
    public partial class TFBarCodeScannerSettingControl : UserControl
    {
        TFBarcodeScanner _connector;
        public TFBarcodeScanner Connector
        {
            get { return _connector; }
            set
            {
                _connector = value;
                // Scans and errors arrive on the driver's thread, so the view is refreshed on the
                // control's thread.
                _connector.BarCodeReaded += (sender, e) => RefreshReportLater();
                _connector.BarCodeError += (sender, e) => RefreshReportLater();
                RefreshReport();
            }
        }

        public TFBarCodeScannerSettingControl()
        {
            InitializeComponent();
        }

        public TFBarCodeScannerSettingControl(TFBarcodeScanner connector)
            : this()
        {
            Connector = connector;
        }

        private void RefreshReportLater()
        {
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(RefreshReport));
        }

        private void RefreshReport()
        {
            labelBarcodeValue.Text = _connector.Barcode;
            listBoxReport.Items.Clear();
            listBoxReport.Items.AddRange(_connector.Report.ToArray());
        }

        private void TFBarCodeScannerSettingControl_VisibleChanged(object sender, EventArgs e)
        {
            // Open and Close add entries without an event, so the list is read again when shown.
            if (Visible && _connector != null)
                RefreshReport();
        }
    }
}
