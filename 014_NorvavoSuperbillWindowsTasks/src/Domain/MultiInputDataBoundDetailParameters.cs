using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// This object is used to open a bound detail window.  This form has an output view which is used to store 
	/// the data that is output to the database and multiple input views which are used to display the information
	/// in a read only state when the form is not in edit mode.  The primary difference between this object and 
	/// the DataBoundDetailParameters object is that this object had multiple input views allow different data
	/// from different tables to be displayed on the same form.
	/// </summary>
	public class MultiInputDataBoundDetailParameters : Norvavo.Windows.Tasks.ParametersObject
    {
    	/// <summary>
	    /// Represents the output view that bounds the output controls on the screen.  This view is used for any controls that will send data into the
	    /// system including controls that are manually bound or find the binding context and look up the binding manager for that control.
	    /// </summary>
    	public DataView OutputView {get { return _outputView; }	}

    	/// <summary>
	    /// Inpute view that holds the original data from the service api.
	    /// </summary>
    	public DataView[] InputView
    	{
    		get
    		{
    			// Each read builds a new array, so changing it does not alter the stored list.
    			return (DataView[])_inputViews.ToArray(typeof(DataView));
    		}
    	}

    	/// <summary>
	    /// Represents the binding context from the winform.  This can be assigned to any control that uses databindings and localization.
	    /// </summary>
    	public BindingContext Context {	get { return _context; }	}

    	/// <summary>
	    /// Flag indicating that we are in Edit mode.
	    /// </summary>
    	public bool Edit { get { return _edit; }	}

    	/// <summary>
		/// Single constructor for this object that takes an output view which is used to hold the output from the screen, an array of input views that holds the original data from the service api,
		/// a binding context which is used by controls for databinding and localization a flag which indicates if the form is in edit mode.
		/// </summary>
		/// <param name="outputView">Represents the output view that bounds the output controls on the screen.  This view is used for any controls that will send data into the
		///	system including controls that are manually bound or find the binding context and look up the binding manager for that control.</param>
		/// <param name="inputViews">Inpute views that hold the original data from the service api.</param>
		/// <param name="context">The binding context of the form which can be assigned to any control that uses databindings and localization.</param>
		/// <param name="edit">Flag indicating that we are in edit mode.</param>
		public MultiInputDataBoundDetailParameters(DataView outputView, DataView[] inputViews, BindingContext context, bool edit)
		{
			// Copied into a new list, so later changes to the caller's array are not seen; a null
			// array throws here.
			_inputViews = new ArrayList(inputViews);
			_outputView = outputView;
			_context = context;
			_edit = edit;
            // The list is always new here and never null, so its hash code differs for every
            // instance and no two of these objects hash alike.
            __Data = edit.ToString() + "|" + (_context == null ? 0 : _context.GetHashCode()) + "|" + (_outputView == null ? 0 : _outputView.GetHashCode()) + "|" + (_inputViews == null ? 0 : _inputViews.GetHashCode());
		}

		private DataView _outputView;
		private ArrayList _inputViews;
		private bool _edit;
		private BindingContext _context;
    }
}
