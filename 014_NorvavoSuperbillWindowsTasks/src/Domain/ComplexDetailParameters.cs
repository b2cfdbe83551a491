using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object to specify a specific target.</summary>
	/// <remarks>
	/// This object is used as a paramter for tasks that need to select a specific target via the Id.
	/// The idea behind this object is that the target may need more than just an id, and that you may
	/// want to provide some extra information.
	/// </remarks>
	/// <seealso cref="SimpleDetailParameters"/>
	public class ComplexDetailParameters : SimpleDetailParameters
	{
		/// <summary>Holds the parameters for the parameters object.</summary>
			private Hashtable _parameters;

			/// <summary>Parameters that are to be passed in the controller.</summary>
			/// <value>This is a hashtable, so you may pass any element you wish.</value>
			public Hashtable Parameters 
			{
				// The table passed in is kept, not copied, and is not part of the hash from the
				// base class.
				get	{ return _parameters; }
			}

			/// <summary>Constructor taking the id, edit flag and parameteres.</summary>
			/// <param name="id">The Id of the target object.</param>
			/// <param name="edit">True to flag edit mode, false for view.</param>
			/// <param name="parameters">This is a hashtable, so you may pass any element you wish.</param>
			public ComplexDetailParameters(int id, bool edit, Hashtable parameters) : base(id, edit)
			{ _parameters = parameters; }
	}
}
