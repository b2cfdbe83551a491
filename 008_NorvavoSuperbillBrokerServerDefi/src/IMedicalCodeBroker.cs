/*
 * Declares create, read, update and delete members for encounter templates, procedure categories,
 * adjustments and procedure modifiers. Templates and categories are addressed by int ID,
 * adjustments and modifiers by string code, and each update passes a DataSet.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IMedicalCodeBroker
    {
        /// <summary>
        /// This one-argument overload takes no search criteria; the next overload adds
        /// SearchCriteria for the same practice.
        /// </summary>
        QueryServiceResponse GetEncounterTemplateSummary(int practiceID);
        QueryServiceResponse GetEncounterTemplateSummary(int practiceID, SearchCriteria sc);
        QueryServiceResponse GetEncounterTemplateDetail(int templateID);
        CreateServiceResponse CreateEncounterTemplateDetail();
        UpdateServiceResponse UpdateEncounterTemplateDetail(DataSet data);
        UpdateServiceResponse DeleteEncounterTemplate(int templateID);

        /// <summary>
        /// Categories are listed within a template, given by its int ID, and filtered by
        /// SearchCriteria.
        /// </summary>
        QueryServiceResponse GetProcedureCategorySummary(int templateID, SearchCriteria sc);
        QueryServiceResponse GetProcedureCategoryDetail(int categoryID);
        CreateServiceResponse CreateProcedureCategoryDetail();
        UpdateServiceResponse UpdateProcedureCategoryDetail(DataSet data);
        UpdateServiceResponse DeleteProcedureCategory(int categoryID);

        QueryServiceResponse GetAdjustmentSummary(SearchCriteria sc);
        QueryServiceResponse GetAdjustmentDetail(string code);
        CreateServiceResponse CreateAdjustmentDetail();
        UpdateServiceResponse UpdateAdjustmentDetail(DataSet data);
        UpdateServiceResponse DeleteAdjustment(string code);

        QueryServiceResponse GetProcedureModifierSummary(SearchCriteria sc);
        QueryServiceResponse GetProcedureModifierDetail(string code);
        CreateServiceResponse CreateProcedureModifierDetail();
        UpdateServiceResponse UpdateProcedureModifierDetail(DataSet data);
        UpdateServiceResponse DeleteProcedureModifier(string code);
    }
}
