/*
 * Static helpers for the patient eligibility screens: a broker lookup that says whether an
 * insurance plan supports eligibility checks, an XML-to-DataSet loader, a distinct-rows filter
 * over a DataTable, and a holder for one eligibility check result. The helpers share no state.
 * SelectDistinctNotNull does its comparisons through the private ColumnEqual.
 */
using System;
using System.Data;
using System.IO;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    public static class EligibilityHelper
    {
        /// <summary>
        /// Returns true only when the broker's SUPPORTELIGIBILITYCHECKFLAG table has at least one
        /// row and that first row's SupportsPatientEligibilityRequests converts to true. An empty
        /// table yields false without reading any row. Callers pass -1 when no plan is chosen, and
        /// the answer then depends on what the broker returns for that ID.
        /// </summary>
        internal static bool GetSupportEligibilityCheckFlag(int insuranceCompanyPlanID)
        {
            IPatientBroker patientBroker = BrokerFactory.GetPatientBroker();
            QueryServiceResponse response =
                patientBroker.GetSupportEligibilityCheckForInsurancePlan(insuranceCompanyPlanID);
            return response.Data.Tables["SUPPORTELIGIBILITYCHECKFLAG"].Rows.Count > 0 &&
                   Convert.ToBoolean(response.Data.Tables["SUPPORTELIGIBILITYCHECKFLAG"].Rows[0][
                       "SupportsPatientEligibilityRequests"]);
        }

        /// <summary>
        /// ReadXml infers the tables from the markup. Malformed XML makes it throw, and the
        /// exception is not caught here.
        /// </summary>
        internal static DataSet FetchColumnData(string columns)
        {
            StringReader strrXMLSrc = new StringReader(columns);
            DataSet dsReturnDataset = new DataSet();
            dsReturnDataset.ReadXml(strrXMLSrc);
            return dsReturnDataset;
        }

        //Function to check if two columns are equal
        private static bool ColumnEqual(Object A, Object B)
        {
            //Compares two values to see if they are equal.  
            if (A == System.DBNull.Value && B == System.DBNull.Value) //  both are DBNull.Value
                return true;
            if (A == System.DBNull.Value || B == System.DBNull.Value ) //  only one is DBNull.Value
                return false;
            return (A.Equals(B));  // value type standard comparison
        }


        /// <summary>
        /// Copies rows whose FieldName is not DBNull into an empty clone of SourceTable, keeping a
        /// row only when its value differs from the last one kept. Filter is passed to Select as
        /// the sort expression, so only adjacent duplicates are dropped. Values A, A, B give two
        /// rows, while A, B, A give three.
        /// </summary>
        public static DataTable SelectDistinctNotNull(DataTable SourceTable, string FieldName, string Filter)
        {
            DataTable dt = SourceTable.Clone();
            DataRow[] rows = SourceTable.Select("", Filter);

            Object lastValue = null;
            foreach (DataRow dr in rows)
            {
                if (!Convert.IsDBNull(dr[FieldName]))
                {
                    if ((lastValue == null || !(ColumnEqual(lastValue, dr[FieldName]))))
                    {
                        DataRow drNew = dt.NewRow();
                        foreach (DataColumn col in dt.Columns)
                        {
                            drNew[col.ColumnName] = dr[col.ColumnName];
                        }
                        dt.Rows.Add(drNew);
                        lastValue = dr[FieldName];
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Status and XML are fixed at construction, while Text and RequestDate can be changed
        /// afterwards.
        /// </summary>
        internal class EligibilityCheckResult
        {
            public EligibilityStatus EligibilityStatus
            {
                get { return this._eligibilityStatus; }
            }

            public string XML
            {
                get { return this._xml; }
            }

            public string Text
            {
                get { return this._text; }
                set { this._text = value; }
            }

            public DateTime RequestDate
            {
                get { return this._requestDate; }
                set { this._requestDate = value; }
            }

            #region instance variables

            private EligibilityStatus _eligibilityStatus;
            private string _xml;
            private string _text;
            private DateTime _requestDate;

            #endregion

            internal EligibilityCheckResult(EligibilityStatus eligibilityStatus, string xml, string text, DateTime requestDate)
            {
                this._eligibilityStatus = eligibilityStatus;
                this._xml = xml;
                this._text = text;
                this._requestDate = requestDate;
            }
                
        }
    }
}
