/*
 * Event data carrying an insurance policy ID and a patient case ID, both set in the constructor
 * and unchangeable from outside the class.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class ShowInsurancePolicyEventArgs : EventArgs
    {
        public int InsurancePolicyID { get; private set; }
        public int PatientCaseID { get; private set; }

        public ShowInsurancePolicyEventArgs(int insurancePolicyID, int patientCaseID)
        {
            InsurancePolicyID = insurancePolicyID;
            PatientCaseID = patientCaseID;
        }
    }
}
