/*
 * Result of a create call. The success constructors may carry a DataSet in BlankData, while the
 * two-string constructor marks failure and records the security and business violation texts.
 */
using System;
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class CreateServiceResponse : ServiceResponse
	{
		public virtual DataSet BlankData { get; set; }

		public CreateServiceResponse()
		{
			Success = true;
		}

		public CreateServiceResponse(DataSet data)
		{
			Success = true;
			BlankData = data;
		}

		public CreateServiceResponse(string securityViolation, string businessViolation)
		{
			Success = false;
			SecurityViolation = securityViolation;
			BusinessViolation = businessViolation;
		}
	}
}
