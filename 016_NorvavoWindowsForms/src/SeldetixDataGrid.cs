using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	/// <summary>
	/// Summary description for SeldetixDataGrid.
	/// </summary>
	public class SeldetixDataGrid : System.Windows.Forms.DataGrid
	{
		//Required designer variable
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Selection starts with no row recorded.
		/// </summary>
		public SeldetixDataGrid() 
		{           
			InitializeComponent();
			FullRowHighlight = false;
			_lastRow = -1;            
		}

		//member var to track the last line highlighted (prevent unnecessary screen refreshes)
		private int _lastRow;

		/// <summary>
		/// user can choose to write full line or first cell and column needed
		/// if selection in datagrid is random
		/// </summary>
		private bool _fulRowHighlight;
		public bool FullRowHighlight
		{
			get {return _fulRowHighlight;}
			set {_fulRowHighlight = value;}
		}


		// Clean up resources
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private Point _lastMouseDownPoint;
		/// <summary>
		/// The base handler runs first so the grid has already acted on the click before the row is
		/// highlighted.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) 
		{  
			base.OnMouseDown(e);   
			HighlightLine(e); 
			_lastMouseDownPoint = new Point(e.X, e.Y);
		}      
		/// <summary>
		/// The press point is used instead of the release point, so dragging before release still
		/// highlights the row that was pressed.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e) 
		{  
			base.OnMouseUp(e);       
			HighlightLine(_lastMouseDownPoint);
		}      
  
        
		protected override void OnCurrentCellChanged(EventArgs e) 
		{
			//call the base
			base.OnCurrentCellChanged(e);
   
			// Any exception from clearing the old selection is ignored so that highlighting the
			// new row still happens.
			try
			{
				this.ResetSelection();
			}
			catch(System.Exception)
			{
			} 

			//highlight the line                  
			int rn, cn;
			rn = CurrentCell.RowNumber;
			cn = CurrentCell.ColumnNumber;
			// Setting the current cell again and then selecting its row keeps the highlight on the
			// row that keyboard navigation moved to.
			CurrentCell = new DataGridCell(rn, cn); 

			//added this so the highlight would match the current position we just made it visible
			this.Select(rn);
  
			//track this so we reduce unnecessary redraws of the current row
			_lastRow = rn;
		} 
  
		//for mouse down
		private void HighlightLine(Point pt) 
		{           
			// Clicks on headers or expand and collapse arrows leave the current cell and selection
			// unchanged.
			HitTestInfo hi = this.HitTest(pt); 
			//make sure we're on a cell not a header or arrows widget (expand/collapse)
			if (hi.Type == DataGrid.HitTestType.Cell) 
			{     
				CurrentCell = new DataGridCell(hi.Row, hi.Column); 
        
				//make sure the colunn we were on stays active                    
				this.Select(hi.Row);

				//ok
				_lastRow = hi.Row;
			} 
		} 
        
		//send event on that pt
		private void HighlightLine(MouseEventArgs e) 
        { 
            Point pt = new Point(e.X, e.Y);
            HighlightLine(pt);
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
	}
}
