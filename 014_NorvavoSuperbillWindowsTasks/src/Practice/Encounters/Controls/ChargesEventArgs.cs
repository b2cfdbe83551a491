/*
 * Event-argument classes that carry values between the charges control and its event handlers. The
 * fee request is keyed by service date, procedure, modifier and diagnosis, and has further public
 * fields for anesthesia time, contract, RVU and base units. The other classes carry service-date
 * bounds, four diagnosis slots, a from-date for date-of-service validators, and a count of unique
 * diagnosis codes.
 */
#region Using Directives

using System;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public class FeeRequestEventArgs : EventArgs
    {
        #region Constructors

        public FeeRequestEventArgs(DateTime ServiceDT, int ProcedureID, string ProcedureModifier, int DiagnosisID)
        {
            this.serviceDT = ServiceDT;
            this.procedureID = ProcedureID;
            this.procedureModifier = ProcedureModifier;
            this.diagnosisID = DiagnosisID;
        }

        #endregion

        #region Class Fields

        public DateTime serviceDT;

        public int procedureID;
        public string procedureModifier;
        public int diagnosisID;
        public int AnesthesiaTimeInc;
        /// <summary>
        /// Starts at -1 rather than the int default of 0.
        /// </summary>
        public int ContractID = -1;
        public decimal RVU;
        public int BaseUnits;
        #endregion

        #region Methods

        /// <summary>
        /// Equality uses only the four constructor values and ignores AnesthesiaTimeInc,
        /// ContractID, RVU and BaseUnits. Two requests with the same key but different filled-in
        /// results are equal. String == compares modifiers by value, and two null modifiers match.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null) return false;

            // If the object has the same type.
            if (!(obj is FeeRequestEventArgs)) return false;

            FeeRequestEventArgs xobj = obj as FeeRequestEventArgs;
            return this.serviceDT == xobj.serviceDT
                && this.procedureID == xobj.procedureID
                && this.procedureModifier == xobj.procedureModifier
                && this.diagnosisID == xobj.diagnosisID;
        }

        /// <summary>
        /// Mixes the same four fields as Equals, so equal requests hash alike and can serve as
        /// dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 23 + this.serviceDT.GetHashCode();
            hash = hash * 23 + this.procedureID.GetHashCode();
            // A null procedureModifier contributes zero.
            hash = hash * 23 + (this.procedureModifier == null ? 0 : this.procedureModifier.GetHashCode());
            hash = hash * 23 + this.diagnosisID.GetHashCode();
            return hash;
        }

        #endregion
    }

    public class ServiceDatesRequestEventArgs : EventArgs
    {
        #region Fields
        /// <summary>
        /// Typed as object so either a date or DBNull fits. When no handler changes StartDT, the
        /// grid's date validation gets today from this default.
        /// </summary>
        public object StartDT = DateTime.Today;
        public object EndDT = DBNull.Value;
        #endregion
    }

    public class DiagnosesRequestEventArgs : EventArgs
    {
        #region Fields
        public object Diag1;
        public object Diag2;
        public object Diag3;
        public object Diag4;
        #endregion
    }

    public class ValidateDatesOfServiceEventArgs : EventArgs
    {
        #region Fields
        public object FromDate;
        #endregion
    }

    public class ShowOrHideOrphanDiagnosisCodesEventArgs : EventArgs
    {
        #region Fields
        public int UniqueDiagnosisCodesCount;
        #endregion
    }
}
