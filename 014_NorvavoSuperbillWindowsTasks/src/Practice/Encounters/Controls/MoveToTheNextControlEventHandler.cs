/*
 * Event delegate with a sender and plain EventArgs, which carries no data.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public delegate void MoveToTheNextControlEventHandler(object sender, EventArgs e);
}
