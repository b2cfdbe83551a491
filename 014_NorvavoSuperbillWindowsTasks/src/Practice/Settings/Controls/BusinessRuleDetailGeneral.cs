/*
 * Provides a Windows Forms control for the general fields of a business rule: a type drop-down
 * list, rule name, sort order, "Continue Processing" and "Default Rule" check boxes, and a
 * multiline rule text box. The input controls are internal so other code in the assembly can fill
 * and read them. On each resize the control recomputes its panel sizes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class BusinessRuleDetailGeneral : System.Windows.Forms.UserControl
	{
		#region Construction / Destruction

		public BusinessRuleDetailGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		#endregion
		private Panel panelScaleRight;
		private Panel panelScaleLeft;
		private Label _typeLabel;
		private Label _ruleNameLabel;
		/// <summary>
		/// Docked at the top and hidden at start.
		/// </summary>
		internal MessagePanel MessagePanel;
		internal TextBox RuleNameTextbox;
		internal TextBox SortOrderTextbox;
		internal CheckBox ContinueProcessingCheckbox;
		internal CheckBox DefaultRuleCheckbox;
		internal TextBox BusinessRuleTextbox;
		internal AutoCompleteComboBox TypeCombobox;
		private Panel MainPanel;
		private Label label3;
		private Label label1;
		private Panel panelBusinessRule;


		#region Component Designer generated code

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
		private void InitializeComponent() {
            this.MessagePanel = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.panelScaleLeft = new System.Windows.Forms.Panel();
            this.DefaultRuleCheckbox = new System.Windows.Forms.CheckBox();
            this.ContinueProcessingCheckbox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SortOrderTextbox = new System.Windows.Forms.TextBox();
            this.TypeCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._typeLabel = new System.Windows.Forms.Label();
            this._ruleNameLabel = new System.Windows.Forms.Label();
            this.RuleNameTextbox = new System.Windows.Forms.TextBox();
            this.panelScaleRight = new System.Windows.Forms.Panel();
            this.panelBusinessRule = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.BusinessRuleTextbox = new System.Windows.Forms.TextBox();
            this.MainPanel.SuspendLayout();
            this.panelScaleLeft.SuspendLayout();
            this.panelBusinessRule.SuspendLayout();
            this.SuspendLayout();
            this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MessagePanel.DockPadding.All = 1;
            this.MessagePanel.Location = new System.Drawing.Point(5, 5);
            this.MessagePanel.Message = "";
            this.MessagePanel.MessageTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Size = new System.Drawing.Size(835, 19);
            this.MessagePanel.TabIndex = 0;
            this.MessagePanel.Visible = false;
            this.MainPanel.Controls.Add(this.panelScaleLeft);
            this.MainPanel.Controls.Add(this.panelScaleRight);
            this.MainPanel.Controls.Add(this.panelBusinessRule);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainPanel.Location = new System.Drawing.Point(5, 24);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(835, 461);
            this.MainPanel.TabIndex = 19;
            this.panelScaleLeft.Controls.Add(this.DefaultRuleCheckbox);
            this.panelScaleLeft.Controls.Add(this.ContinueProcessingCheckbox);
            this.panelScaleLeft.Controls.Add(this.label3);
            this.panelScaleLeft.Controls.Add(this.SortOrderTextbox);
            this.panelScaleLeft.Controls.Add(this.TypeCombobox);
            this.panelScaleLeft.Controls.Add(this._typeLabel);
            this.panelScaleLeft.Controls.Add(this._ruleNameLabel);
            this.panelScaleLeft.Controls.Add(this.RuleNameTextbox);
            this.panelScaleLeft.Location = new System.Drawing.Point(0, 0);
            this.panelScaleLeft.Name = "panelScaleLeft";
            this.panelScaleLeft.Size = new System.Drawing.Size(415, 125);
            this.panelScaleLeft.TabIndex = 0;
            this.DefaultRuleCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DefaultRuleCheckbox.Location = new System.Drawing.Point(85, 105);
            this.DefaultRuleCheckbox.Name = "DefaultRuleCheckbox";
            this.DefaultRuleCheckbox.Size = new System.Drawing.Size(145, 20);
            this.DefaultRuleCheckbox.TabIndex = 4;
            this.DefaultRuleCheckbox.Text = "Default Rule";
            this.ContinueProcessingCheckbox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.ContinueProcessingCheckbox.Location = new System.Drawing.Point(85, 80);
            this.ContinueProcessingCheckbox.Name = "ContinueProcessingCheckbox";
            this.ContinueProcessingCheckbox.Size = new System.Drawing.Size(145, 20);
            this.ContinueProcessingCheckbox.TabIndex = 3;
            this.ContinueProcessingCheckbox.Text = "Continue Processing";
            this.label3.Location = new System.Drawing.Point(-2, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "Sort Order:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SortOrderTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SortOrderTextbox.Location = new System.Drawing.Point(85, 55);
            this.SortOrderTextbox.MaxLength = 100;
            this.SortOrderTextbox.Name = "SortOrderTextbox";
            this.SortOrderTextbox.Size = new System.Drawing.Size(330, 20);
            this.SortOrderTextbox.TabIndex = 2;
            this.SortOrderTextbox.Text = "";
            this.TypeCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TypeCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TypeCombobox.Location = new System.Drawing.Point(85, 5);
            this.TypeCombobox.Name = "TypeCombobox";
            this.TypeCombobox.Size = new System.Drawing.Size(330, 21);
            this.TypeCombobox.TabIndex = 0;
            this._typeLabel.Location = new System.Drawing.Point(-1, 5);
            this._typeLabel.Name = "_typeLabel";
            this._typeLabel.Size = new System.Drawing.Size(75, 20);
            this._typeLabel.TabIndex = 0;
            this._typeLabel.Text = "Type:";
            this._typeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._ruleNameLabel.Location = new System.Drawing.Point(-2, 30);
            this._ruleNameLabel.Name = "_ruleNameLabel";
            this._ruleNameLabel.Size = new System.Drawing.Size(75, 20);
            this._ruleNameLabel.TabIndex = 2;
            this._ruleNameLabel.Text = "Rule Name:";
            this._ruleNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.RuleNameTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RuleNameTextbox.Location = new System.Drawing.Point(85, 30);
            this.RuleNameTextbox.MaxLength = 100;
            this.RuleNameTextbox.Name = "RuleNameTextbox";
            this.RuleNameTextbox.Size = new System.Drawing.Size(330, 20);
            this.RuleNameTextbox.TabIndex = 1;
            this.RuleNameTextbox.Text = "";
            this.panelScaleRight.Location = new System.Drawing.Point(415, 0);
            this.panelScaleRight.Name = "panelScaleRight";
            this.panelScaleRight.Size = new System.Drawing.Size(420, 125);
            this.panelScaleRight.TabIndex = 2;
            this.panelBusinessRule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBusinessRule.Controls.Add(this.label1);
            this.panelBusinessRule.Controls.Add(this.BusinessRuleTextbox);
            this.panelBusinessRule.Location = new System.Drawing.Point(0, 125);
            this.panelBusinessRule.Name = "panelBusinessRule";
            this.panelBusinessRule.Size = new System.Drawing.Size(835, 335);
            this.panelBusinessRule.TabIndex = 3;
            this.label1.Location = new System.Drawing.Point(-2, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Business Rule:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BusinessRuleTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BusinessRuleTextbox.Location = new System.Drawing.Point(85, 5);
            this.BusinessRuleTextbox.Multiline = true;
            this.BusinessRuleTextbox.Name = "BusinessRuleTextbox";
            this.BusinessRuleTextbox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.BusinessRuleTextbox.Size = new System.Drawing.Size(750, 335);
            this.BusinessRuleTextbox.TabIndex = 0;
            this.BusinessRuleTextbox.Text = "";
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.MessagePanel);
            this.DockPadding.All = 5;
            this.Name = "BusinessRuleDetailGeneral";
            this.Size = new System.Drawing.Size(845, 490);
            this.MainPanel.ResumeLayout(false);
            this.panelScaleLeft.ResumeLayout(false);
            this.panelBusinessRule.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		protected override void OnResize(EventArgs e)
		{
			// Panels are sized before the base call raises Resize, so handlers see the new layout.
			ResizePanels();

			base.OnResize(e);
		}

		#region Screen Layout

		private void ResizePanels()
		{
			this.SuspendLayout();

			// The 10 matches the 5-pixel DockPadding on each side.
			MainPanel.Width = this.Width - 10;
			MainPanel.Height = this.Height - 10;

			// Resize to scale with panel width
			int Width = (MainPanel.Width - 5) / 2;
			// With a control width of 845, MainPanel is 835, so each half is (835 - 5) / 2 = 415.
			// panelScaleRight then starts at 420 and is 425 wide.
			panelScaleLeft.Width = Width;
			panelScaleRight.Left = panelScaleLeft.Left + panelScaleLeft.Width + 5;
			panelScaleRight.Width = Width + 10;
			// The rule panel takes the height left below the 125-pixel top panel.
			panelBusinessRule.Height = MainPanel.Height - panelScaleLeft.Height;
			BusinessRuleTextbox.Height = panelBusinessRule.Height - 7;

			this.ResumeLayout(true);
		}

		#endregion
	}
}
