using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// An about box for the Superbill system.
    /// </summary>
    public class AboutSplashControl : System.Windows.Forms.UserControl
    {
        ///<summary>
        /// Version label
        ///</summary>
        private System.Windows.Forms.Label lblVersion;
        ///<summary>
        /// Copyright label
        ///</summary>
        private System.Windows.Forms.Label lblCopyright;
        ///<summary>
        /// OK button
        ///</summary>
        private System.Windows.Forms.Button btnOK;
        ///<summary>
        /// Software name label
        ///</summary>
        private System.Windows.Forms.Label lblSoftwareName;

        private System.Windows.Forms.ContextMenu _menu;
        private System.Windows.Forms.MenuItem menuItem1;
		
        private ILogHelper exceptionHandler;

        private System.ComponentModel.Container components = null;

        public AboutSplashControl(Type application, Type framework, Type winforms, ILogHelper exceptionHandler)
        {
            InitializeComponent();

            // Each type's Assembly.Location gives a file path, and FileVersion comes from that
            // file's version resource. A null FileVersion is printed as an empty string by
            // string.Format, so a missing version leaves a blank after its caption instead of
            // throwing.
            string formatVersion = "Version: {0}\r\n\r\nWindows Task Framework: {1}\r\nWindows Forms: {2}";

            string appVersion = FileVersionInfo.GetVersionInfo(application.Assembly.Location).FileVersion;
            string frameworkVersion = FileVersionInfo.GetVersionInfo(framework.Assembly.Location).FileVersion;
            string windowFormsVersion = FileVersionInfo.GetVersionInfo(winforms.Assembly.Location).FileVersion;

            lblVersion.Text = string.Format(formatVersion, appVersion, frameworkVersion, windowFormsVersion);

            lblSoftwareName.Text = AppearanceManager.Strings["application.name"];

            BackgroundImage = AppearanceManager.Bitmaps["application.logo.topright"];
			
            this.exceptionHandler = exceptionHandler;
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

        #region Designer
        private void InitializeComponent()
        {
            this.lblVersion = new System.Windows.Forms.Label();
            this._menu = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblSoftwareName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.ContextMenu = this._menu;
            this.lblVersion.Location = new System.Drawing.Point(32, 69);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(248, 64);
            this.lblVersion.TabIndex = 6;
            this.lblVersion.Text = "Version 1.1.1.1";
            // 
            // _menu
            // 
            this._menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "&Copy Version to Clipboard";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // lblCopyright
            // 
            this.lblCopyright.BackColor = System.Drawing.Color.Transparent;
            this.lblCopyright.Location = new System.Drawing.Point(32, 133);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(248, 24);
            this.lblCopyright.TabIndex = 7;
            this.lblCopyright.Text = "© 2001-2012 Norvavo, Inc.  All rights reserved.";
            // 
            // btnOK
            // 
            this.btnOK.BackColor =  AppearanceManager.Colors["login.buttons.backcolor"];
            this.btnOK.ForeColor =  AppearanceManager.Colors["login.buttons.forecolor"];
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(195, 165);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            // 
            // lblSoftwareName
            // 
            this.lblSoftwareName.BackColor = System.Drawing.Color.Transparent;
            this.lblSoftwareName.Location = new System.Drawing.Point(32, 45);
            this.lblSoftwareName.Name = "lblSoftwareName";
            this.lblSoftwareName.Size = new System.Drawing.Size(248, 16);
            this.lblSoftwareName.TabIndex = 5;
            this.lblSoftwareName.Text = "<APPLICATION NAME>";
            this.lblSoftwareName.UseMnemonic = false;
            // 
            // AboutSplashControl
            // 
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblSoftwareName);
            this.Name = "AboutSplashControl";
            this.Size = new System.Drawing.Size(295, 232);
            this.Load += new System.EventHandler(this.AboutSplashControl_Load);
            this.ResumeLayout(false);

        }
        #endregion
        #region Event Handlers
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Passing true keeps the copied text on the clipboard after the application exits.
                // Clipboard access can throw, for example when another process holds it, so the
                // call is wrapped.
                Clipboard.SetDataObject(lblVersion.Text, true);
            }
            catch (Exception exception)
            {
                exceptionHandler.ShowExceptionDialogAndLogError(exception);
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            ParentForm.Close();
        }

        private void AboutSplashControl_Load(object sender, System.EventArgs e)
        {
            // Enter and Escape both press btnOK. Its DialogResult is OK, so a modal parent form
            // closes with OK either way. ParentForm must already be set when Load fires, or these
            // lines throw.
            ParentForm.AcceptButton = btnOK;
            ParentForm.CancelButton = btnOK;
			
            string appName = AppearanceManager.Strings["application.name"];
            // A SplashScreenForm parent overrides the name read from AppearanceManager. The same
            // name then goes to both the window title and the name label.
            if (ParentForm is SplashScreenForm)
            {
                appName = ((SplashScreenForm) ParentForm).ApplicationName;
            }
            ParentForm.Text = string.Format("About {0}", appName);
            lblSoftwareName.Text = appName;
            lblCopyright.Text = string.Format("© 2001-{0} Norvavo, Inc. All Rights Reserved", DateTime.Now.Year);
        }
        #endregion
    }
}
