using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Use this object to send event paramaters to controls that are implimenting selector event handlers.
	/// </summary>
	public class SelectorEventArgs : EventArgs
	{
		/// <summary>
		/// The requested item to search on.
		/// </summary>
		public string RequestedItem = string.Empty;

		/// <summary>
		/// The selected item that the object is to be mapped to.
		/// </summary>
		public string SelectedItem = string.Empty;

		/// <summary>
		/// The description of the selected item.
		/// </summary>
		public string SelectedItemDescription = string.Empty;

		/// <summary>
		/// Default constructor for the object.
		/// </summary>
		public SelectorEventArgs()
		{
		}

		/// <summary>
		/// Constructor for the object that takes the requested item string and stores it.
		/// </summary>
		/// <param name="requestedItem">Requested item.</param>
		public SelectorEventArgs(string requestedItem)
		{
			// A null argument replaces the empty-string default, so readers cannot assume
			// RequestedItem is non-null.
			RequestedItem = requestedItem;
		}
	}
}
