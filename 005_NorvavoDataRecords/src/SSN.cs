using System;

namespace Norvavo.Data.Records
{
	/// <summary>
	/// Responsible for parsing social security numbers
	/// strings in XXX-XX-XXXX and XXXXXXXXX format
	/// </summary>
	[Serializable]
	public class SSN
	{
		/// <summary>
		/// Get or set the formatted SSN in XXX-XX-XXXX format
		/// </summary>
		public string FormattedSSN
		{
			get
			{
				// The stored value is re-stripped here, and only the first nine digits are shown,
				// so "123456789012" displays as "123-45-6789".
				return FormatSSNNumber(m_ssn);
			}

			set
			{
				m_ssn = ParseSSNText(value); 
			}
		}

		/// <summary>
		/// Get the raw Social security number.
		/// Formed in XXXXXXXXX numerical format
		/// </summary>
		public string RawNumber
		{
			get
			{
				return m_ssn;
			}
		}

		/// <summary>
		/// Holds the Social Security number
		/// </summary>
		private string	m_ssn = "";

		/// <summary>
		/// Initialize the SSN object
		/// </summary>
		public SSN()
		{
		}

		/// <summary>
		/// Initialize the SSN object with a number in any format
		/// </summary>
		/// <param name="number"></param>
		public SSN(string number)
		{
			if (null != number)
			{
				// A null number leaves the SSN empty instead of throwing in the digit scan.
				m_ssn = ParseSSNText(number);
			}
		}

		/// <summary>
		/// All non numerical values are removed from the string
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private string ParseSSNText(string text)
		{
			string temp = "";
			
			// Only ASCII digits are kept, so "123-45-6789" and "123 45 6789" both store
			// "123456789"; input with no digits stores an empty string.
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] >= '0' && text[i] <= '9')
				{
					temp += text[i];
				}
			}
			return temp;
		}

		/// <summary>
		/// Format the SSN into XXX-XX-XXXX format
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		private string FormatSSNNumber(string number)
		{
			string temp = "";

			number = ParseSSNText(number);
			for (int i = 0; i < Math.Min(9, number.Length); i++)
			{
				// Dashes go before the fourth and sixth digits; a short number such as "12345"
				// formats as "123-45".
				if (3 == i || 5 == i)
				{
					temp += "-";
				}
				temp += number[i];
			}
			return temp;
		}
	}
}
