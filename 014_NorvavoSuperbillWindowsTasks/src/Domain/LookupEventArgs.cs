using System;
using System.Data;      //  Only needed for LookupEventArgs
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// This object is used to pass data from the selector to the object that requested the selector.  It contains the information of the lookup.
	/// </summary>
    public class LookupEventArgs : EventArgs
    {
        /// <summary>
        /// Not set by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        public DataTable DataTable { get; set; }
        public string Data = string.Empty;
        /// <summary>
        /// Starts as Required; a handler must change Response to signal any other outcome.
        /// </summary>
        public LookupBox.ValidateResponses Response = LookupBox.ValidateResponses.Required;

        public LookupEventArgs(string data)
        {
            this.Data = data;
        }
    }
}
