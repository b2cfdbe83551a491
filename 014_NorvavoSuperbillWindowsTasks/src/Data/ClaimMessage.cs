using System;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// One message the clearinghouse reported for a claim, with the date it was received.
	/// </summary>
	public class ClaimMessage
	{
		/// <summary>
		/// Gets or sets the message type.
		/// </summary>
		public string MessageType { get; set; }

		/// <summary>
		/// Gets or sets the date the message was received.
		/// </summary>
		public DateTime DateReceived { get; set; }

		/// <summary>
		/// Gets or sets the message short description.
		/// </summary>
		public string ShortDescription { get; set; }

		/// <summary>
		/// Gets or sets the message notes.
		/// </summary>
		public string Notes { get; set; }
	}
}
