/*
 * Carries text for a validation handler to check, plus a Response field the handler sets.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Norvavo.Windows.Forms
{
    public class ValidateTextEventArgs : System.EventArgs
    {
        public string Text;
        public LookupBox.ValidateResponses Response;

        // Constructor.
        public ValidateTextEventArgs(string TextToValidate)
        {
            Text = TextToValidate;
            // Starts as Invalid, so the response stays Invalid unless a handler assigns another
            // value.
            Response = LookupBox.ValidateResponses.Invalid;
        }
    }
}
