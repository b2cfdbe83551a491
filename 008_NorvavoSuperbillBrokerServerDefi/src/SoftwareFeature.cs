namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// The software features that can be enabled for a practice.
	/// </summary>
	public enum SoftwareFeature
	{
		/// <summary>
		/// Appointments = 0 is also the default value of the enum, so an unset feature reads as
		/// Appointments.
		/// </summary>
		Appointments = 0,
		CodeScrubbing = 1,
		ElectronicClaims = 2,
		Eligibility = 3,
		PatientStatements = 4,
		DocumentManagement = 5,
		Faxing = 6,
		Practitioner = 7,
		PracticeFusionIntegration = 8, 
		Encounters = 9
	}
}
