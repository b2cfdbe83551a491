/*
 * Form control for one clearinghouse connection. It has a hidden message panel on top, a general
 * fields panel filling the body, and Save and Cancel buttons. Setting the data source gets the
 * view's CurrencyManager from the BindingContext and binds each general field to its column. The
 * buttons do no saving themselves; they raise Save and Cancel to the owner, which calls
 * SaveClearinghouseConnectionDetail to commit the current edit into the row.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Controls
{
	public class ClearinghouseConnectionDetailControl : TemplateFormControl
	{
		private ClearinghouseConnectionDetailGeneral _general;

		private SaveButton _saveButton;
		private Button _cancelButton;

		private MessagePanel _messagePanel;

        private DataView _clearinghouseConnectionDV;
        private CurrencyManager _clearinghouseConnectionCM;

		private int _clearinghouseConnectionID = -1;

        #region Data sources
		/// <summary>
		/// A non-null view gets its CurrencyManager and bindings straight away. A null view is
		/// stored, but the earlier CurrencyManager and bindings stay as they were.
		/// </summary>
		public DataView ClearinghouseConnectionDataSource
		{
			set
			{
				_clearinghouseConnectionDV = value;
				if( _clearinghouseConnectionDV != null )
                {
					_clearinghouseConnectionCM = (CurrencyManager)this.BindingContext[ _clearinghouseConnectionDV ];
					BindData();
				}
			}
        } 
        #endregion

        #region Custom Properties
		public string ErrorMessage 
		{
			get
			{
				return _messagePanel.Message;
			}
			set
			{
				_messagePanel.Message = value;
			}
		}

		/// <summary>
		/// Shows or hides the message panel, which starts hidden. Setting ErrorMessage first means
		/// the panel appears with its text.
		/// </summary>
		public bool DisplayMessage
		{
			get
			{
				return _messagePanel.Visible;
			}
			set
			{
				_messagePanel.Visible = value;
			}
		} 
        #endregion

        #region Constructors / Cleanup
        public ClearinghouseConnectionDetailControl()
        {
			// Message Panel (docked above everything except the work area)
			_messagePanel = new MessagePanel();
			_messagePanel.Visible = false;
			_messagePanel.Dock = DockStyle.Top;
			AddControl( _messagePanel );
			MainDockPadding.Top = 10;
			MainDockPadding.Bottom = 5;
			MainDockPadding.Right = -5;

			InitControls();

			//add the save button
			_saveButton = new SaveButton();
			_saveButton.Text = "Save";
			_saveButton.Click += new EventHandler( Event_Save );
			AddButton( _saveButton );

			//add the cancel button
			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler( Event_Cancel );
			AddButton( _cancelButton );
		}

		private void InitControls()
		{
			//initialize processing controls
			_general = new ClearinghouseConnectionDetailGeneral();
			_general.Dock = DockStyle.Fill;
			AddControl( _general );
		} 
        #endregion

        #region Control methods
        private void BindData()
		{
			if( _clearinghouseConnectionDV == null )
			{
				return;
			}
			
			DataBindClearinghouseConnection( );
		}

		/// <summary>
		/// Reads the id of the row at the CurrencyManager's position, which needs the column to
		/// hold an int. Then it binds each general field to its column: the IsProduction check box
		/// binds Checked to ProductionFlag, and the rest bind Text.
		/// </summary>
		private void DataBindClearinghouseConnection()
		{
			// get id
			_clearinghouseConnectionID = (int)_clearinghouseConnectionDV[ _clearinghouseConnectionCM.Position ]["ClearinghouseConnectionID"];

			// general
			AddBinding( _general.ClearinghouseConnectionName, "Text", _clearinghouseConnectionDV, "ClearinghouseConnectionName" );
			AddBinding( _general.SubmitterName, "Text", _clearinghouseConnectionDV, "SubmitterName" );
			AddBinding( _general.SubmitterEtin, "Text", _clearinghouseConnectionDV, "SubmitterEtin" );
			AddBinding( _general.SubmitterContactPhone, "Text", _clearinghouseConnectionDV, "SubmitterContactPhone" );
			AddBinding( _general.txtSubmitterContactName, "Text", _clearinghouseConnectionDV, "SubmitterContactName" );
			AddBinding( _general.txtSubmitterContactEmail, "Text", _clearinghouseConnectionDV, "SubmitterContactEmail" );
			AddBinding( _general.txtSubmitterContactFax, "Text", _clearinghouseConnectionDV, "SubmitterContactFax" );
			
			AddBinding( _general.txtClaimLogin, "Text", _clearinghouseConnectionDV, "ClaimLogin" );
			AddBinding( _general.txtClaimPassword, "Text", _clearinghouseConnectionDV, "ClaimPassword" );
			
			AddBinding( _general.IsProduction, "Checked", _clearinghouseConnectionDV, "ProductionFlag" );

			AddBinding( _general.ReceiverName, "Text", _clearinghouseConnectionDV, "ReceiverName" );
			AddBinding( _general.ReceiverEtin, "Text", _clearinghouseConnectionDV, "ReceiverEtin" );

            AddBinding( _general.Notes, "Text", _clearinghouseConnectionDV, "Notes" );
        } 

		/// <summary>
		/// EndCurrentEdit pushes pending edits from the bound fields into the current row. The
		/// owner has to call this before it reads the row.
		/// </summary>
		public void SaveClearinghouseConnectionDetail()
		{
			_clearinghouseConnectionCM.EndCurrentEdit();
        } 
        #endregion

        #region Events
		public event EventHandler Save;
		public event EventHandler Cancel;

		/// <summary>
		/// Raises Save with this control as sender. With no subscribers, the click does nothing.
		/// </summary>
		private void Event_Save(object sender, EventArgs args)
		{
			if( Save != null )
				Save( this, EventArgs.Empty );
		}

		private void Event_Cancel(object sender, EventArgs args)
		{
			// CancelCurrentEdit throws away uncommitted edits on the current row before the owner
			// is told to cancel.
			_clearinghouseConnectionCM.CancelCurrentEdit();

			if( Cancel != null )
				Cancel( this, EventArgs.Empty );
        } 
        #endregion
    }
}
