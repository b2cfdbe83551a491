namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Paramter object to specify a  detail select target.</summary>
	/// <remarks>
	/// This object is used as a paramter for tasks that need to select a specific target via the Id.
	/// The idea behind this object is that the target only requires a Id and that you don't need to provide
	/// any additional data.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class SimpleDetailParameters : Norvavo.Windows.Tasks.ParametersObject
	{
		private int _id;
		private bool _edit;

		/// <summary>The Id of the target object.</summary>
		/// <value>This is a readonly value.</value>
		public int Id
		{
			get	{ return _id; }
		}

		/// <summary>The edit status of the control.</summary>
		/// <value>This is a readonly value.</value>
		public bool Edit
		{
			get	{ return _edit; }
		}

		/// <summary>Constructor that takes the for the target.</summary>
		/// <param name="id">The Id of the target object.</param>
		/// <param name="edit">True to flag edit mode, false for view.</param>
		public SimpleDetailParameters(int id, bool edit) 
		{ 
			_id = id;
			_edit = edit;
			// Hash joins id and edit flag, e.g. 5 and true give "5|True", so view and edit of one
			// target stay apart.
			this.__Data = _id.ToString() + "|" + _edit.ToString();
		}
	}
}
