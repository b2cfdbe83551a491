/*
 * Contract for creating, starting and stopping a practice. It reports whether a practice is loaded
 * and whether the relaunch wizard is enabled. It raises events carrying the started practice's int
 * or an updated TaskDescription. StartWizard takes a practice ID or null.
 */
using System;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice
{
    public interface IStartPractice
    {
        bool RelaunchWizardEnabled { get; }
        bool PracticeLoaded { get; }
        event EventHandler<EventArgs<int>> PracticeStarted;
        event EventHandler<EventArgs<TaskDescription>> PracticeUpdated;
        event EventHandler PracticeStopped;

        void NewPractice();
        void StartPractice(int id, string taskName, ParametersObject paramsObj = null);
        void StartWizard(int? practiceID);
    }
}
