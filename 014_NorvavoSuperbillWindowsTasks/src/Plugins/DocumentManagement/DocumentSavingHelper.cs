/*
 * Turns any string into a usable file name by replacing each character the platform rejects in
 * file names, plus an extra set, with an underscore.
 */
using System.IO;
using Leadtools;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;


namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
	public class DocumentSavingHelper
	{
		#region constructor and dispose
		/// <summary>
		/// The private constructor prevents instances; every member is static.
		/// </summary>
		private DocumentSavingHelper()
		{ }
		#endregion
		
		#region constants
		public readonly static char _InvalidCharReplacement = '_';

		public readonly static char[] _AdditionalInvalidChars 
			= new char[]{'\r','\n','/',':','?','*','&','\\'};
		#endregion

		#region public static methods
		/// <summary>
		/// E.g. "a/b:c" becomes "a_b_c"; a null argument throws at the first Replace call.
		/// </summary>
		public static string GetLegalFilename(string filename)
		{
			string ret = filename;
			foreach (char invalidChar in Path.GetInvalidFileNameChars())
			{
				ret = ret.Replace(invalidChar,_InvalidCharReplacement);
			}
			foreach (char otherInvalidChar in _AdditionalInvalidChars)
			{
				ret = ret.Replace(otherInvalidChar,_InvalidCharReplacement);
			}

			return ret;
		}
		#endregion

	}
}
