/*
 * Builds a parameters object from hyperlink XML by reflection. LoadReportHyperlink reads the task
 * name and feature restriction from the root task element. LoadObject then resolves the object
 * type, requires it to be a ParametersObject, and runs each child method element in order through
 * ExecuteMethod. An unnamed method calls the constructor, and named ones call instance methods on
 * the result. GetParameter turns each param element into a bool, int, enum or string, or, when it
 * has no param attribute, into a nested object loaded recursively.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;

using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    internal class ReportHyperlinkController
    {
        public static void LoadReportHyperlink(
            string reportHyperlinkXml,
            out ParametersObject parametersObject,
            out string taskName,
            out string featureRestriction)
        {
            //<task name="task name" feature-restriction="feature restriction">
            //    <object type="parameters object">
            //        <method name="method1">
            //            <param type="type1" param="param1" />
            //        </method>
            //        <method name="method2">
            //            <param type="type2" param="param2" />
            //        </method>
            //    </object>
            //</task>

            XmlDocument document = new XmlDocument();
            document.LoadXml(reportHyperlinkXml);

            // The XPath is relative to the document, so the root element must be named task.
            // Otherwise taskElement is null and the next line throws.
            XmlElement taskElement = document.SelectSingleNode("task") as XmlElement;
            taskName = Convert.ToString(taskElement.GetAttribute("name"));
            // GetAttribute returns an empty string, not null, for a missing attribute.
            featureRestriction = taskElement.GetAttribute("feature-restriction");

            XmlElement paramsObjectElement = taskElement.SelectSingleNode("object") as XmlElement;
            parametersObject = LoadObject(paramsObjectElement) as ParametersObject;
        }

        private static object LoadObject(XmlElement objectElement)
        {
            string type = Convert.ToString(objectElement.GetAttribute("type"));
            // Without an assembly-qualified name, Type.GetType searches only the calling assembly
            // and mscorlib, so types elsewhere need a qualified name.
            Type objectType = Type.GetType(type);
            if (objectType == null || !typeof(ParametersObject).IsAssignableFrom(objectType))
            {
                throw new XmlException(string.Format("Type \"{0}\" is not a parameters object.", type));
            }
            object actualObject = null;

            // Order matters. The constructor element must come before any named method, because
            // named methods run against actualObject, which stays null until the constructor runs.
            // With no constructor element, the method returns null.
            foreach (XmlNode methodNode in objectElement.ChildNodes)
            {
                XmlElement methodElement = methodNode as XmlElement;
                ExecuteMethod(methodElement, objectType, ref actualObject);
            }
            return actualObject;
        }

        private static void ExecuteMethod(XmlElement method, Type objectType, ref object actualObject)
        {
            //Create method with parameters
            string methodName = Convert.ToString(method.GetAttribute("name"));
            object[] parameters = new object[method.ChildNodes.Count];
            for (int i = 0; i < method.ChildNodes.Count; i++)
            {
                XmlElement parameter = method.ChildNodes[i] as XmlElement;
                parameters[i] = GetParameter(parameter);
            }

            // A missing name attribute also reads as empty, so it too means a constructor call.
            if (methodName == "")
            {
                // DeclaredOnly limits binding to members declared on the type itself, so inherited
                // methods cannot be named. The count and runtime types of the built parameters
                // select the overload.
                actualObject = objectType.InvokeMember(
                    null, BindingFlags.DeclaredOnly |
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                        BindingFlags.CreateInstance, null, null, parameters);
            }
            else
            {
                //invoke method with parameters
                objectType.InvokeMember(
                    methodName, BindingFlags.DeclaredOnly |
                        BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                        BindingFlags.InvokeMethod, null, actualObject, parameters);
            }
        }

        /// <summary>
        /// For example, a param element with type System.Int32 and param 5 gives a boxed 5. A type
        /// whose BaseType is Enum has its text parsed as a member name. Any other type passes the
        /// raw string.
        /// </summary>
        private static object GetParameter(XmlElement methodParameter)
        {
            object parameter = null;
            if (methodParameter.HasAttribute("param"))
            {
                if (methodParameter.HasAttribute("type"))
                {
                    Type parameterType = Type.GetType(Convert.ToString(
                        methodParameter.GetAttribute("type")));
                    string parameterActual = Convert.ToString(
                        methodParameter.GetAttribute("param"));

                    if (parameterType == typeof(bool))
                    {
                        parameter = bool.Parse(parameterActual);
                    }
                    else if (parameterType == typeof(Int32))
                    {
                        parameter = int.Parse(parameterActual);
                    }
                    else if (parameterType.BaseType == typeof(Enum))
                    {
                        parameter = Enum.Parse(parameterType, parameterActual);
                    }
                    else
                    {
                        parameter = parameterActual;
                    }
                }
                else
                {
                    //default to string
                    parameter = Convert.ToString(
                        methodParameter.GetAttribute("param"));
                }
            }
            else
            {
                //parameter is a parameters object
                parameter = LoadObject(methodParameter.SelectSingleNode("object") as XmlElement);
            }

            return parameter;
        }
    }
}
