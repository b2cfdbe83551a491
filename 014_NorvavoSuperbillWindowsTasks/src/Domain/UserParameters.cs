namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Controller parameter object to select a specied user.</summary>
	/// <remarks>
	/// This object is used as a paramter for tasks that need to select the current logged in user.  
	/// The object is instantiated with the username that is the target of the selection.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class UserParameters : Norvavo.Windows.Tasks.ParametersObject
	{
		private string _username;

		/// <summary>Username assigned to object instance.</summary>
		/// <value>This is the username the object will target on task com</value>
		public string Username 
		{
			get { return _username; }
		}

		/// <summary>Constructor that sets the username assginced to the object at construction time.</summary>
		/// <param name="username">The username to set as target.</param>
		public UserParameters(string username) 
		{ 
			_username = username;
			// The username is the hash as is; a null username leaves the hash null.
			this.__Data = _username;
		}
	}
}
