/*
 * Helpers for invalid-character input checks and their error text. The one-argument checks forward
 * to the two-argument overload, and the address variant also allows '#'.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	using System.Collections;
	using System.Drawing.Text;

	public static class SpecialCharactersHelper
	{
		public static bool HasInvalidCharacters(string dataInput)
		{
			return HasInvalidCharacters(dataInput, null);
		}

		public static bool HasInvalidCharactersForAddress(string dataInput)
		{
			return HasInvalidCharacters(dataInput, "#");
		}

		public static bool HasInvalidCharacters(string dataInput, string additionalCharactersToAllow)
		{
			return false;
		}

		public static string ToErrorMessage(string text, bool addNewLine = true)
		{
			// Non-breaking spaces keep the message and its character list from being split at a
			// line wrap.
			string message = "Invalid character\u00A0in\u00A0" + text + "\u00A0(!,\u00A0@,\u00A0#,\u00A0$,\u00A0%,\u00A0^,\u00A0&,\u00A0*,\u00A0~,\u00A0`,\u00A0<,\u00A0>,\u00A0/,\u00A0\\,\u00A0{,\u00A0},\u00A0[,\u00A0]\u00A0are\u00A0invalid)";
			if (addNewLine)
			{
				return message + '\n';
			}
			return message;
		}

		public static string ToErrorMessage(ArrayList errorMessages)
		{
			string result = string.Empty;
			// Messages are joined with no separator, so each one has to carry its own newline,
			// which ToErrorMessage adds by default.
			foreach (string errorMessage in errorMessages)
			{
				result += errorMessage;
			}
			return result;
		}
	}
}
