/*
 * Provides a claim settings mode editor: a ClaimSettingsModeGeneral panel fills the inherited main
 * panel, its dropdown is bound to two mode records, and Save and Cancel buttons are added below.
 * Button clicks are re-raised through the public Save and Cancel delegate fields, with this
 * control as the sender. ReadOnlyMode needs both the panel and the Save button, so it only works
 * after the constructor has built them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using System;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class ClaimSettingsModeControl : TemplateFormControl
    {
        public ClaimSettingsModeGeneral _general;

        private SaveButton _btnSave;
        private Button _btnCancel;

        private bool _readOnlyMode;

        public EventHandler Save;
        public EventHandler Cancel;

        private System.ComponentModel.IContainer components = null;

        public ClaimSettingsModeControl()
        {
            InitializeComponent();

            // InitGeneral must run before BindLookupData, which binds the data to
            // _general.ClaimSettingEdit.
            InitGeneral();
            InitButtons();
            BindLookupData();
        }

        public bool ReadOnlyMode
        {
            get
            {
                return _readOnlyMode;
            }
            set
            {
                _readOnlyMode = value;
                // When set to true, this disables the dropdown and Save together, while Cancel
                // stays enabled.
                _general.ClaimSettingEdit.Enabled = _btnSave.Enabled = !_readOnlyMode;
            }
        }

        private void InitGeneral()
        {
            _general = new ClaimSettingsModeGeneral();
            _general.Dock = DockStyle.Fill;

            _mainPanel.Controls.Add(_general);
        }

        private void BindLookupData()
        {
            // Each record pairs a displayed caption with an edition number, so choosing "New"
            // gives a SelectedValue of 2.
            List<ClaimSettingModeRecord> lookupData = new List<ClaimSettingModeRecord>();

            lookupData.Add(new ClaimSettingModeRecord("Classic", 1));
            lookupData.Add(new ClaimSettingModeRecord("New", 2));

            _general.ClaimSettingEdit.DataSource = lookupData;
            // These strings must match the record's property names, Caption and Edition, for the
            // binding to resolve.
            _general.ClaimSettingEdit.DisplayMember = "Caption";
            _general.ClaimSettingEdit.ValueMember = "Edition";
        }

        private void InitButtons()
        {
            _btnSave = new SaveButton();
            _btnSave.Text = "Save";
            _btnSave.Click += Event_Save;

            _btnCancel = new Button();
            _btnCancel.Text = "Cancel";
            _btnCancel.Click += Event_Cancel;

            AddButton(_btnSave);
            AddButton(_btnCancel);
        }

        private void Event_Save(object sender, EventArgs e)
        {
            // The null check skips raising the event when no handler is attached. Subscribers get
            // this control as the sender, not the button.
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// This is the item type bound to the dropdown, and the binding reads only its Caption and
        /// Edition properties.
        /// </summary>
        private class ClaimSettingModeRecord
        {
            private int _edition;
            private string _caption;

            public ClaimSettingModeRecord(string caption, int edition)
            {
                Caption = caption;
                Edition = edition;
            }

            public int Edition
            {
                get
                {
                    return _edition;
                }
                set
                {
                    _edition = value;
                }
            }

            public string Caption
            {
                get
                {
                    return _caption;
                }
                set
                {
                    _caption = value;
                }
            }
        }
    }
}
