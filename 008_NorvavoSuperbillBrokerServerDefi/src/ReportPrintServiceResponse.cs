/*
 * Report print result holding an array of byte arrays. The success constructors may set Data,
 * while the violation constructor records both texts and leaves Data null.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class ReportPrintServiceResponse : ServiceResponse
	{
		public virtual byte[][] Data { get; set; }

		public ReportPrintServiceResponse()
		{
			Success = true;
		}

		public ReportPrintServiceResponse(byte[][] data)
		{
			Success = true;
			Data = data;
		}

		public ReportPrintServiceResponse(string securityViolation, string businessViolation)
		{
			Success = false;
			SecurityViolation = securityViolation;
			BusinessViolation = businessViolation;
			Data = null;
		}
	}
}
