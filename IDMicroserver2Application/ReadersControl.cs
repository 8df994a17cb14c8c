/*
 * Shows a clickable gallery of ID reader models and reports the one picked by its connector type.
 * The constructor builds one list item per model, storing the connector Type in Tag and choosing a
 * picture by index from the designer's image list. A click on a selected item raises AddReader
 * with that Type, and with no subscriber the click is ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TF.SystemInfo;

namespace IDMicroserver2Application
{
    public partial class ReadersControl : UserControl
    {
        public ReadersControl()
        {
            InitializeComponent();

            // Items are gathered first and added to the list view in one AddRange call at the end.
            var items = new List<ListViewItem>();

            var item = new ListViewItem("Access 7C2 (serial port)");
            // Tag holds a Type, not an instance; listViewReaders_Click casts Tag back to Type, so
            // every item needs a Type here.
            item.Tag = typeof(IDReaderSerialConnector.IDReaderSerialConnector);
            item.ImageIndex = 0;
            items.Add(item);

            // Reuses image 0, so both Access 7C2 entries show the same picture.
            item = new ListViewItem("Access 7C2 (TCP/IP)");
            item.Tag = typeof(IDReaderTCPConnector.IDReaderTCPConnector);
            item.ImageIndex = 0;
            items.Add(item);

            item = new ListViewItem("APSLAN (WIEGAND mode)");
            item.Tag = typeof(RALLARIO.APSLANW.APSLANW);
            item.ImageIndex = 1;
            items.Add(item);

            item = new ListViewItem("HID Omnikey");
            item.Tag = typeof(RALLARIO.PCSC.PCSCReader);
            item.ImageIndex = 2;
            items.Add(item);

            item = new ListViewItem("Lektor D-1-USB");
            item.Tag = typeof(R1USerialConnector.R1USerialConnector);
            item.ImageIndex = 3;
            items.Add(item);

            item = new ListViewItem("MREM 21");
            item.Tag = typeof(MREM21SerialConnector.MREM21SerialConnector);
            item.ImageIndex = 4;
            items.Add(item);
            // On Windows 7 or later the item is only greyed, relabelled and given image 7; it
            // keeps its Tag, so clicking it still raises AddReader.
            if (SystemInfo.IsSevenOrLater)
            {
                item.ForeColor = Color.Gray;
                item.Text += "(not supported on current OS version)";
                item.ImageIndex = 7;
            }

            item = new ListViewItem("OCR 31x");
            item.Tag = typeof(OCR31xSerialConnector.OCR31xSerialConnector);
            item.ImageIndex = 5;
            items.Add(item);

            item = new ListViewItem("UB 2100");
            item.Tag = typeof(UB2100SerialConnector.UB2100SerialConnector);
            item.ImageIndex = 6;
            items.Add(item);

            item = new ListViewItem("USBREM 02");
            item.Tag = typeof(USBREM02SerialConnector.USBREM02SerialConnector);
            item.ImageIndex = 8;
            items.Add(item);

            item = new ListViewItem("REM181.USB");
            item.Tag = typeof(REM181USBConnector.REM181USBSerialConnector);
            item.ImageIndex = 11;
            items.Add(item);

            item = new ListViewItem("System reader");
            item.Tag = typeof(SystemReaderTCPConnector.SystemReaderTCPConnector);
            item.ImageIndex = 12;
            items.Add(item);

            listViewReaders.Items.AddRange(items.ToArray());
        }

        /// <summary>
        /// Subscribers receive the connector Type of the clicked item.
        /// </summary>
        public delegate void ReaderTypeEventHandler(object sender, Type type);
        public event ReaderTypeEventHandler AddReader;

        private void listViewReaders_Click(object sender, EventArgs e)
        {
            // The count check skips clicks with no selected item.
            if (this.listViewReaders.SelectedItems.Count == 1 && this.AddReader != null)
            {
                this.AddReader(this, (Type)this.listViewReaders.SelectedItems[0].Tag);
            }
        }
    }
}
