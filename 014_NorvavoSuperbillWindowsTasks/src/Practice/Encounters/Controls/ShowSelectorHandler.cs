/*
 * Two delegates, one for the diagnosis selector and one for the procedure selector. Each returns
 * an int from a sender and plain EventArgs.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate int ShowDiagnosisSelectorEventHandler(object sender, EventArgs e);

    public delegate int ShowProcedureSelectorEventHandler(object sender, EventArgs e);
}
