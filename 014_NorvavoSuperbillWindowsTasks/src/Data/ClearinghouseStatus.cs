namespace Norvavo.Superbill.Windows.Tasks.Data
{
	/// <summary>
	/// Sent to and returned from the ClearinghouseStatus endpoint.
	/// </summary>
	public class ClearinghouseStatus
	{
		/// <summary>
		/// Gets or sets the clearinghouse id.
		/// </summary>
		public int ClearinghouseID { get; set; }

		/// <summary>
		/// Gets or sets if the clearinghouse is enabled
		/// </summary>
		public bool IsEnabled { get; set; }
	}
}
