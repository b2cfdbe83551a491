/*
 * Pairs an assembly with an XML rule document in two public fields that the constructor sets;
 * neither one is checked for null.
 */
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    internal class RuleCompilationResults
    {
        #region Public Class Fields/Properties
        public System.Reflection.Assembly Assembly;
        public XmlDocument RuleDocument;
        #endregion


        public RuleCompilationResults(System.Reflection.Assembly assembly, XmlDocument rules)
        {
            Assembly = assembly;
            RuleDocument = rules;
        }
    }
}
