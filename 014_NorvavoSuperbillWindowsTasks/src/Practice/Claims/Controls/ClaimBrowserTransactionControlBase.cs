/*
 * Provides the shared base for a claim browser transaction panel: a type label, seven overlapping
 * transaction-type combo boxes and Apply/Cancel buttons. Static mode flags, shared by every
 * instance, decide which combo SetTransactionList selects in, which one ResetForm shows and which
 * one SelectedTransaction reads or writes. Derived classes supply EnableApply, ValidateData and
 * GetTransactionDetails. UpdateUI turns EnableApply into the Apply button state, and Apply is
 * raised only after ValidateData passes. ValidateClaimDates checks a proposed posting date against
 * the closing-the-books date and the dates stored by UpdateCurrentClaim, while
 * RegisterControlsForResizing fills the column lists that RepositionControls lays out.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.Tasks.Domain;

	/// <summary>
	/// This class is for claim browser transaction details
	/// </summary>
	public partial class ClaimBrowserTransactionControlBase : System.Windows.Forms.UserControl
	{
		#region Constants
		/// <summary>
		/// Yes/No prompt that ValidateClaimDates shows to users who may edit closed claims, before
		/// it lets a posting date on or before the closing date through.
		/// </summary>
		protected const string _PromptUpdateClosedTransactions = "Are you sure you want to update the claim that belongs to a closed period?";
		#endregion

		#region Fields

		private int				_practiceId;
		private ClosingTheBooksDate _closingTheBooksDate;
		private DateTime		_claimCreationDate;
		private DateTime		_claimFirstBillDate;
		/// <summary>
		/// Starts at MinValue so the payment-date check in ValidateClaimDates passes until a caller
		/// sets a real payment posting date.
		/// </summary>
		private DateTime		_currentPaymentPostingDate = DateTime.MinValue;
		protected string		_name;
		private int				_currentClaimID;
		/// <summary>
		/// Balance of the current claim, stored by UpdateCurrentClaim; nothing in this class reads
		/// it, and it is left for derived classes.
		/// </summary>
		protected internal decimal _claimBalance;

		public  System.Windows.Forms.Label _lblTransaction;

		protected internal Panel		pnlButtons;
		protected System.Windows.Forms.Button _btnCancel;
		protected System.Windows.Forms.Button _btnApply;
		
		
		#endregion

		#region ctors
		protected internal System.Windows.Forms.Panel panel1;
		/// <summary>
		/// Six of the seven combos are placed at the same point, so only the visible one is seen;
		/// ResetForm decides which is visible and RepositionControls stacks whichever are visible.
		/// </summary>
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combTransaction;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combUnCollectibleTransaction;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combCollectibleTransaction;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combTransactionBulkMode;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combSettledClaimsTransaction;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combSettledClaimsTransactionBulkMode;
		private Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox _combTransactionNoRespPending;
		/// <summary>
		/// These mode flags are static, so setting one on any instance changes how every instance
		/// routes selection, visibility and list binding.
		/// </summary>
		private static bool _bulkMode						= false;
		private static bool _settledClaimMode				= false;
		private static bool _noResponseOrPendingMode		= false;
		private static bool _denialMode						= false;
		private static bool _unCollectibleMode				= false;
		private static bool _collectibleMode				= false;
		/// <summary>
		/// Public constructor for base class
		/// </summary>
		public ClaimBrowserTransactionControlBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Constructor for base class
		/// </summary>
		public ClaimBrowserTransactionControlBase( int practiceId, string name, 
			ClosingTheBooksDate closingTheBooksDate  )
		{
			_practiceId			= practiceId;
			_name				= name;
			_closingTheBooksDate= closingTheBooksDate;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		#endregion

		#region Properties

		internal int practiceId
		{
			get { return _practiceId; }
		}

		internal string controlName
		{
			get { return _name;}
		}

		/// <summary>
		/// Read by ValidateClaimDates; a posting date earlier than this date is rejected.
		/// </summary>
		internal DateTime currentPaymentPostingDate 
		{
			get { return _currentPaymentPostingDate; }
			set { _currentPaymentPostingDate = value; }
		}

		/// <summary>
		/// Passed in by the parameterised constructor; it is null after the designer constructor,
		/// and ValidateClaimDates then fails when it reads isSet.
		/// </summary>
		internal ClosingTheBooksDate closingTheBooksDate
		{
			get {return _closingTheBooksDate;}
		}

		internal DateTime claimCreationDate
		{
			get {return _claimCreationDate;}
			set {_claimCreationDate = value;}
		}

		internal DateTime claimFirstBillDate
		{
			get {return _claimFirstBillDate;}
			set {_claimFirstBillDate = value;}
		}

		/// <summary>
		/// Static switches shared across all instances; set them before calling SetTransactionList
		/// or ResetForm, which branch on them.
		/// </summary>
		public static bool BulkMode
		{
			get {return _bulkMode;}
			set {_bulkMode = value;}
		}

		public static bool SettledClaimMode
		{
			get {return _settledClaimMode;}
			set {_settledClaimMode = value;}
		}

		public static bool NoResponseOrPendingMode
		{
			get {return _noResponseOrPendingMode;}
			set {_noResponseOrPendingMode = value;}
		}

		public static bool DenialMode
		{
			get {return _denialMode;}
			set {_denialMode = value;}
		}

		public static bool UnCollectibleMode
		{
			get {return _unCollectibleMode;}
			set {_unCollectibleMode = value;}
		}

		public static bool CollectibleMode
		{
			get {return _collectibleMode;}
			set {_collectibleMode = value;}
		}

		#endregion

		#region events
		/// <summary>
		/// Occurs when user click apply button.
		/// </summary>
		public event EventHandler Apply;
		/// <summary>
		/// Raised whenever any of the seven combos changes its selected index, with this control as
		/// sender and empty arguments.
		/// </summary>
		public event EventHandler TransactionSelectionChanged;
		/// <summary>
		/// Occurs when user click cancel button.
		/// </summary>
		public event EventHandler Cancel;
		#endregion

	

		#region events

		/// <summary>
		/// Returns the item of the combo the current modes point to, so the answer depends on the
		/// static flags at call time, not on the combo the user last touched.
		/// </summary>
		public object SelectedTransaction
		{
			get
			{
				object selectedTransaction;
				if(BulkMode)
				{
					if(!SettledClaimMode)
					{
						selectedTransaction = _combTransactionBulkMode.SelectedItem;
					}
					else if(UnCollectibleMode && !SettledClaimMode)
					{
						selectedTransaction = _combUnCollectibleTransaction.SelectedItem;
					}
					else if(CollectibleMode && !SettledClaimMode)
					{
						selectedTransaction = _combCollectibleTransaction.SelectedItem;
					}
					else
					{
						selectedTransaction = _combSettledClaimsTransactionBulkMode.SelectedItem;
					}
				}
				else if(!SettledClaimMode)
				{
					// In no-response or denial mode the no-response combo is read first, and its
					// value decides whether the uncollectible or collectible combo supplies the
					// result; a null selection is returned as null.
					if(NoResponseOrPendingMode ||DenialMode)
					{
						selectedTransaction = _combTransactionNoRespPending.SelectedItem;
						if(selectedTransaction != null)
						{
							if(selectedTransaction.Equals("20 - Uncollectible"))
							{
								selectedTransaction = _combUnCollectibleTransaction.SelectedItem;
							}
							else if(selectedTransaction.Equals("21 - Collectible"))
							{
								selectedTransaction = _combCollectibleTransaction.SelectedItem;
							}
							else
							{
								selectedTransaction = _combTransactionNoRespPending.SelectedItem;
							}
						}
					}
					else 
						selectedTransaction = _combTransaction.SelectedItem; 
				}
				else
				{
					selectedTransaction = _combSettledClaimsTransaction.SelectedItem;
				}
				return selectedTransaction;
			}

			// Mirrors the getter's routing, so the value is written into the combo the getter
			// would read under the same flags.
			set
			{

				if(BulkMode)
				{
					if(!SettledClaimMode)
					{
						_combTransactionBulkMode.SelectedItem = value;
					}
					else if(UnCollectibleMode&& !SettledClaimMode)
					{
						_combUnCollectibleTransaction.SelectedItem = value;
					}
						else if(CollectibleMode && !SettledClaimMode)
					{
						_combCollectibleTransaction.SelectedItem = value;
					}
					else
					{
						_combSettledClaimsTransactionBulkMode.SelectedItem = value;
					}
				}
				else if(!SettledClaimMode)
				{
					if(NoResponseOrPendingMode || DenialMode)
					{
						// A null value is ignored in this mode, so no combo is cleared.
						if(value != null)
						{
							if(value.Equals("20 - Uncollectible"))
							{
								_combUnCollectibleTransaction.SelectedItem = value;
							}
							else if(value.Equals("21 - Collectible"))
							{
								_combCollectibleTransaction.SelectedItem = value;
							}
							else
							{
							_combTransactionNoRespPending.SelectedItem = value;
							}
						}
					}
					else 
					{
						_combTransaction.SelectedItem = value;  
					}
				}
				else
				{
					_combSettledClaimsTransaction.SelectedItem = value;
				}

			}
		}

		#endregion

		/// <summary>
		/// Layout lists filled by RegisterControlsForResizing and read by RepositionControls;
		/// column 1 controls are stacked only while visible, while column 2 controls are always
		/// placed.
		/// </summary>
		protected internal List<Control> CaptionsCol1 = new List<Control>();
		protected internal List<Control> CaptionsCol2 = new List<Control>();
		protected internal List<Control> ControlsCol1 = new List<Control>();
		protected internal List<Control> ControlsCol2 = new List<Control>();

		#region Methods

		/// <summary>
		/// Returns the name given to the constructor; combos that hold this control as an item use
		/// this text to display it.
		/// </summary>
		public override string ToString()
		{
			return _name;
		}

		/// <summary>
		/// Binds each list to its combo in the order of the parameters; the fourth list feeds the
		/// settled-claims bulk combo.
		/// </summary>
		public void SetTransactionList( ArrayList newList, ArrayList newListBulkMode, ArrayList newSettledClaimsList,
			ArrayList newRejectedClaimsListBulkMode, ArrayList newNoReposnsePendingList, ArrayList newUncollectibleList, ArrayList newCollectibleList)
		{
			_combTransaction.DataSource				= newList;
			_combTransactionBulkMode.DataSource		= newListBulkMode;
			_combSettledClaimsTransaction.DataSource = newSettledClaimsList;
			_combSettledClaimsTransactionBulkMode.DataSource = newRejectedClaimsListBulkMode;
			_combTransactionNoRespPending.DataSource = newNoReposnsePendingList;
			_combUnCollectibleTransaction.DataSource = newUncollectibleList;
			_combCollectibleTransaction.DataSource = newCollectibleList;

			// After rebinding, this control object is made the selected item of the combo the
			// modes point to, and UpdateUI then refreshes the Apply state for the new lists.
			if(BulkMode)
			{
				if(!SettledClaimMode)
				{
					_combTransactionBulkMode.SelectedItem = this;
				}
				else if(UnCollectibleMode &&!SettledClaimMode)
				{
					_combUnCollectibleTransaction.SelectedItem = this;
				}
				else if(CollectibleMode && !SettledClaimMode)
				{
					_combCollectibleTransaction.SelectedItem = this;
				}
				else
				{
					_combSettledClaimsTransactionBulkMode.SelectedItem = this;
				}
			}
			else if(! SettledClaimMode)
			{
				_combTransaction.SelectedItem = this;
				if(NoResponseOrPendingMode || DenialMode)
				{
					_combTransactionNoRespPending.SelectedItem = true; 
					if(UnCollectibleMode && !SettledClaimMode)
					{
						_combUnCollectibleTransaction.SelectedItem = this;
					}
					else if(CollectibleMode && !SettledClaimMode)
					{
						_combCollectibleTransaction.SelectedItem = this;
					}
				}
			}
			else
			{
				_combSettledClaimsTransaction.SelectedItem = this;
			}

			UpdateUI();
		}

		/// <summary>
		/// Resets and also moves focus to the combo that ends up shown.
		/// </summary>
		public virtual void ResetForm()
		{
            ResetForm( true );
		}

		/// <summary>
		/// Hides the three special combos first, then hides the combos the current mode does not
		/// use, so only one stays visible. In each branch, a controlName of "20 - Uncollectible" or
		/// "21 - Collectible" shows that combo. Any other name shows the mode's general combo and
		/// selects this control in it.
		/// </summary>
		public virtual void ResetForm( bool setFocus )
		{
			_combTransactionNoRespPending.Visible = false;
			_combUnCollectibleTransaction.Visible = false;
			_combCollectibleTransaction.Visible = false;

			if(BulkMode)
			{
				if(!SettledClaimMode)
				{
					_combTransaction.Visible						= false;
					_combSettledClaimsTransaction.Visible			= false;
					_combSettledClaimsTransactionBulkMode.Visible	= false;

					if(controlName == ("20 - Uncollectible"))
					{
						this._combUnCollectibleTransaction.Visible	= true;
						if(setFocus)
            				this._combUnCollectibleTransaction.Focus();
					}
					else if(controlName == "21 - Collectible")
					{
						this._combCollectibleTransaction.Visible	= true;
						if(setFocus)
            				this._combCollectibleTransaction.Focus();
					}
					else
					{	
						this._combTransactionBulkMode.Visible		= true;
						this._combTransactionBulkMode.SelectedItem	= this;
						if( setFocus )
							this._combTransactionBulkMode.Focus();
					}
				}
				else
				{
					_combTransaction.Visible					= false;
					_combTransactionBulkMode.Visible			= false;
					_combSettledClaimsTransaction.Visible		= false;

					if(controlName == ("20 - Uncollectible"))
					{
						this._combUnCollectibleTransaction.Visible	= true;
						if(setFocus)
							this._combUnCollectibleTransaction.Focus();
					}
					else if(controlName == "21 - Collectible")
					{
						this._combCollectibleTransaction.Visible	= true;
						if(setFocus)
            				this._combCollectibleTransaction.Focus();
					}
					else
					{
						this._combSettledClaimsTransactionBulkMode.Visible			= true;
						this._combSettledClaimsTransactionBulkMode.SelectedItem		= this;
						if(setFocus)
							this._combSettledClaimsTransactionBulkMode.Focus();
					}
				}
			}
			else if(SettledClaimMode)
			{
				_combTransaction.Visible						= false;
				this._combTransactionBulkMode.Visible			= false;
				_combSettledClaimsTransactionBulkMode.Visible	= false;
				if(controlName == ("20 - Uncollectible"))
				{
					this._combUnCollectibleTransaction.Visible		= true;
					if(setFocus)
            			this._combUnCollectibleTransaction.Focus();
				}
				else if(controlName == "21 - Collectible")
				{
					this._combCollectibleTransaction.Visible		= true;
					if(setFocus)
            			this._combCollectibleTransaction.Focus();
				}
				else
				{
					this._combSettledClaimsTransaction.Visible			= true;
					this._combSettledClaimsTransaction.SelectedItem		= this;
					if( setFocus )
						this._combSettledClaimsTransaction.Focus();
				}
			}
			else
			{
				// The standard non-bulk combo is hidden here as well; it is shown again only at
				// the end, when no other case applies.
				this._combTransactionBulkMode.Visible			= false;
				this._combSettledClaimsTransaction.Visible		= false;
				_combSettledClaimsTransactionBulkMode.Visible	= false;

				this._combTransaction.Visible					= false;
				if(NoResponseOrPendingMode || DenialMode)
				{
					if(controlName == ("20 - Uncollectible"))
					{
						this._combUnCollectibleTransaction.Visible   = true;
						if(setFocus)
							this._combUnCollectibleTransaction.Focus();
					}
					else if(controlName == "21 - Collectible")
					{
						this._combCollectibleTransaction.Visible     = true;
						if(setFocus)
							this._combCollectibleTransaction.Focus();
					}
					else
					{
						this._combTransactionNoRespPending.Visible		= true;
						this._combTransactionNoRespPending.SelectedItem	= this;
						if( setFocus )
							this._combTransactionNoRespPending.Focus();
					}
				}
				else if(controlName == ("20 - Uncollectible"))
				{
                    this._combUnCollectibleTransaction.Visible = true;
                    if ( setFocus )
						this._combUnCollectibleTransaction.Focus();
				}
				else if(controlName == "21 - Collectible")
				{
                    this._combCollectibleTransaction.Visible = true;
                    if ( setFocus )
						this._combCollectibleTransaction.Focus();
				}
				else
				{
					this._combTransaction.Visible					= true;
					this._combTransaction.SelectedItem				= this;
					if( setFocus )
						this._combTransaction.Focus();
				}
			}

			UpdateUI();
		}

		/// <summary>
		/// ResetForm already calls UpdateUI, so the Apply state is refreshed twice.
		/// </summary>
		public virtual void ClearForm()
		{
			ResetForm();
			UpdateUI();
		}

		/// <summary>
		/// Only fills an empty selection: on an index of -1 it picks the first item, or leaves -1
		/// when the list has no items, and an existing selection is kept.
		/// </summary>
		public virtual void ResetDropDown(Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox comboBox)
		{
			if (comboBox.SelectedIndex < 0)
			{
				comboBox.SelectedIndex = comboBox.Items.Count > 0 ? 0 : -1;
			}
		}

		/// <summary>
		/// Stores the claim's identity, dates and balance used by later validation, then refreshes
		/// the Apply state, since EnableApply overrides may depend on them.
		/// </summary>
		public virtual void UpdateCurrentClaim( int ID, DateTime claimCreationDate, DateTime claimFirstBillDate, decimal claimBalance )
		{
			_currentClaimID		= ID;
			_claimCreationDate	= claimCreationDate;
			_claimFirstBillDate	= claimFirstBillDate;
			_claimBalance		= claimBalance;
			UpdateUI();
		}

		/// <summary>
		/// Disposes the designer component container before handing off to the base UserControl.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Designer layout: all seven combos share one SelectedIndexChanged handler, the settled
		/// and no-response combos start hidden, and the buttons sit in pnlButtons anchored to the
		/// right.
		/// </summary>
		private void InitializeComponent()
		{
            this._lblTransaction = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnApply = new System.Windows.Forms.Button();
            this._combTransaction = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._combUnCollectibleTransaction = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._combCollectibleTransaction = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._combSettledClaimsTransaction = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._combTransactionBulkMode = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._combSettledClaimsTransactionBulkMode = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this._combTransactionNoRespPending = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.pnlButtons.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblTransaction
            // 
            this._lblTransaction.Location = new System.Drawing.Point(8, 8);
            this._lblTransaction.Name = "_lblTransaction";
            this._lblTransaction.Size = new System.Drawing.Size(100, 23);
            this._lblTransaction.TabIndex = 1;
            this._lblTransaction.Text = "Type:";
            this._lblTransaction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlButtons.Controls.Add(this._btnCancel);
            this.pnlButtons.Controls.Add(this._btnApply);
            this.pnlButtons.Location = new System.Drawing.Point(660, 6);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(78, 69);
            this.pnlButtons.TabIndex = 100;
            // 
            // _btnCancel
            // 
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnCancel.Location = new System.Drawing.Point(0, 28);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 7;
            this._btnCancel.Text = "Cancel";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnApply
            // 
            this._btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._btnApply.Location = new System.Drawing.Point(0, 0);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 23);
            this._btnApply.TabIndex = 6;
            this._btnApply.Text = "Apply";
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _combTransaction
            // 
            this._combTransaction.Location = new System.Drawing.Point(116, 8);
            this._combTransaction.Name = "_combTransaction";
            this._combTransaction.Size = new System.Drawing.Size(172, 21);
            this._combTransaction.TabIndex = 1;
            this._combTransaction.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // _combUnCollectibleTransaction
            // 
            this._combUnCollectibleTransaction.Location = new System.Drawing.Point(116, 8);
            this._combUnCollectibleTransaction.Name = "_combUnCollectibleTransaction";
            this._combUnCollectibleTransaction.Size = new System.Drawing.Size(172, 21);
            this._combUnCollectibleTransaction.TabIndex = 1;
            this._combUnCollectibleTransaction.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // _combCollectibleTransaction
            // 
            this._combCollectibleTransaction.Location = new System.Drawing.Point(116, 8);
            this._combCollectibleTransaction.Name = "_combCollectibleTransaction";
            this._combCollectibleTransaction.Size = new System.Drawing.Size(172, 21);
            this._combCollectibleTransaction.TabIndex = 1;
            this._combCollectibleTransaction.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // _combSettledClaimsTransaction
            // 
            this._combSettledClaimsTransaction.Location = new System.Drawing.Point(116, 8);
            this._combSettledClaimsTransaction.Name = "_combSettledClaimsTransaction";
            this._combSettledClaimsTransaction.Size = new System.Drawing.Size(172, 21);
            this._combSettledClaimsTransaction.TabIndex = 1;
            this._combSettledClaimsTransaction.Visible = false;
            this._combSettledClaimsTransaction.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // _combTransactionBulkMode
            // 
            this._combTransactionBulkMode.Location = new System.Drawing.Point(116, 8);
            this._combTransactionBulkMode.Name = "_combTransactionBulkMode";
            this._combTransactionBulkMode.Size = new System.Drawing.Size(172, 21);
            this._combTransactionBulkMode.TabIndex = 1;
            this._combTransactionBulkMode.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // _combSettledClaimsTransactionBulkMode
            // 
            this._combSettledClaimsTransactionBulkMode.Location = new System.Drawing.Point(116, 8);
            this._combSettledClaimsTransactionBulkMode.Name = "_combSettledClaimsTransactionBulkMode";
            this._combSettledClaimsTransactionBulkMode.Size = new System.Drawing.Size(172, 21);
            this._combSettledClaimsTransactionBulkMode.TabIndex = 1;
            this._combSettledClaimsTransactionBulkMode.Visible = false;
            this._combSettledClaimsTransactionBulkMode.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pnlButtons);
            this.panel1.Location = new System.Drawing.Point(5, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(742, 122);
            this.panel1.TabIndex = 101;
            // 
            // _combTransactionNoRespPending
            // 
            this._combTransactionNoRespPending.Location = new System.Drawing.Point(283, 54);
            this._combTransactionNoRespPending.Name = "_combTransactionNoRespPending";
            this._combTransactionNoRespPending.Size = new System.Drawing.Size(172, 21);
            this._combTransactionNoRespPending.TabIndex = 0;
            this._combTransactionNoRespPending.Visible = false;
            this._combTransactionNoRespPending.SelectedIndexChanged += new System.EventHandler(this.combTransactioin_SelectedIndexChanged);
            // 
            // ClaimBrowserTransactionControlBase
            // 
            this.Controls.Add(this._combTransactionNoRespPending);
            this.Controls.Add(this._lblTransaction);
            this.Controls.Add(this._combTransaction);
            this.Controls.Add(this._combSettledClaimsTransaction);
            this.Controls.Add(this._combTransactionBulkMode);
            this.Controls.Add(this._combSettledClaimsTransactionBulkMode);
            this.Controls.Add(this._combUnCollectibleTransaction);
            this.Controls.Add(this._combCollectibleTransaction);
            this.Controls.Add(this.panel1);
            this.Name = "ClaimBrowserTransactionControlBase";
            this.Size = new System.Drawing.Size(752, 128);
            this.Resize += new System.EventHandler(this.ClaimBrowserTransactionControlBase_Resize);
            this.pnlButtons.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// This method should be called when form is in initial state or when
		/// selected claim has changed. Derived classes should implement this method
		/// so this class can maintain the Apply button state.
		/// </summary>
		protected virtual void UpdateUI()
		{
			// With the base EnableApply returning false, Apply stays disabled unless a derived
			// class overrides it.
			_btnApply.Enabled = EnableApply();
		}

		/// <summary>
		/// Whether Apply may be pressed; each transaction kind decides from its own fields.
		/// </summary>
		protected virtual bool EnableApply()
		{
			return false;
		}

		/// <summary>
		/// Checks the entered fields before Apply is raised.
		/// </summary>
		protected virtual bool ValidateData()
		{
			return true;
		}

		/// <summary>
		/// The transactions the entered fields describe, for the pane to post.
		/// </summary>
		public virtual ClaimTransaction[] GetTransactionDetails()
		{
			return new ClaimTransaction[0];
		}

		/// <summary>
		/// Preselects a code in the kind's code list, where it has one.
		/// </summary>
		public virtual void SetDefaultComboboxValue(string code)
		{
		}

		/// <summary>
		/// Validates closing the books.
		/// </summary>
		protected bool ValidateClaimDates( DateTime proposedPostingDate )
		{

			// Prefix of the message shown when a permitted user answers No to the closed-period
			// prompt; the closing date and a closing parenthesis are appended.
			const string message		= "You have chosen not to override, you must select a posting date after the date the books were last closed (";

			// A posting date on or before the closing date counts as closed. A user with
			// CanEditClosedClaims is asked to confirm, and answering Yes lets the checks continue,
			// while a user without that permission is rejected outright.
			if( closingTheBooksDate.isSet && 
				(closingTheBooksDate.Date.Date >= proposedPostingDate.Date) )
			{
				if( SystemSettingsController.HasPermission( SecurityPermission.CanEditClosedClaims ) )
				{
					if( MessageBoxHelper.ShowInformation( _PromptUpdateClosedTransactions, MessageBoxButtons.YesNo )
						== DialogResult.No )
					{
						return ReturnValidationError( message +
							closingTheBooksDate.Date.ToShortDateString() + ")."  );
					}
				}
				else
				{
					return ReturnValidationError( "You must select a posting date after the date the books were last closed (" +
						closingTheBooksDate.Date.ToShortDateString() + ")."  );
				}
			}
			// The remaining checks use a strict comparison on the date part only, so a posting
			// date equal to the payment, creation or first bill date passes. An unset date field
			// stays at MinValue and therefore never blocks.
			if( currentPaymentPostingDate.Date >  proposedPostingDate.Date)
			{
				return ReturnValidationError( "You must select a posting date after the payment posting date (" +
					currentPaymentPostingDate.ToShortDateString()  + ")."  );
			}

			if( claimCreationDate.Date > proposedPostingDate.Date)
			{
				return ReturnValidationError( "You must select a posting date after the claim creation date (" +
					claimCreationDate.ToShortDateString() + ")."  );
			}

			if( claimFirstBillDate.Date > proposedPostingDate.Date)
			{
				return ReturnValidationError( "You must select a posting date after the claim first bill date (" +
					claimFirstBillDate.ToShortDateString() + ")."  );
			}
			
			return true;
		}

		/// <summary>
		/// Shared section for claim validation errors to standardize prompting for user confirmation.
		/// </summary>
		protected bool ReturnValidationError( string message )
		{
			// Reports the message through the shared validation handler and returns false, so
			// callers can write return ReturnValidationError(...) in one step.
			ExceptionHandler.HandleValidationError( message );
			return false;
		}

		private void combTransactioin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Forwards a change in any combo as one event, with this control as sender.
			if(this.TransactionSelectionChanged != null)
				TransactionSelectionChanged(this, System.EventArgs.Empty);
		}

		private void _btnApply_Click(object sender, System.EventArgs e)
		{
			// ValidateData runs first, so a derived class that fails validation stops Apply from
			// being raised at all.
			if(ValidateData() && Apply != null)
				Apply(this, e);
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// The form is cleared before Cancel is raised, so handlers see the control already
			// reset.
			ClearForm();
			if(Cancel != null)
			{
				Cancel(this, e);
			}
		}

		protected internal virtual void ClaimBrowserTransactionControlBase_Resize( object sender, EventArgs e )
		{
			// Skips layout until the window handle exists, since Resize can fire during
			// construction.
			if( this.IsHandleCreated )
				RepositionControls( );
		}

		protected override void  OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Layout is redone on each entry while the control is visible, which picks up combos
			// whose visibility changed after the last resize.
			if( this.Visible ) 
				RepositionControls( );
		}

		protected internal virtual void RegisterControlsForResizing( )
		{
			// The lists are cleared before refilling, so repeated calls do not add duplicates.
			CaptionsCol1.Clear();
			CaptionsCol2.Clear();
			ControlsCol1.Clear();
			ControlsCol2.Clear();

			CaptionsCol1.Add( _lblTransaction );
			// Column 1 gets the single caption and all seven combos; RepositionControls reads
			// CaptionsCol1[0] and ControlsCol1[0] to [4] directly, so this must run before any
			// layout pass.
			ControlsCol1.Add( _combTransactionBulkMode );
			ControlsCol1.Add( _combTransaction );
			ControlsCol1.Add( _combSettledClaimsTransactionBulkMode );
			ControlsCol1.Add( _combSettledClaimsTransaction );
			ControlsCol1.Add( _combTransactionNoRespPending );
			ControlsCol1.Add( _combCollectibleTransaction );
			ControlsCol1.Add( _combUnCollectibleTransaction );
		}

		protected internal virtual void RepositionControls( )
		{
			this.SuspendLayout( );
			const int TOP_OFFSET = 7;
			// Splits the width left of the buttons into two columns, with 125 px taken for
			// captions. With the designer size, (752 - 78 - 20) / 2 gives 327, and the controls
			// are 327 - 125 = 202 px wide.
			int columnWidth = ( this.Width - pnlButtons.Width - 20 ) / 2;
			int controlsWidth = columnWidth - 120 - 5;
			int top = 8;

			CaptionsCol1.ForEach( delegate( Control lbl )
			{
				lbl.Height = 21;
				if( lbl.Left != 10 )
					lbl.Left = 10;
				if( lbl.Top != top )
					lbl.Top = top;
				top += lbl.Height + 5;
			} );
			top = TOP_OFFSET;
			// Only visible controls take a row, in 26 px steps from top 7, so the one combo
			// ResetForm shows moves up to the first row.
			ControlsCol1.ForEach( delegate( Control cntrl )
			{
				if( cntrl.Visible )
				{
					if( cntrl.Top != top )
						cntrl.Top = top;
					cntrl.Height = 21;
					cntrl.Left = 125;
					cntrl.Width = controlsWidth;
					top += 26;
				}
			} );

			top = TOP_OFFSET + 1;
			CaptionsCol2.ForEach( delegate( Control lbl )
			{
				lbl.Height = 21;
				if( lbl.Left != columnWidth + 10 )
					lbl.Left = columnWidth + 10;
				if( lbl.Top != top )
					lbl.Top = top;
				top += lbl.Height + 5;
			}
			);

			top = TOP_OFFSET ;
			ControlsCol2.ForEach( delegate( Control cntrl )
			{
				if( cntrl.Top != top )
					cntrl.Top = top;

				// Multiline text boxes keep their own height; every other column 2 control is
				// forced to 21 px.
				if( !( cntrl is TextBox ) || ( ( TextBox ) cntrl ).Multiline == false )
					cntrl.Height = 21;

				cntrl.Left = columnWidth + 125;
				cntrl.Width = controlsWidth;
				top += 26;
			}
			);

			CaptionsCol1[0].TabIndex = 0;

			ControlsCol1[0].TabIndex = 1;
			ControlsCol1[1].TabIndex = 1;
			ControlsCol1[2].TabIndex = 1;
			ControlsCol1[3].TabIndex = 1;
			ControlsCol1[4].TabIndex = 1;

			// Tab order runs through the column 1 captions from 2, then the column 1 controls,
			// then the column 2 caption and control pairs, then Apply and Cancel. Each
			// CaptionsCol2 entry needs a ControlsCol2 entry at the same position.
			int index = 2;
			for(int i=0; i<CaptionsCol1.Count; i++ )
			{
				CaptionsCol1[i].TabIndex = index++;
			}
			for(int k=0; k<ControlsCol1.Count; k++ )
			{
				ControlsCol1[k].TabIndex = index++;
			}
			for(int j=0; j<CaptionsCol2.Count; j++ )
			{
				CaptionsCol2[j].TabIndex = index++;
				ControlsCol2[j].TabIndex = index++;
			}

			_btnApply.TabIndex = index++;
			_btnCancel.TabIndex = index++;

			this.ResumeLayout( );
		}
	}
}
