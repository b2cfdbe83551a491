/*
 * Aggregates the results of several service calls. Responses holds each sub-response, and Success,
 * BusinessViolation and SecurityViolation are computed from that list on every read instead of
 * being stored. Setting any of the three throws InvalidOperationException, so the outcome changes
 * only by adding or altering sub-responses.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public class BatchRequestServiceResponse : ServiceResponse
	{
		public IList<ServiceResponse> Responses { get; private set; }

		public override bool Success
		{
			set { throw new InvalidOperationException("Cannot set 'Success' on " + typeof(BatchRequestServiceResponse).Name); }

			get
			{
				// An empty Responses list yields true, and a single failed sub-response is enough
				// to yield false.
				foreach (ServiceResponse response in Responses)
				{
					if (!response.Success)
						return false;
				}
				return true;
			}
		}

		public override string BusinessViolation
		{
			set { throw new InvalidOperationException("Cannot set 'BusinessViolation' on " + typeof(BatchRequestServiceResponse).Name); }

			get
			{
				StringBuilder violations = new StringBuilder();
				// Each non-empty message is followed by CRLF, so violations "A" and "B" give
				// "A\r\nB\r\n". With no violations the result is an empty string.
				foreach (ServiceResponse response in Responses)
				{
					if (!string.IsNullOrEmpty(response.BusinessViolation))
						violations.AppendFormat("{0}\r\n", response.BusinessViolation);
				}

				return violations.ToString();
			}
		}

		public override string SecurityViolation
		{
			set { throw new InvalidOperationException("Cannot set 'SecurityViolation' on " + typeof(BatchRequestServiceResponse).Name); }

			get
			{
				StringBuilder violations = new StringBuilder();
				foreach (ServiceResponse response in Responses)
				{
					if (!string.IsNullOrEmpty(response.SecurityViolation))
						violations.AppendFormat("{0}\r\n", response.SecurityViolation);
				}

				return violations.ToString();
			}
		}

		public BatchRequestServiceResponse()
		{
			Responses = new List<ServiceResponse>();
		}
	}
}
