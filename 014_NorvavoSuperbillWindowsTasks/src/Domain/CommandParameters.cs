using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>Parameter object to specifiy generic command.</summary>
	/// <remarks>
	/// This object is used as a paramter for a generic task that need to encapsulate a command.
	/// When using this object, the ControllerFactory can not validate the arguments so it is the
	/// responsibility of the controller to impliment the cast checking.
	/// </remarks>
	/// <seealso cref="ParametersObject"/>
	public class CommandParameters : Norvavo.Windows.Tasks.ParametersObject
	{
		private string _command;
		private object _argument;

		/// <summary>The string command.</summary>
		/// <value>An string command.</value>
		public string CommandName 
		{
			get { return _command; }
		}

		/// <summary>The argument assigned to the obejct.</summary>
		/// <value>Typically a string value is used, but it can be any object.</value>
		public object CommandArgument
		{
			get { return _argument; }
		}

		/// <summary>Construcotr for CommandParameters object.</summary>
		/// <param name="command">The command to send.</param>
		/// <param name="argument">Optional argument that is a descendent of System.Object.</param>
		public CommandParameters(string command, object argument) 
		{ 
			_command = command;
			_argument = argument;
			// A null argument is written as the text "null", so it hashes the same as the string
			// "null".
			if (argument != null)
				this.__Data = command + "|" + argument.ToString();
			else
				this.__Data = command + "|null";
		}
	}
}
