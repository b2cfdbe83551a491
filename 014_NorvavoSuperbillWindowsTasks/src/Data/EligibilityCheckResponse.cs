using System;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Result of one eligibility check. The 270/271 result is held both as XML and as text, along
	/// with the time of the request.
	/// </summary>
	public class EligibilityCheckResponse
	{
		/// <summary>
		/// Gets or sets the eligibility status.
		/// </summary>
		public EligibilityStatus EligibilityStatus { get; set; }

		/// <summary>
		/// Gets or sets the xml result from the 270/271 transactions.
		/// </summary>
		public string XMLData { get; set; }

		/// <summary>
		/// Gets or sets the text data result form the 270/271 transactions.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the request date and time.
		/// </summary>
		public DateTime RequestDate { get; set; }
	}
}
