using System;
using System.Windows.Forms;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// This object is used to open a bound detail window.  This form has an output view which is used to store 
	/// the data that is output to the database and the input view which is used to display the information
	/// in a read only state when the form is not in edit mode.
	/// </summary>
	public class DataBoundDetailParameters : Norvavo.Windows.Tasks.ParametersObject
    {
    	/// <summary>
	    /// Represents the output view that bounds the output controls on the screen.  This view is used for any controls that will send data into the
	    /// system including controls that are manually bound or find the binding context and look up the binding manager for that control.
	    /// </summary>
    	public DataView OutputView {get { return _outputView; }	}

    	/// <summary>
	    /// Inpute view that holds the original data from the service api.
	    /// </summary>
    	public DataView InputView {	get { return _inputView; } }

		/// <summary>
		/// Data used for Eligibility
		/// </summary>
    	public DataView EligibilityCheckHistoryData { get { return _eligibilityCheckHistoryData; } }

    	/// <summary>
	    /// Represents the binding context from the winform.  This can be assigned to any control that uses databindings and localization.
	    /// </summary>
    	public BindingContext Context {	get { return _context; }	}

    	/// <summary>
	    /// Flag indicating that we are in Edit mode.
	    /// </summary>
    	public bool Edit { get { return _edit; }	}

        /// <summary>
        /// Flag indicating that you can't edit any of the controls on the form.
        /// </summary>
        public bool ReadOnly { get; set; }

		/// <summary>
		/// Single constructor for this object that takes an output view which is used to hold the output from the screen, an input view that holds the original data from the service api,
		/// a binding context which is used by controls for databinding and localization a flag which indicates if the form is in edit mode.
		/// </summary>
		/// <param name="outputView">Represents the output view that bounds the output controls on the screen.  This view is used for any controls that will send data into the
		///	system including controls that are manually bound or find the binding context and look up the binding manager for that control.</param>
		/// <param name="inputView">Inpute view that holds the original data from the service api.</param>
		/// <param name="context">The binding context of the form which can be assigned to any control that uses databindings and localization.</param>
		/// <param name="edit">Flag indicating that we are in edit mode.</param>
		public DataBoundDetailParameters(DataView outputView, DataView inputView, DataView eligibilityCheckHistoryView, BindingContext context, bool edit)
		{
			// The views and context are kept by reference; the screen edits the caller's own
			// views.
			_outputView = outputView;
			_inputView = inputView;
			_context = context;
			_edit = edit;
			_eligibilityCheckHistoryData = eligibilityCheckHistoryView;
            // Hash uses object hash codes, not data, so only these exact instances match; a null
            // part counts as 0, and the eligibility view and ReadOnly are left out.
            __Data = edit.ToString() + "|" + (_context == null ? 0 : _context.GetHashCode()) + "|" + (_outputView == null ? 0 : _outputView.GetHashCode()) + "|" + (_inputView == null ? 0 : _inputView.GetHashCode());
		}

		private DataView _outputView;
		private DataView _inputView;
		private DataView _eligibilityCheckHistoryData;
		private bool _edit;
		private BindingContext _context;
	}
}
