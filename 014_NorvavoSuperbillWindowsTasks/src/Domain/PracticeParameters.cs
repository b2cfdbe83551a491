namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object passed to controller to select a specific practice.</summary>
	/// <remarks>
	/// This object is used as a paramter for tasks that need to select a specific practice.  
	/// The object is instantiated with the practice id that is the target of the selection.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class PracticeParameters : Norvavo.Windows.Tasks.ParametersObject
	{
		private int _id;

		/// <summary>The practice ID of the target.</summary>
		/// <value>This is the ID of the practice target assigned at construction.</value>
		public int Id
		{
			get	{ return _id; }
		}

		/// <summary>Constructor that creates a object that targets a specific practice.</summary>
		/// <param name="id">The practice ID that will be the target of the event.</param>
		public PracticeParameters(int id) 
		{ 
			_id = id;
			// The id alone is the hash, so two objects for the same practice compare as the same
			// target.
			this.__Data = _id.ToString();
		}
	}
}
