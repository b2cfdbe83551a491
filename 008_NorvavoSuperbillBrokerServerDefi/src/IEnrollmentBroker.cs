/*
 * Reads, updates and deletes enrollment payers, and marks a payer complete against an insurance
 * company.
 */
#region Using

using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IEnrollmentBroker
    {
        /// <summary>
        /// Both IDs are nullable, so either filter can be left out.
        /// </summary>
        QueryServiceResponse GetPayers(int? practiceID, int? enrollmentPayerID);

        UpdateServiceResponse UpdatePayer(DataSet enrollmentDS);

        UpdateServiceResponse DeletePayer(int enrollmentPayerID);

        UpdateServiceResponse MarkPayerComplete(int enrollmentPayerID, int insuranceCompanyID);
    }
}
