/*
 * Serves as a base for task plug-ins that hold a control and a task controller and can ask the
 * host to switch tasks by raising SwitchTo. When built with a tab switcher and a name, it waits
 * for the first time that name is selected, then detaches and calls the virtual FirstLoad once, so
 * derived classes can defer setup until their item is shown. Dispose disposes the held control and
 * detaches from the switcher.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Windows.Tasks
{
    public class GenericTaskPluginController : ITaskSwitcher
    {
        #region Events


        public event TaskSwitchHandler SwitchTo;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises the switch event.
        /// </summary>
        /// <param name="request">The request.</param>
        protected bool OnSwitchTo(TaskRequest request)
        {
            // Returns false when nobody listens; with several listeners the result is the return
            // value of the last one invoked.
            return (SwitchTo != null) && SwitchTo(request);
        }
        #endregion

        #region Protected Fields

        /// <summary>
        /// The control
        /// </summary>
        protected Control _control;

        /// <summary>
        /// The task
        /// </summary>
        protected GenericTaskController _task;
        protected ITabSwitched _switched;
        protected string _switchedName;
        protected bool _firstLoad;

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>
        /// The control.
        /// </value>
        public Control Control
        {
            get { return _control; }
        }

        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>
        /// The task.
        /// </value>
        public GenericTaskController Task
        {
            get { return _task; }
            set { _task = value; }
        }

        #endregion

        public GenericTaskPluginController()
        {
            
        }
        public GenericTaskPluginController(ITabSwitched switched, string switchedName)
        {
            // Without both a switcher and a non-empty name nothing is hooked, and this class never
            // calls FirstLoad.
            if (switched != null && !string.IsNullOrEmpty(switchedName))
            {
                _switched = switched;
                _switched.SelectedItemSwitched += _switched_SelectedItemSwitched;
                _switchedName = switchedName;
            }
        }

        void _switched_SelectedItemSwitched(object sender, EventArgs<string> e)
        {
            // String equality here is ordinal and case-sensitive.
            if (e.Data == _switchedName)
            {
                // Detaching before FirstLoad makes it run once even if the same item is selected
                // again.
                _switched.SelectedItemSwitched -= _switched_SelectedItemSwitched;
                FirstLoad();
            }
        }

        /// <summary>
        /// Empty by default; override to do work that should wait until the named item is first
        /// selected.
        /// </summary>
        protected virtual void FirstLoad()
        {
            
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Nulling after disposing makes a repeated Dispose skip the control and the
                // switcher.
                if (_control != null)
                {
                    _control.Dispose();
                    _control = null;
                }
                if(_switched !=null)
                {
                    _switched.SelectedItemSwitched -= _switched_SelectedItemSwitched;
                    _switched = null;
                }
            }
        }

        #endregion
    }

}
