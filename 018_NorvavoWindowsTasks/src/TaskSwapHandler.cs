using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Delegate to handle task swap between open dialogs or forms.
    /// </summary>
    /// <param name="task">The task to be swapped.</param>
    /// <param name="parameters">Parameters.</param>
    public delegate void TaskSwapHandler(TaskDescription task, ParametersObject parameters);
}
