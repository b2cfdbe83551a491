/*
 * Hosts a splash form that displays a stack of controls and can be driven by an IStateManager. The
 * constructor styles the form from AppearanceManager resources. When the form loads, the state
 * manager runs, and its control changes appear on the form. When the manager exits, it sets the
 * dialog result and closes the form. Callers can also push, replace and pop controls directly, and
 * popping the last one closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using Norvavo.Windows.UI.Controllers;

using Norvavo.Superbill.Windows.UI.Controls.Forms;


namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	public class SplashScreenController : IDisposable
	{
	    private SplashScreenForm _form;
		private bool _replaceNext;
		private IStateManager _states;
		/// <summary>
		/// The top of the stack is the control currently displayed.
		/// </summary>
		private Stack _controls = new Stack();

		private bool _exitOnClose = true;

		public IStateManager StateManager
		{
			get { return _states; }
			// Subscribes to the manager's Exited and ControlChanged events. The manager must be
			// set before the form loads for it to run.
			set
			{
				_states = value;
				_states.Exited += new EventHandler(_states_Exited);
				_states.ControlChanged += new EventHandler(_states_ControlChanged);
			}
		}

		public bool ExitOnClose
		{
			get { return _exitOnClose; }
			set { _exitOnClose = value; }
		}

		public bool ReplaceNextControl
		{
			get { return _replaceNext; }
			set { _replaceNext = value; }
		}

		public SplashScreenController()
		{
			_form = new SplashScreenForm();
		    _form.Closing += _form_Closing;
		    _form.Icon = ResourceLoader.LoadIconFromResourceAsIcon(AppearanceManager.Strings["application.icon.name"]);
		    _form.BottomLeftImage = AppearanceManager.Bitmaps["application.logo.bottomleft"];
		    _form.RightTopColor = AppearanceManager.Colors["login.right.top.backcolor"];
		    _form.BottomRightImage = AppearanceManager.Bitmaps["application.logo.bottomright"];
		    _form.RightForeColor = AppearanceManager.Colors["login.right.forecolor"];
		    _form.LeftForeColor = AppearanceManager.Colors["login.left.forecolor"];
		    _form.TopLeftImage = AppearanceManager.Bitmaps["application.logo.topleft"];
		    _form.ApplicationName = AppearanceManager.Strings["application.name"];
		    _form.Load += _form_Load;
		    _form.Activated += _form_Activated;
		}

		public bool ShowDialog()
		{
			DialogResult result = _form.ShowDialog();

			if (DialogResult.OK == result)
				return true;
			// Cancel quits the whole application when ExitOnClose is true, which is the default.
			// Any other result just returns false.
			if (DialogResult.Cancel == result && _exitOnClose)
				Application.Exit();

			return false;
		}

		public void AddControl(Control c)
		{
			if (ReplaceNextControl)
				ReplaceControl(c);
			else
			{
				_controls.Push(c);
				_form.DisplayControl = c;
			}
		}

		public void ReplaceControl(Control c)
		{
			// Pop throws InvalidOperationException on an empty stack, so a control must already be
			// shown. The flag is then cleared, so only one add is turned into a replace.
			_controls.Pop();
			_controls.Push(c);
			_form.DisplayControl = c;
			ReplaceNextControl = false;
		}

		public void RemoveControl()
		{
			_controls.Pop();
			// If controls remain, the one beneath is shown again. If none remain, the form closes.
			if (_controls.Count > 0)
			{
				_form.DisplayControl = _controls.Peek() as Control;
			}
			else
				this.Close();
		}

		public void Close()
		{
			if (_form.Visible)
				_form.Close();
		}

		#region IDisposable Members

		public void Dispose()
		{
			_form.Dispose();
		}

		#endregion

		private void _form_Closing(object sender, CancelEventArgs e)
		{
		}

		private void _form_Load(object sender, EventArgs e)
		{
			if (_states != null)
				_states.Run();
		}

		private void _states_Exited(object sender, EventArgs e)
		{
			_form.DialogResult = _states.Result;
			_form.Close(); 
		}

		private void _states_ControlChanged(object sender, EventArgs e)
		{
			_form.DisplayControl = _states.Control;
		}

		private void _form_Activated(object sender, EventArgs e)
		{
		}
	}
}
