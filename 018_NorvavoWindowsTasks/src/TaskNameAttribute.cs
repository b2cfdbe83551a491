using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Names the task a controller class implements; task requests and areas refer to tasks by this name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class TaskNameAttribute : Attribute
    {
        private string _name;

        public TaskNameAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The name on the type, or its full name when it carries none.
        /// </summary>
        public static string GetName(Type type)
        {
            TaskNameAttribute attribute = (TaskNameAttribute)GetCustomAttribute(type, typeof(TaskNameAttribute));
            return attribute != null ? attribute.Name : type.FullName;
        }
    }
}
