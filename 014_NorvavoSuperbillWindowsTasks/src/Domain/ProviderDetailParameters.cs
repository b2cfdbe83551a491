/*
 * Keys for a provider detail task's practice, provider, editing flag and provider type.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for ProviderDetailParameters.
	/// </summary>
	public class ProviderDetailParameters
	{
		public const string PracticeID = "PracticeID";
		public const string ProviderID = "ProviderID";
		public const string Editing = "Editing";
		public const string ProviderType = "ProviderType";
    }
}
