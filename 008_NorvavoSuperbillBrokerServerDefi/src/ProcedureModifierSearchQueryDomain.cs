
namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// A domain for a Procedure modifier query.
	/// </summary>
	public enum ProcedureModifierSearchQueryDomain
	{
		/// <summary>
		/// Code and Name are the only single-field choices.
		/// </summary>
		[EnumDescription("All fields")] All = 0,
		[EnumDescription("Code")] ProcedureModifierCode = 1,
		[EnumDescription("Name")] ProcedureModifierName = 2,
	}
}
