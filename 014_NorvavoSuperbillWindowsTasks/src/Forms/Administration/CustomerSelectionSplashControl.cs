/*
 * Fills a list box one item at a time through AddCustomer, pairing each id with its display name
 * in a private CustomerItem. The first entry added becomes selected, so a choice normally exists.
 * Continue and a double click both go through OnContinue, which raises Continue only when
 * something is selected. Handlers then read CurrentCustomerID and CurrentCustomerName, while
 * Cancel is raised without any check.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Forms.Administration
{
    /// <summary>
    /// Lists the customer accounts a signed-in user may open; Continue (or a double click)
    /// raises Continue with the chosen account in CurrentCustomerID.
    /// </summary>
    public class CustomerSelectionSplashControl : UserControl
    {
        private readonly ListBox _customers;

        public event EventHandler Continue;
        public event EventHandler Cancel;

        public CustomerSelectionSplashControl()
        {
            SuspendLayout();
            Name = "CustomerSelectionSplashControl";
            Size = new System.Drawing.Size(SplashStyle.Width, SplashStyle.Height);

            _customers = new ListBox();
            _customers.Name = "_customers";
            _customers.DisplayMember = "Name";
            _customers.Location = new System.Drawing.Point(19, 40);
            _customers.Size = new System.Drawing.Size(256, 134);
            _customers.TabIndex = 0;
            // A double click takes the same guarded path as the Continue button.
            _customers.DoubleClick += delegate { OnContinue(); };

            Controls.Add(SplashStyle.Label("Select the account to sign in to:", 19, 15, 256, 20));
            Controls.Add(_customers);
            Controls.Add(SplashStyle.Button("Continue", 119, 190, delegate { OnContinue(); }));
            Controls.Add(SplashStyle.Button("Cancel", 200, 190, delegate { SplashStyle.Raise(Cancel, this); }));
            ResumeLayout(false);
        }

        public void AddCustomer(int customerId, string customerName)
        {
            _customers.Items.Add(new CustomerItem(customerId, customerName));
            // Only the first item is selected automatically; later additions leave the current
            // selection alone.
            if (_customers.SelectedIndex < 0)
            {
                _customers.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The chosen account's id, or 0 with none chosen.
        /// </summary>
        public int CurrentCustomerID
        {
            get
            {
                CustomerItem item = _customers.SelectedItem as CustomerItem;
                return item == null ? 0 : item.Id;
            }
        }

        public string CurrentCustomerName
        {
            get
            {
                CustomerItem item = _customers.SelectedItem as CustomerItem;
                // Gives an empty string, not null, when nothing is selected.
                return item == null ? string.Empty : item.Name;
            }
        }

        private void OnContinue()
        {
            if (_customers.SelectedItem != null)
            {
                SplashStyle.Raise(Continue, this);
            }
        }

        private class CustomerItem
        {
            public CustomerItem(int id, string name)
            {
                Id = id;
                Name = name;
            }

            public int Id { get; private set; }

            public string Name { get; private set; }

            /// <summary>
            /// Returns the name, matching DisplayMember "Name", so the list shows the same text
            /// either way.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }
    }
}
