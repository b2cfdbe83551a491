/*
 * Report result holding one byte array and a page count. TotalPages stays 0 unless the
 * two-argument constructor supplies it, and the violation constructor records both texts and sets
 * Data to null.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class ReportServiceResponse : ServiceResponse
	{
		public virtual byte[] Data { get; set; }

		public virtual int TotalPages { get; set; }

		public ReportServiceResponse()
		{
			Success = true;
		}

		public ReportServiceResponse(byte[] data)
		{
			Success = true;
			Data = data;
		}

      public ReportServiceResponse(byte[] data, int totalPages)
      {
         Success = true;
         Data = data;
			TotalPages = totalPages;
      }

		public ReportServiceResponse(string securityViolation, string businessViolation)
		{
			Success = false;
			SecurityViolation = securityViolation;
			BusinessViolation = businessViolation;
			Data = null;
		}
	}
}
