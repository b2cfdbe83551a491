/*
 * Plain data shape for a service error body: a ResponseStatus holding an error code and message,
 * plus error details such as a GUID, host name, service names and detail text.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Data
{
	public class ServiceErrorResponse
	{
		public ResponseStatusDto ResponseStatus { get; set; }

		public class ResponseStatusDto
		{
			public string ErrorCode { get; set; }
			public string Message { get; set; }
			public ErrorInfoDto ErrorInfo { get; set; }

			public class ErrorInfoDto
			{
				public Guid ErrorGuid { get; set; }
				public string HostName { get; set; }
				public List<string> ServiceNameList { get; set; }
				public string ErrorDetail { get; set; }
			}
		}
	}
}
