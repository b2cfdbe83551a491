/*
 * Shows a lock screen with a message label and an Unlock button, and passes the button's click on
 * to subscribers through the Unlock event. Whenever the control loads or gains focus, it rebuilds
 * the parent form's caption from an application name and the user name. PracticeName and UserName
 * can only be set, and a change shows up at the next Load or Enter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// Summary description for UILockSplashControl.
	/// </summary>
	public class UILockSplashControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label _unlockText;
		private System.Windows.Forms.Button _unlock;
		private System.ComponentModel.Container components = null;
		private string _practiceName;
		private string _userName;

		public UILockSplashControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The logo comes from the AppearanceManager bitmap table, looked up by key.
			BackgroundImage = AppearanceManager.Bitmaps["application.logo.topright"];
		}

		#region Events

		public event EventHandler Unlock;

		#endregion

		#region Properties

		/// <summary>
		/// Reads and writes the label text directly, so setting it replaces the default inactivity
		/// message.
		/// </summary>
		public string LockMessage
		{
			get{return _unlockText.Text;}
			set{_unlockText.Text = value;}
		}

		public string PracticeName
		{
			set{_practiceName = value;}
		}

		
		public string UserName
		{
			set{_userName = value;}
		}


		#endregion

		#region Initialize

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
			this._unlockText = new System.Windows.Forms.Label();
			this._unlock = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _unlockText
			// 
			this._unlockText.BackColor = System.Drawing.Color.Transparent;
			this._unlockText.Location = new System.Drawing.Point(19, 57);
			this._unlockText.Name = "_unlockText";
			this._unlockText.Size = new System.Drawing.Size(256, 64);
			this._unlockText.TabIndex = 7;
			this._unlockText.Text = "This application is in use but has been locked by the user or because of a period" +
				" of inactivity.";
			// 
			// _unlock
			// 
			this._unlock.BackColor = ((System.Drawing.Color)(AppearanceManager.Colors["login.buttons.backcolor"]));
			this._unlock.ForeColor = ((System.Drawing.Color)(AppearanceManager.Colors["login.buttons.forecolor"]));
			this._unlock.FlatAppearance.BorderSize = 0;
			this._unlock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this._unlock.Location = new System.Drawing.Point(195, 153);
			this._unlock.Name = "_unlock";
			this._unlock.TabIndex = 0;
			this._unlock.Text = "&Unlock";
			this._unlock.Click += new System.EventHandler(this._unlock_Click);
			// 
			// UILockSplashControl
			// 
			this.Controls.Add(this._unlockText);
			this.Controls.Add(this._unlock);
			this.Name = "UILockSplashControl";
			this.Size = new System.Drawing.Size(295, 232);
			this.Load += new System.EventHandler(this.UILockSplashControl_Load);
			this.Enter += new System.EventHandler(this.UILockSplashControl_Enter);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Business

		private void UILockSplashControl_Load(object sender, System.EventArgs e)
		{
			SetFormTitle();
		}

		private void SetFormTitle()
		{
			string appName = AppearanceManager.Strings["application.name"];
			// Name precedence is: the configured application name, then a hosting
			// SplashScreenForm's ApplicationName, then a non-empty practice name, which wins over
			// both.
			if (ParentForm is SplashScreenForm)
			{
				appName = ((SplashScreenForm)ParentForm).ApplicationName;
			}
			if (!string.IsNullOrEmpty(_practiceName))
			{
				appName = _practiceName;
			}
			// For example, practice "Clinic" and user "Ann" give "Clinic - locked by Ann".
			// ParentForm is used without a check, so the control must sit on a form when Load or
			// Enter fires.
			ParentForm.Text = string.Format("{0} - locked by {1}", appName, _userName);
		}

		private void OnUnlock()
		{
			if (Unlock != null)
			{
				Unlock(this, EventArgs.Empty);
			}
		}
		private void _unlock_Click(object sender, System.EventArgs e)
		{
			OnUnlock();
		}

		#endregion

		/// <summary>
		/// Re-running SetFormTitle on Enter picks up practice or user names assigned after the
		/// first load.
		/// </summary>
		private void UILockSplashControl_Enter(object sender, System.EventArgs e)
		{
			SetFormTitle();
		}
	}
}
