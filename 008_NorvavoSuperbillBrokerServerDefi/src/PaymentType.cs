
/*
 * Payment kinds; None = 0 is the default, and Patient and NoPayment carry no label.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
	public enum PaymentType
	{
		[EnumDescription("None")] None = 0,
		[EnumDescription("Patient Copay")] Copay = 1,
		[EnumDescription("Patient Payment on Account")] PatientPaymentOnAccount = 2,
		[EnumDescription("Insurance Payment")] InsurancePayment = 3,
		[EnumDescription("Other")] Other = 4,
		Patient = 5,
		NoPayment = 6
	}
}
