using System;


namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Delegate used for starting screens that have been blocked.
    /// </summary>
    public delegate void WaitDelegate();
}
