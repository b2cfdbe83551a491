/*
 * Designer-built panel for the closing-the-books settings. A checkbox shows or hides a panel
 * holding a warning, a read-only last-closing-date picker and an editable new-closing-date picker.
 * These inputs are internal so that the owning control can read and set them directly.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using Norvavo.Windows.Forms;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ClosingBooksGeneral : UserControl
    {
        private Label label1;
        internal CheckBox CloseTheBook;
        internal Panel pnlCloseDates;
        private Label label3;
        private Label label4;
        internal Norvavo.Windows.Forms.DatePicker NewClosingDate;
        private Label label2;
        internal Norvavo.Windows.Forms.DatePicker LastClosingDate;
        private Panel panel2;
        private Label label5;
        private Container components;

        public ClosingBooksGeneral()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent, so it overrides the initial value the designer sets.
            this.NewClosingDate.ObjectValue = new DateTime(0x708, 1, 1);
        }

        private void chkCloseTheBook_CheckStateChanged(object sender, EventArgs e)
        {
            // Keeps the date panel in step with the checkbox when the user toggles it.
            if (this.CloseTheBook.Checked)
            {
                this.pnlCloseDates.Visible = true;
            }
            else
            {
                this.pnlCloseDates.Visible = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The last-date picker is disabled and also sits inside the disabled panel2, so it only
        /// displays a value.
        /// </summary>
        private void InitializeComponent()
        {
            this.NewClosingDate = new Norvavo.Windows.Forms.DatePicker();
            this.label1 = new Label();
            this.CloseTheBook = new CheckBox();
            this.pnlCloseDates = new Panel();
            this.panel2 = new Panel();
            this.LastClosingDate = new Norvavo.Windows.Forms.DatePicker();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label5 = new Label();
            this.pnlCloseDates.SuspendLayout();
            this.panel2.SuspendLayout();
            base.SuspendLayout();
            this.NewClosingDate.Drop = false;
            this.NewClosingDate.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.NewClosingDate.Location = new Point(110, 70);
            this.NewClosingDate.MaxLength = 0x7fff;
            this.NewClosingDate.Name = "NewClosingDate";
            this.NewClosingDate.NoneAllowed = false;
            this.NewClosingDate.ObjectValue = new DateTime(0x7d4, 10, 5, 0, 0, 0, 0);
            this.NewClosingDate.Size = new Size(90, 20);
            this.NewClosingDate.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 45);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x61, 0x10);
            this.label1.TabIndex = 2;
            this.label1.Text = "Last Closing Date:";
            this.CloseTheBook.FlatStyle = FlatStyle.System;
            this.CloseTheBook.Location = new Point(10, 5);
            this.CloseTheBook.Name = "CloseTheBook";
            this.CloseTheBook.Size = new Size(0x91, 20);
            this.CloseTheBook.TabIndex = 0;
            this.CloseTheBook.Text = "Closing the Books";
            this.CloseTheBook.CheckStateChanged += new EventHandler(this.chkCloseTheBook_CheckStateChanged);
            this.pnlCloseDates.Controls.Add(this.label5);
            this.pnlCloseDates.Controls.Add(this.panel2);
            this.pnlCloseDates.Controls.Add(this.label4);
            this.pnlCloseDates.Controls.Add(this.label3);
            this.pnlCloseDates.Controls.Add(this.NewClosingDate);
            this.pnlCloseDates.Controls.Add(this.label1);
            this.pnlCloseDates.Location = new Point(20, 60);
            this.pnlCloseDates.Name = "pnlCloseDates";
            this.pnlCloseDates.Size = new Size(0x18b, 0x7d);
            this.pnlCloseDates.TabIndex = 4;
            this.pnlCloseDates.Visible = false;
            this.panel2.Controls.Add(this.LastClosingDate);
            this.panel2.Enabled = false;
            this.panel2.Location = new Point(110, 0x2d);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(100, 20);
            this.panel2.TabIndex = 6;
            this.LastClosingDate.Drop = false;
            this.LastClosingDate.Enabled = false;
            this.LastClosingDate.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.LastClosingDate.Location = new Point(0, 0);
            this.LastClosingDate.MaxLength = 0x7fff;
            this.LastClosingDate.Name = "LastClosingDate";
            this.LastClosingDate.NoneAllowed = true;
            this.LastClosingDate.ObjectValue = new DateTime(0x7d4, 10, 5, 0, 0, 0, 0);
            this.LastClosingDate.Size = new Size(90, 20);
            this.LastClosingDate.TabIndex = 5;
            this.LastClosingDate.TabStop = false;
            this.LastClosingDate.Click += new EventHandler(this.LastClosingDate_Click);
            this.label4.Location = new Point(6, 70);
            this.label4.Name = "label4";
            this.label4.TabIndex = 4;
            this.label4.Text = "New Closing Date:";
            this.label3.Location = new Point(6, 5);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x181, 0x19);
            this.label3.TabIndex = 1;
            this.label3.Text = "WARNING: Setting a new closing date is an irreversible action, Once you move the closing date forward, you CANNOT move it backward.";
            this.label2.Location = new Point(0x19, 0x19);
            this.label2.Name = "label2";
            this.label2.Size = new Size(390, 0x23);
            this.label2.TabIndex = 5;
            this.label2.Text = "If closing the books is turned on, you can set a closing date to prevent changes to financial transactions dated prior to the closing date.";
            this.label5.Location = new Point(110, 0x5f);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x91, 30);
            this.label5.TabIndex = 7;
            this.label5.Text = "Set the date through which your books are closed.";
            base.Controls.Add(this.label2);
            base.Controls.Add(this.pnlCloseDates);
            base.Controls.Add(this.CloseTheBook);
            base.Name = "ClosingBooksGeneral";
            base.Size = new Size(0x25d, 190);
            this.pnlCloseDates.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void LastClosingDate_Click(object sender, EventArgs e)
        {
        }
    }
}
