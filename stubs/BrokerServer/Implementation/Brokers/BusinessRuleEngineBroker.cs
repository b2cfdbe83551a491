// Stands in for the broker server's BusinessRuleEngineBroker (serves IBusinessRuleEngineBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Business rules as data: a rule (BUSINESSRULE) is a rule set document (&lt;ruleset
    /// startRef&gt; of decision, action and terminateAction steps, each naming its code snippet by a
    /// "database://TABLE/ID" src, as part 004's RuleCompiler reads them) for a processing type
    /// (BUSINESSRULEPROCESSINGTYPES, general); the rule sets and snippets the client compiles are
    /// the general broker's (CLIENTBUSINESSRULESET, CLIENTBUSINESSRULE).
    /// </summary>
    public class BusinessRuleEngineBroker : BrokerBase, IBusinessRuleEngineBroker
    {
        internal const string Rule = "BUSINESSRULE";

        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "BusinessRuleID", new[] { "BusinessRuleID" } },
            { "Name", new[] { "Name" } },
            { "BusinessRuleProcessingType", new[] { "BusinessRuleProcessingTypeName" } },
        };

        public QueryServiceResponse GetBusinessRuleSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            DataTable rules = Store.Join(Store.Copy(Rule, "PracticeID = " + practiceID + " OR DefaultRule = true", null, "BUSINESSRULES"), "BUSINESSRULEPROCESSINGTYPES", "BusinessRuleProcessingTypeID", "BusinessRuleProcessingTypeName=Name");
            return Store.Search(rules, sc, null, "BusinessRuleProcessingTypeName, SortOrder", Domains);
        }

        /// <summary>
        /// Deletes a practice's rule; the default rules all practices share stay.
        /// </summary>
        public UpdateServiceResponse DeleteBusinessRule(int businessRuleID)
        {
            Session();
            if (true.Equals(Store.Value(Rule, businessRuleID, "DefaultRule")))
                return new UpdateServiceResponse(null, "A default business rule cannot be deleted.");
            return Deleted(Rule, businessRuleID);
        }

        public CreateServiceResponse CreateBusinessRuleDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Rule));
        }

        public QueryServiceResponse GetBusinessRuleDetail(int businessRuleID)
        {
            Session();
            DataSet data = Store.Get(Rule, businessRuleID);
            return data.Tables[Rule].Rows.Count == 0 ? QueryRefused("The business rule no longer exists.") : Query(data);
        }

        /// <summary>
        /// Saves a rule whose document is a well-formed rule set.
        /// </summary>
        public UpdateServiceResponse UpdateBusinessRuleDetail(DataSet data)
        {
            Session();
            foreach (DataRow row in data.Tables[Rule].Select())
            {
                try
                {
                    new XmlDocument { XmlResolver = null }.LoadXml(Convert.ToString(row["BusinessRuleXML"]));
                }
                catch (XmlException e)
                {
                    return new UpdateServiceResponse(null, "The business rule is not well-formed XML: " + e.Message);
                }
            }
            return Saved(data, Rule);
        }

        public int NoOp() => throw Uncalled();
    }
}
