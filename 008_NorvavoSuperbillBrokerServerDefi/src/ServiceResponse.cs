/*
 * Abstract base for the service responses, holding a success flag, separate security and business
 * violation texts, and a warning flag. ViolationMessage combines the two violation texts.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	[Serializable]
	public abstract class ServiceResponse
	{
		public virtual bool Success { get; set; }

		public virtual string SecurityViolation { get; set; }

		public virtual string BusinessViolation { get; set; }

		private bool _warning = false;

		public virtual bool Warning
		{
			get
			{
				return _warning;
			}
			set
			{
				_warning = value;
			}
		}

		public virtual string ViolationMessage
		{
			get
			{
				string value = string.Empty;
				if (!string.IsNullOrEmpty(SecurityViolation))
				{
					value = SecurityViolation;
				}
				if (!string.IsNullOrEmpty(BusinessViolation))
				{
					value += "\r\n" + BusinessViolation;
				}

				// The security text comes first, and Trim removes the separator when only the
				// business text is set, so business text "B" alone yields "B".
				return value.Trim();
			}
		}
	}
}
