/*
 * A TextBox styled as a hyperlink that reports clicks and delete keys as events of its own.
 * Clicked fires together with SingleClicked on a mouse press when single-click response is on, and
 * together with DoubleClicked on a double-click when double-click response is on, which is the
 * default. Delete and Backspace raise their own events with null arguments. Link colour and
 * underline are applied only when HighlightText or UnderlineText is assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	public class LinkEdit : TextBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		public event EventHandler Clicked;
		public event EventHandler SingleClicked;
		public event EventHandler DoubleClicked;
		public event EventHandler	DeleteKeyPressed;
		public event EventHandler   BackSpaceKeyPressed;


		private bool _highlightText = true;
		private bool _underlineText = true;
		private bool _singleClick = false;
		private bool _doubleClick = true;
		
		public LinkEdit()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		public bool HighlightText
		{
			get { return _highlightText; }
			set
			{
				_highlightText = value;
				UpdateUI();
			}
		}

		public bool UnderlineText
		{
			get { return _underlineText; }
			set
			{
				_underlineText = value;
				UpdateUI();
			}
		}

		public bool RespondToSingleClick
		{
			get { return _singleClick; }
			set { _singleClick = value; }
		}

		public bool RespondToDoubleClick
		{
			get { return _doubleClick; }
			set { _doubleClick = value; }
		}
		
		/// <summary>
		/// Chooses hot-track versus normal text colour and an underlined versus regular 8.25 pt
		/// font; the constructor does not call this, so the plain TextBox look stays until one of
		/// the two properties is set.
		/// </summary>
		private void UpdateUI()
		{
			if(_highlightText)
				this.ForeColor = SystemColors.HotTrack;
			else
				this.ForeColor = SystemColors.ControlText;

			if (_underlineText)
				this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((Byte)(0)));
			else
				this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			// Non-empty values are stored trimmed, so '  abc ' becomes 'abc'; null and empty pass
			// through unchanged.
			set
			{
				string trimmedValue = value;
				if (!String.IsNullOrEmpty(value))
					trimmedValue = value.Trim();
				base.Text = trimmedValue;
			}
		}
		
		
		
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (_doubleClick)
			{
				if (Clicked != null)
					Clicked(this, e);
				if (DoubleClicked != null)
					DoubleClicked(this, e);
			}
		}

		/// <summary>
		/// Fires on a press of any mouse button, before it is released.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			if (_singleClick)
			{
				if (Clicked != null)
					Clicked(this, e);
				if (SingleClicked != null)
					SingleClicked(this, e);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// KeyData includes modifier keys, so only the bare keys match; Shift+Delete raises
			// nothing.
			switch(e.KeyData)
			{
				case Keys.Delete:
					if (DeleteKeyPressed != null)
						DeleteKeyPressed(this, null);
                    break;
				case Keys.Back:
					if (BackSpaceKeyPressed != null)
						BackSpaceKeyPressed(this, null);
					break;
			}
		}
	
	}

}
