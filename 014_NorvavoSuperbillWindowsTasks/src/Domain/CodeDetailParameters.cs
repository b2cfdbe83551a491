namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object to specify a specific target.</summary>
	/// <remarks>
	/// This object is used as a paramter for tasks that need to select a specific target via the Id.
	/// The idea behind this object is that the target only requires a Code element, and that you don't need to provide
	/// any additional data.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class CodeDetailParameters : Norvavo.Windows.Tasks.ParametersObject
	{
		private string _code;
		private bool _edit;

		/// <summary>The target code.</summary>
		/// <value>The value returned is a readonly value.</value>
		public string Code 
		{
			get	{ return _code; }
		}

		/// <summary>Status indicator for control.</summary>
		/// <value>true=Edit mode, false=view.  Value returned is readonly.</value>
		public bool Edit 
		{
			get	{ return _edit; }
		}

		/// <summary>Constructor that takes the for the selected code object.</summary>
		/// <param name="code">The Code of the target object.</param>
		/// <param name="edit">True to flag edit mode, false for view.</param>
		public CodeDetailParameters(string code, bool edit) 
		{ 
			_code = code;
			_edit = edit;
			// Formed like the id version, e.g. "A1" and false give "A1|False"; a null code gives
			// "|False".
			this.__Data = _code + "|" + _edit.ToString();
		}
	}
}
