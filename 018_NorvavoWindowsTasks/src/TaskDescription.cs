/*
 * Bundles a started task's name, its GenericTaskController and the ParametersObject it received,
 * all fixed at construction. When the controller is null, Type returns null and ToString shows the
 * name instead of the controller's Title.
 */
using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// A running task: its name, controller, the parameters it was started with,
    /// and the controller's type.
    /// </summary>
    public class TaskDescription
    {
        private string _name;
        private GenericTaskController _task;
        private ParametersObject _parameters;

        public TaskDescription(string name, GenericTaskController task, ParametersObject parameters)
        {
            _name = name;
            _task = task;
            _parameters = parameters;
        }

        public string Name
        {
            get { return _name; }
        }

        public GenericTaskController Task
        {
            get { return _task; }
        }

        public ParametersObject Parameters
        {
            get { return _parameters; }
        }

        public Type Type
        {
            get { return _task == null ? null : _task.GetType(); }
        }

        public override string ToString()
        {
            return _task != null ? _task.Title : _name;
        }
    }
}
