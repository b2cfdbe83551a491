/*
 * Combines a practice's e-statement settings with the statements vendor and transport it uses. The
 * settings are enrollment, send and test-mode switches, preferred print and electronic format ids,
 * login details with a verified flag, and notes. Vendor and transport each carry an id, a name and
 * notes, and the vendor also has an active flag.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Practice
{    
    public class PracticeEStatementInfo
    {        
        public int PracticeID { get; set; }

        public string PracticeName { get; set; }
        
        public bool EnrolledForEStatements { get; set; }
        
        public bool EStatementsSendEnabled { get; set; }
        
        public bool EStatementsSendInTestMode { get; set; }
        
        public int EStatementsPreferredPrintFormatId { get; set; }
        
        public int  EStatementsPreferredElectronicFormatId { get; set; }
        
        public string EStatementsLogin { get; set; }
        
        public string EStatementsPassword { get; set; }
        
        public bool EStatementsPasswordVerified { get; set; }
        
        public string EStatementsNotes { get; set; }
        
        public bool PracticeActive { get; set; }
        
        public int PatientStatementsVendorId { get; set; }
        
        public string VendorName { get; set; }
        
        public bool VendorActive { get; set; }
        
        public string VendorNotes { get; set; }
        
        public int PatientStatementsTransportId { get; set; }
        
        public string TransportName { get; set; }
        
        public string TransportType { get; set; }
        
        /// <summary>
        /// Transport parameters are carried as one XML string and are not parsed here, so reading a
        /// single parameter needs a separate XML parse.
        /// </summary>
        public string TransportParametersXml { get; set; }
        
        public string TransportNotes { get; set; }
    }
}
