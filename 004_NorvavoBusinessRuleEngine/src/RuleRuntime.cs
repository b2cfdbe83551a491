/*
 * Interprets an XML ruleset by reflection. Run starts at the ruleset's startRef id. For each id it
 * creates the class "ruleset.<id>" from the given assembly, passing this runtime to its
 * constructor, and runs it. The returned status picks the next id from the matching element's
 * successRef, failRef or nextRef, and an empty id ends the loop. Steps share values through named
 * data bags held here. Whether a run ends normally or throws, its text log is archived and a new
 * binary-log segment is opened.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Reflection;

namespace Norvavo.BusinessRule.Engine
{
    public class RuleRuntime
    {
        /// <summary>
        /// Bag name to key/value dictionary; bags outlive a single Run on the same instance, and
        /// SetData creates missing ones.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> _bags = new Dictionary<string, Dictionary<string, object>>();
        private XmlDocument _ruleDoc = null;

        #region code

        /// <summary>
        /// Logs and throws ApplicationException for an unknown name; otherwise returns the stored
        /// dictionary itself, so changes a caller makes to it are seen by later steps.
        /// </summary>
        public Dictionary<string, object> GetDataBag(string bagName)
        {
            if (false == _bags.ContainsKey(bagName))
            {
                RuleLog.AppendLog("RuleRuntime::GetInputData", string.Format("Bag name '{0}' not available", bagName));
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, "no bag " + bagName);
                throw new ApplicationException();
            }
            return _bags[bagName];
        }
        /// <summary>
        /// A bag with the same name is replaced, not merged.
        /// </summary>
        public void AddDataBag(string bagName, Dictionary<string, object> bag)
        {
            RuleLog.AppendLog("RuleRuntime::AddStateBag", string.Format("Storing new data bag '{0}' with {1} entries", bagName, bag.Count));
            _bags[bagName] = bag;
        }
        /// <summary>
        /// Checks, in order, that the bag exists, that the key exists and that the value is a T,
        /// throwing ApplicationException after logging at the first failure. Because the test is
        /// 'is', a stored null always fails, and a boxed int 5 read as GetData&lt;long&gt; fails
        /// too.
        /// </summary>
        public T GetData<T>(string bagName, string name)
        {
            Dictionary<string, object> bag = GetDataBag(bagName);
            if (false == bag.ContainsKey(name))
            {
                RuleLog.AppendLog("RuleRuntime::GetData", string.Format("Bag name '{0}' does not contain value for key '{1}'.", bagName, name));
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("getdata {0}/{1}", bagName, name));
                throw new ApplicationException();
            }
            object o = bag[name];
            if (false == (o is T))
            {
                RuleLog.AppendLog("RuleRuntime::GetData", string.Format("Bag name '{0}' value for key '{1}' is not of type {2}.", bagName, name, typeof(T).ToString()));
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("getdata {0}/{1} not {2}", bagName, name, typeof(T).Name));
                throw new ApplicationException();
            }
            return (T)bag[name];
        }
        public bool ContainsBag(string bagName)
        {
            return _bags.ContainsKey(bagName);
        }
        /// <summary>
        /// Unlike GetData, this returns false for a missing key, a wrong type or a null value, but
        /// a missing bag still throws through GetDataBag.
        /// </summary>
        public bool ContainsData<T>(string bagName, string name)
        {
            Dictionary<string, object> bag = GetDataBag(bagName);
            if (false == bag.ContainsKey(name)) return false;
            if (false == (bag[name] is T)) return false;
            return true;
        }
        /// <summary>
        /// With T as object, any non-null value under the key counts.
        /// </summary>
        public bool ContainsData(string bagName, string name)
        {
            return ContainsData<object>(bagName, name);
        }
        /// <summary>
        /// Creates the bag if needed and overwrites any existing value; the log shows the value
        /// through its string form, which is empty for null.
        /// </summary>
        public void SetData(string bagName, string name, object value)
        {
            if (false == _bags.ContainsKey(bagName))
                this.AddDataBag(bagName, new Dictionary<string,object>());
            _bags[bagName][name] = value;
            RuleLog.AppendLog("RuleRuntime::SetData", string.Format("Setting bag '{0}' field '{1}' to '{2}'", bagName, name, value));
            RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Note, string.Format("Set {0}/{1}={2}", bagName, name, value));
        }
        public void Run(Assembly assembly, XmlDocument ruleDoc)
        {
            RuleLog.AppendLog("RuleRuntime::Run", "Starting runtime");
            RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Start, "Runtime");
            try
            {
                _ruleDoc = ruleDoc;
                // A missing startRef makes SelectSingleNode return null, and reading Value then
                // throws inside the try, so the finally block still closes the logs.
                string stepID = _ruleDoc.SelectSingleNode("//ruleset/@startRef").Value;
                RuleLog.AppendLog("RuleRuntime::Run::Start", string.Format("Runtime entry point set to ID '{0}'", stepID));
                // The loop ends on an empty id; XmlElement.GetAttribute returns an empty string
                // for an absent attribute, so a step with no matching ref attribute ends the run.
                while (string.Empty != stepID)
                {
                    StringBuilder sb = new StringBuilder();
                    string result = string.Empty;
                    XmlElement node = _ruleDoc.SelectSingleNode(string.Format("//ruleset/*[@id='{0}']", stepID)) as XmlElement;
                    // The type is looked up case-insensitively and built with the RuleRuntime
                    // constructor; for example, id "CheckAge" yields a ruleset.CheckAge instance
                    // that shares this runtime's bags.
                    object o = assembly.CreateInstance("ruleset." + stepID, true, BindingFlags.Default, null, new object[] { this }, null, null);
                    if (null != o)
                    {
                        RuleLog.AppendLog("RuleRuntime::Run::Execute::Run", string.Format("{0} type '{1}'", stepID, o.GetType().BaseType));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Start, stepID);
                    }
                    else
                    {
                        RuleLog.AppendLog("RuleRuntime::Run::Execute", string.Format("Step ID '{0}' could not be instantiated", stepID));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("No init {0}", stepID));
                        throw new ApplicationException();
                    }
                    try
                    {
                        if (o is DecisionBase)
                        {
                            DecisionStatus status = ((DecisionBase)o).Run();
                            sb.AppendFormat("{0} result {1}", stepID, status.ToString());
                            result = status.ToString();
                            // Success follows successRef and Failure follows failRef; NotExecuted
                            // or an unlisted value aborts the run with an ApplicationException.
                            switch (status)
                            {
                                // ProcessException throws, so an Exception status leaves Run
                                // through the catch below.
                                case DecisionStatus.Exception:
                                    ProcessException(node, o as EntityBase);
                                    stepID = string.Empty;
                                    break;
                                case DecisionStatus.NotExecuted:
                                    throw new ApplicationException(string.Format("Node {0} ID '{1}' failed to execute", node.Name, node.GetAttribute("id")));
                                case DecisionStatus.Failure:
                                    stepID = node.GetAttribute("failRef");
                                    break;
                                case DecisionStatus.Success:
                                    stepID = node.GetAttribute("successRef");
                                    break;
                                default:
                                    throw new ApplicationException(string.Format("Node {0} ID '{1}' unknown decision status", node.Name, node.GetAttribute("id")));
                            }
                        }
                        else if (o is ActionBase)
                        {
                            ActionStatus status = ((ActionBase)o).Run();
                            sb.AppendFormat("{0} result {1}", stepID, status.ToString());
                            result = status.ToString();
                            // Executed moves to nextRef; Exception and NotExecuted abort the run
                            // as for decisions.
                            switch (status)
                            {
                                case ActionStatus.Exception:
                                    ProcessException(node, o as EntityBase);
                                    stepID = string.Empty;
                                    break;
                                case ActionStatus.NotExecuted:
                                    throw new ApplicationException(string.Format("Node {0} ID '{1}' failed to execute", node.Name, node.GetAttribute("id")));
                                case ActionStatus.Executed:
                                    stepID = node.GetAttribute("nextRef");
                                    break;
                                default:
                                    throw new ApplicationException(string.Format("Node {0} ID '{1}' unknown action status", node.Name, node.GetAttribute("id")));
                            }
                        }
                        else if (o is TerminateActionBase)
                        {
                            ActionStatus status = ((TerminateActionBase)o).Run();
                            sb.AppendFormat("{0} result {1}", stepID, status.ToString());
                            result = status.ToString();
                            switch (status)
                            {
                                case ActionStatus.Exception:
                                    ProcessException(node, o as EntityBase);
                                    stepID = string.Empty;
                                    break;
                                case ActionStatus.NotExecuted:
                                    throw new ApplicationException(string.Format("Node {0} ID '{1}' failed to execute", node.Name, node.GetAttribute("id")));
                                case ActionStatus.Executed:
                                    stepID = string.Empty;
                                    break;
                                default:
                                    throw new ApplicationException(string.Format("Node {0} ID '{1}' unknown action status", node.Name, node.GetAttribute("id")));
                            }
                        }
                        else
                        {
                            RuleLog.AppendLog("RuleRuntime::Run::Execute", string.Format("Unknown entity type for ID '{0}', type {1}", stepID, o.GetType()));
                            throw new ApplicationException(string.Format("Unknown type of instance '{0}'", o.GetType()));
                        }
                        // A completed step logs a line such as "CheckAge result Success; Next step
                        // is ID 'Grant'".
                        sb.AppendFormat("; Next step is ID '{0}'", stepID);
                        RuleLog.AppendLog("RuleRuntime::Run::Execute::End", sb.ToString());
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.End, result);
                    }
                    catch (Exception e)
                    {
                        // Every failure is logged once here with the current step id, then
                        // rethrown, so no later step runs.
                        RuleLog.AppendLog("RuleRuntime::Run::Execute", string.Format("Exception while executing ID '{0}', Exception: {1}", stepID, e.Message));
                        RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, e.ToString());
                        throw e;
                    }
                }
            }
            finally
            {
                // Runs on both normal and exceptional exits. It writes the runtime End marker,
                // archives the text log under the topic "Runtime" and opens a new binary segment,
                // so the next run's entries serialize as a separate block.
                RuleLog.AppendLog("RuleRuntime::Run", "Ending runtime");
                RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.End, "Runtime");
                RuleLog.Reset("Runtime");
                RuleLog.ResetBinaryLog();
            }
        }

        /// <summary>
        /// Expects the step to have set its Exception before returning an Exception status. The
        /// thrown ApplicationException carries that error as its InnerException and repeats its
        /// message.
        /// </summary>
        private void ProcessException(XmlElement node, EntityBase executedInstance)
        {
            RuleLog.AppendLog("RuleRuntime::Run::Execute::ProcessException", string.Format("Node {0} ID '{1}' threw exception '{2}'", node.Name, node.GetAttribute("id"), executedInstance.Exception.Message));
            RuleLog.AppendBinaryLog(RuleLog.BinaryLogEntry.ActionType.Error, string.Format("{0}/'{1}'/'{2}'", node.Name, node.GetAttribute("id"), executedInstance.Exception.Message));
            throw new ApplicationException(string.Format("Node {0} ID '{1}' threw exception '{2}'", node.Name, node.GetAttribute("id"), executedInstance.Exception.Message), executedInstance.Exception);
        }

        #endregion

    }

}
