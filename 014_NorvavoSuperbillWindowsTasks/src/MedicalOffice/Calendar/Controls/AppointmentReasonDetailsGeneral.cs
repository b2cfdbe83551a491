/*
 * Lays out the appointment reason form: name, description, a color swatch with a Colors button, a
 * duration spinner and a resources area with a combo box, an Add button and a grid. Fields the
 * details control wires up are internal. The resources grid is built after InitializeComponent and
 * placed on _resourcesPanel. The swatch label holds the color as an ARGB integer in its Text and
 * paints itself from that value.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class AppointmentReasonDetailsGeneral : System.Windows.Forms.UserControl
	{
		internal Norvavo.Superbill.Windows.UI.Controls.MultilineGrid ResourcesGrid;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription separatorDescription2;
		internal System.Windows.Forms.TextBox NameText;
		internal System.Windows.Forms.TextBox DescriptionText;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		/// <summary>
		/// Text carries the bound ARGB number, and the label shows it only as a color.
		/// </summary>
		internal System.Windows.Forms.Label ColorChosen;
		/// <summary>
		/// Its Maximum defaults to 1440 minutes and can be changed through the details control's
		/// MaxMinutes.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown DurationMinutes;
		internal System.Windows.Forms.Button ColorsButton;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ResourcesComboBox;
		internal System.Windows.Forms.Button AddButton;
		private System.Windows.Forms.Panel _resourcesPanel;
		private System.ComponentModel.Container components = null;

		public AppointmentReasonDetailsGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Create custom MultilineGrid since the resources grid has no scroll bars
			ResourcesGrid = new Norvavo.Superbill.Windows.UI.Controls.MultilineGrid();
			ResourcesGrid.AlternateRowBackColor = Color.Empty;
			ResourcesGrid.Dock = DockStyle.Fill;
			ResourcesGrid.DataSource = null;
			ResourcesGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			ResourcesGrid.Name = "ResourcesGrid";
			// Read-only, so rows change only through the Add and Delete paths in the details
			// control.
			ResourcesGrid.ReadOnly = true;
			ResourcesGrid.TabIndex = 14;
			ResourcesGrid.TabStop = true;

			// move the MultilineGrid into place on the designer-generated panel
			_resourcesPanel.Controls.Add(ResourcesGrid);
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this._resourcesPanel = new System.Windows.Forms.Panel();
			this.AddButton = new System.Windows.Forms.Button();
			this.ResourcesComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.ColorsButton = new System.Windows.Forms.Button();
			this.ColorChosen = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.DurationMinutes = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.DescriptionText = new System.Windows.Forms.TextBox();
			this.NameText = new System.Windows.Forms.TextBox();
			this.separatorDescription2 = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DurationMinutes)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this._resourcesPanel);
			this.panel1.Controls.Add(this.AddButton);
			this.panel1.Controls.Add(this.ResourcesComboBox);
			this.panel1.Controls.Add(this.ColorsButton);
			this.panel1.Controls.Add(this.ColorChosen);
			this.panel1.Controls.Add(this.label5);
			this.panel1.Controls.Add(this.DurationMinutes);
			this.panel1.Controls.Add(this.label4);
			this.panel1.Controls.Add(this.DescriptionText);
			this.panel1.Controls.Add(this.NameText);
			this.panel1.Controls.Add(this.separatorDescription2);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(5, 5);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(510, 382);
			this.panel1.TabIndex = 0;
			// 
			// _resourcesPanel
			// 
			this._resourcesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this._resourcesPanel.Location = new System.Drawing.Point(0, 130);
			this._resourcesPanel.Name = "_resourcesPanel";
			this._resourcesPanel.Size = new System.Drawing.Size(510, 252);
			this._resourcesPanel.TabIndex = 13;
			// 
			// AddButton
			// 
			this.AddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.AddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.AddButton.Location = new System.Drawing.Point(454, 103);
			this.AddButton.Name = "AddButton";
			this.AddButton.Size = new System.Drawing.Size(56, 22);
			this.AddButton.TabIndex = 12;
			this.AddButton.Text = "Add...";
			// 
			// ResourcesComboBox
			// 
			this.ResourcesComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ResourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ResourcesComboBox.Location = new System.Drawing.Point(0, 104);
			this.ResourcesComboBox.Name = "ResourcesComboBox";
			this.ResourcesComboBox.Size = new System.Drawing.Size(448, 21);
			this.ResourcesComboBox.TabIndex = 11;
			// 
			// ColorsButton
			// 
			this.ColorsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ColorsButton.Location = new System.Drawing.Point(104, 53);
			this.ColorsButton.Name = "ColorsButton";
			this.ColorsButton.Size = new System.Drawing.Size(56, 22);
			this.ColorsButton.TabIndex = 6;
			this.ColorsButton.Text = "Colors...";
			// 
			// ColorChosen
			// 
			this.ColorChosen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ColorChosen.Location = new System.Drawing.Point(72, 53);
			this.ColorChosen.Name = "ColorChosen";
			this.ColorChosen.Size = new System.Drawing.Size(24, 22);
			this.ColorChosen.TabIndex = 5;
			this.ColorChosen.TextChanged += new System.EventHandler(this.ColorChosen_TextChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(295, 56);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 9;
			this.label5.Text = "in minutes";
			// 
			// DurationMinutes
			// 
			this.DurationMinutes.Location = new System.Drawing.Point(228, 53);
			this.DurationMinutes.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
			this.DurationMinutes.Name = "DurationMinutes";
			this.DurationMinutes.Size = new System.Drawing.Size(64, 20);
			this.DurationMinutes.TabIndex = 8;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(175, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(50, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Duration:";
			// 
			// DescriptionText
			// 
			this.DescriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.DescriptionText.Location = new System.Drawing.Point(72, 29);
			this.DescriptionText.Name = "DescriptionText";
			this.DescriptionText.Size = new System.Drawing.Size(438, 20);
			this.DescriptionText.TabIndex = 3;
			this.DescriptionText.Text = "";
			// 
			// NameText
			// 
			this.NameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.NameText.Location = new System.Drawing.Point(72, 5);
			this.NameText.Name = "NameText";
			this.NameText.Size = new System.Drawing.Size(438, 20);
			this.NameText.TabIndex = 1;
			this.NameText.Text = "";
			// 
			// separatorDescription2
			// 
			this.separatorDescription2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.separatorDescription2.DescriptionText = "Resources";
			this.separatorDescription2.DisplayDescription = true;
			this.separatorDescription2.FlushLeft = true;
			this.separatorDescription2.Location = new System.Drawing.Point(0, 80);
			this.separatorDescription2.Name = "separatorDescription2";
			this.separatorDescription2.Size = new System.Drawing.Size(510, 16);
			this.separatorDescription2.TabIndex = 10;
			this.separatorDescription2.TabStop = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(0, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(65, 16);
			this.label3.TabIndex = 4;
			this.label3.Text = "Color Code:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Description:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(0, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name:";
			// 
			// AppointmentReasonDetailsGeneral
			// 
			this.Controls.Add(this.panel1);
			this.Name = "AppointmentReasonDetailsGeneral";
			this.Size = new System.Drawing.Size(520, 392);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DurationMinutes)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void ColorChosen_TextChanged(object sender, System.EventArgs e)
		{
			// Example: the text "-65536" is 0xFFFF0000, which gives opaque red.
			Color selectedColor = Color.FromArgb(Convert.ToInt32(ColorChosen.Text));
			// Setting ForeColor to the same color hides the number, leaving a plain swatch.
			ColorChosen.ForeColor=selectedColor;
			ColorChosen.BackColor=selectedColor;
		}
	}
}
