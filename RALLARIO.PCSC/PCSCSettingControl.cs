/*
 * Edits a PCSCReader's reader name and per-card-type prox filters. Assigning Connector loads the
 * reader name, adds an Any entry to AdvancedFilters if it is absent, selects Any and binds the
 * filter control to that entry. Opening the reader list fills it from ListReaders, and any text
 * change writes Reader back. Picking a card type binds the filter control to that type's filter,
 * creating an empty one first.
 */
using System;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace RALLARIO.PCSC
{
    public partial class PCSCSettingControl : UserControl
    {
        private PCSCReader _connector;
        public PCSCReader Connector
        {
            get { return _connector; }
            // The setter changes the assigned connector's AdvancedFilters, so the caller's
            // dictionary gains an Any entry.
            set {

                _connector = value;
                // _connector is already assigned here, so TextChanged writes this same name back
                // to Reader.
                this.comboBoxReader.Text = _connector.Reader;
                this.proxFilterControl1.Filter = _connector.Filter;
                bool anyFound = false;
                foreach (var item in _connector.AdvancedFilters)
                {
                    if (item.Key==CardTypes.Any)
                    {
                        anyFound = true;
                        break;
                    }
                }
                if (!anyFound)
                {
                    _connector.AdvancedFilters.Add(CardTypes.Any, new ProxFilter());
                }
                // The filter control shows the Any entry in AdvancedFilters, replacing the Filter
                // set above; the selection raises no SelectedIndexChanged when Any is shown
                // already.
                this.comboBoxCardTypes.SelectedItem = CardTypes.Any;
                this.proxFilterControl1.Filter = _connector.AdvancedFilters[CardTypes.Any];
            }
        }

        public PCSCSettingControl()
        {
            InitializeComponent();
            // The combo holds CardTypes values, which comboBoxCardTypes_SelectedIndexChanged casts
            // back from SelectedItem.
            this.comboBoxCardTypes.Items.Add(CardTypes.Any);
            this.comboBoxCardTypes.Items.Add(CardTypes.iClass);
            this.comboBoxCardTypes.Items.Add(CardTypes.Mifare);
            this.comboBoxCardTypes.Items.Add(CardTypes.EM);
            this.comboBoxCardTypes.Items.Add(CardTypes.HID13MHz);
            this.comboBoxCardTypes.Items.Add(CardTypes.HID125k);
            this.comboBoxCardTypes.Items.Add(CardTypes.HID125k_Ex);
        }

        public PCSCSettingControl(PCSCReader connector)
            :this()
        {
            Connector = connector;
        }

        private void comboBoxReader_DropDown(object sender, EventArgs e)
        {
            try
            {
                // Clearing first rebuilds the list on each drop-down; if listing throws, the box
                // stays empty and the error is shown.
                this.comboBoxReader.Items.Clear();
                var readers = PCSCReader.ListReaders(SCOPE.User);
                if (readers != null)
                {
                    foreach (var item in readers)
                    {
                        this.comboBoxReader.Items.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void comboBoxReader_TextChanged(object sender, EventArgs e)
        {
            // Before Connector is set, text changes are not stored anywhere.
            if (_connector!=null)
            {
                _connector.Reader = this.comboBoxReader.Text;
            }
        }

        private void comboBoxCardTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_connector == null)
            {
                return;
            }
            var selCardType = (CardTypes)this.comboBoxCardTypes.SelectedItem;
            if (!_connector.AdvancedFilters.ContainsKey(selCardType))
            {
                // The new filter lives in AdvancedFilters, so edits made through the filter
                // control stay with the connector.
                _connector.AdvancedFilters.Add(selCardType, new ProxFilter());
            }
            this.proxFilterControl1.Filter = _connector.AdvancedFilters[selCardType];
        }
    }
}
