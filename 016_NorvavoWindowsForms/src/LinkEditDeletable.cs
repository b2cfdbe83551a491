/*
 * Pairs a LinkEdit with a small flat delete button at its right edge and re-raises the inner box's
 * events with this control as sender. Delete, Backspace and a click on the button all raise
 * DeleteEvent. The click-response properties also set the look: the text is underlined and the
 * cursor is a hand while either single- or double-click response is on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Norvavo.Windows.Forms
{
	public class LinkEditDeletable : System.Windows.Forms.UserControl
	{
		private Boolean showDeleteButton = true;
		private LinkEdit linkEdit;
		private System.Windows.Forms.Button deleteButton;
		private System.ComponentModel.Container components;

		
		public LinkEditDeletable()
		{
			// The inner box is built before InitializeComponent, which creates deleteButton, so
			// the button's image can only be set after that call. At the default 200 px width, the
			// 182 px box and the 19 px button at x = 180 overlap by 2 px.
			linkEdit = new LinkEdit();
			linkEdit.Location = new System.Drawing.Point(0, 0);
			linkEdit.Size = new System.Drawing.Size(182, 20);
			linkEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			linkEdit.Cursor = System.Windows.Forms.Cursors.Hand;
			linkEdit.ForeColor = System.Drawing.SystemColors.HotTrack;

			InitializeComponent();

			// Loaded from a resource named CloseControl.bmp, scoped to this type's namespace in
			// its assembly.
			deleteButton.BackgroundImage = new Bitmap(this.GetType(), "CloseControl.bmp");

			linkEdit.DeleteKeyPressed += new EventHandler(linkEdit_DeleteAction);
			linkEdit.BackSpaceKeyPressed +=new EventHandler(linkEdit_DeleteAction);
			
			linkEdit.Clicked +=new EventHandler(linkEdit_Clicked);
			linkEdit.SingleClicked +=new EventHandler(linkEdit_SingleClicked);
			linkEdit.DoubleClicked +=new EventHandler(linkEdit_DoubleClicked);
			linkEdit.TextChanged +=new EventHandler(linkEdit_TextChanged);

			this.Controls.Add(linkEdit);
			
			deleteButton.Click +=new EventHandler(linkEdit_DeleteAction);
		}
		
		private void LinkEditDeletable_Load(object sender, System.EventArgs e)
		{
		}

		public event EventHandler DeleteEvent;

		private void linkEdit_DeleteAction(object sender, EventArgs e)
		{
			if (DeleteEvent != null)
				DeleteEvent(this, EventArgs.Empty);
		}

		[DefaultValue(true)]
		[Category("Appearance")]
		public bool ShowDelete
		{
			get
			{
				return showDeleteButton;
			}
			set
			{
				deleteButton.Visible = value;
				// The 18 px moves between box and button only on an actual change, so assigning
				// the same value again leaves the width alone.
				if (!value && showDeleteButton) //ignore if already off
				{
					linkEdit.Width += 18;
					showDeleteButton = false;
				}
				else if (value && !showDeleteButton) //ignore if already on
				{
					linkEdit.Width -= 18;
					showDeleteButton = true;
				}
			}
		}

		[Category("Appearance")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return linkEdit.ReadOnly;
			}
			set
			{
				linkEdit.ReadOnly = value;
			}
		}

		[DefaultValue(false)]
		[Category("Behavior")]
		public bool RespondToSingleClick
		{
			get
			{
				return linkEdit.RespondToSingleClick;
			}
			set
			{
				linkEdit.RespondToSingleClick = value;
				// Underline and hand cursor stay on while either click mode is enabled.
				UnderlineText = value || RespondToDoubleClick;
				linkEdit.Cursor = (UnderlineText) ? Cursors.Hand : Cursors.Default;
			}
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		public bool RespondToDoubleClick
		{
			get
			{
				return linkEdit.RespondToDoubleClick;
			}
			set
			{
				linkEdit.RespondToDoubleClick = value;
				UnderlineText = value || RespondToSingleClick;
				linkEdit.Cursor = (UnderlineText) ? Cursors.Hand : Cursors.Default;
			}
		}

		[Category("Appearance")]
		[DefaultValue(true)]
		public bool HighlightText
		{
			get
			{
				return linkEdit.HighlightText;
			}
			set
			{
				linkEdit.HighlightText = value;
			}
		}

		bool UnderlineText
		{
			get
			{
				return linkEdit.UnderlineText;
			}
			set
			{
				linkEdit.UnderlineText = value;
			}
		}

		[DefaultValue("text")]
		[Category("Appearance")]
		public string LinkText
		{
			get
			{
				return linkEdit.Text;
			}
			set
			{
				linkEdit.Text = value;
			}
		}

		public override string Text
		{
			get
			{
				return linkEdit.Text;
			}
			set
			{
				linkEdit.Text = value;
			}
		}

		public event EventHandler Clicked;
		public event EventHandler SingleClicked;
		public event EventHandler DoubleClicked;
		/// <summary>
		/// Declared anew, this hides the inherited TextChanged; it is raised from the inner box's
		/// TextChanged with the original arguments.
		/// </summary>
		public event EventHandler TextChanged;

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.deleteButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
			this.deleteButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.deleteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.deleteButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.deleteButton.ForeColor = System.Drawing.SystemColors.ControlDark;
			this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.deleteButton.Location = new System.Drawing.Point(180, 0);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(19, 20);
			this.deleteButton.TabIndex = 0;
			this.deleteButton.TabStop = false;
			this.deleteButton.Enter += new EventHandler(deleteButton_Enter);
			// 
			// LinkEditDeletable
			// 
			this.Controls.Add(this.deleteButton);
			this.Name = "LinkEditDeletable";
			this.Size = new System.Drawing.Size(200, 20);
			this.Load += new System.EventHandler(this.LinkEditDeletable_Load);
			this.ResumeLayout(false);

		}
		#endregion


		private void linkEdit_Clicked(object sender, EventArgs e)
		{
			// Clicked is passed on only when single-click response is on, so with default settings
			// a double-click raises DoubleClicked here but not Clicked.
			if ((Clicked != null) && linkEdit.RespondToSingleClick)
			{
				Clicked(this, EventArgs.Empty);
			}
		}


		private void linkEdit_SingleClicked(object sender, EventArgs e)
		{
			if ((SingleClicked != null) && linkEdit.RespondToSingleClick)
			{
				SingleClicked(this, EventArgs.Empty);
			}
		}

		private void linkEdit_DoubleClicked(object sender, EventArgs e)
		{
			if ((DoubleClicked != null) && linkEdit.RespondToDoubleClick)
			{
				DoubleClicked(this, EventArgs.Empty);
			}
		}

		private void linkEdit_TextChanged(object sender, EventArgs e)
		{
			if (TextChanged != null)
			{
				TextChanged(this, e);
			}
		}

		/// <summary>
		/// Entering the button hands focus to the text box, so keyboard input keeps going there.
		/// </summary>
		private void deleteButton_Enter(object sender, EventArgs e)
		{
			linkEdit.Focus();
		}
		
		
		
	}
}
