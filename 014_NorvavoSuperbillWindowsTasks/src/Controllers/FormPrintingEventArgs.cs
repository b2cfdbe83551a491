/*
 * Carries the data for form-printing and document-printing events. FormPrintingEventDetails is the
 * shared base and holds the patient, claim type and replacement values. The claim subclass adds
 * nothing to it. The appointment subclass also stores dates, service location and provider, and
 * shifts the dates by an offset read from selection XML. FormPrintingEventArgs pairs such details
 * with a recipient and a form, while DocumentPrintingEventArgs reports progress as the current
 * document, the total and the batch ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Abstract base. The patient is fixed at construction, while ClaimType and ValuesToReplace can
    /// be set and start as 0 and null.
    /// </summary>
    public abstract class FormPrintingEventDetails
    {
        private string _patient;
        public string Patient
        {
            get { return _patient; }
        }

        public int ClaimType { get; set; }
        /// <summary>
        /// No dictionary is created here, so this stays null until a caller assigns one.
        /// </summary>
        public IDictionary<string, string> ValuesToReplace { get; set; }

        public FormPrintingEventDetails(string patient)
        {
            _patient = patient;
        }
    }

    public class FormPrintingEventClaimDetails : FormPrintingEventDetails
    {
        public FormPrintingEventClaimDetails(string patient) : base(patient)
        {            
        }
    }

    public class FormPrintingEventAppointmentDetails : FormPrintingEventDetails
    {
        private DateTime _startDate;
        public DateTime StartDate
        {
            get { return _startDate; }
        }

        private DateTime _endDate;
        public DateTime EndDate
        {
            get { return _endDate; }
        }

        private string _serviceLocation;
        public string ServiceLocation
        {
            get { return _serviceLocation; }
        }

        private string _providerName;
        public string ProviderName
        {
            get { return _providerName; }  
        }

        /// <summary>
        /// Leaves the patient empty, location and provider null, and both dates at
        /// DateTime.MinValue.
        /// </summary>
        public FormPrintingEventAppointmentDetails() : base("")
        { 
        
        }

        public FormPrintingEventAppointmentDetails(string patient, DateTime startDate, DateTime endDate,
            string serviceLocation, string providerName, string documentParametersXml)
            : base(patient)
        {
            // The dates are shifted before they are stored, so StartDate and EndDate report the
            // moved values, not the arguments.
            UpdateDates(ref startDate, ref endDate, documentParametersXml);
            _startDate = startDate;
            _endDate = endDate;
            _serviceLocation = serviceLocation;
            _providerName = providerName;
        }

        /// <summary>
        /// Moves both dates by the gap between the selection element's StartDate and
        /// OriginalStartDate attributes, which keeps the appointment length the same. If StartDate
        /// is three days after OriginalStartDate, start and end both move three days later. If
        /// OriginalStartDate is absent, nothing changes. The XML must parse and must contain a
        /// selection element.
        /// </summary>
        private void UpdateDates(ref DateTime startDate, ref DateTime endDate, string documentParametersXml)
        {
            DateTime originalStartDate;
            DateTime newStartDate;
            long ticksToAdd;

            //Get original and new Start dates for details
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(documentParametersXml);

            System.Xml.XmlAttribute origStartDateAttribute =
                xmlDocument.SelectSingleNode("//selection").Attributes["OriginalStartDate"];

            if (origStartDateAttribute != null)
            {
                // Convert.ToDateTime parses with the current culture, so the attribute values must
                // match that culture's date format.
                originalStartDate = Convert.ToDateTime(origStartDateAttribute.Value);
                newStartDate = Convert.ToDateTime(xmlDocument.SelectSingleNode("//selection").Attributes["StartDate"].Value);
                // This is negative when the new start is earlier, which moves both dates back.
                ticksToAdd = newStartDate.Ticks - originalStartDate.Ticks;
                startDate = startDate.AddTicks(ticksToAdd);
                endDate = endDate.AddTicks(ticksToAdd);
            }
        }
    }    

    public class FormPrintingEventArgs : EventArgs
    {
        private FormPrintingEventDetails _details;
        public FormPrintingEventDetails Details
        {
            get { return _details; }
        }

        private string _recipient;
        public string Recipient
        {
            get { return _recipient; }
        }

        private string _form;
        public string Form
        {
            get { return _form; }
        }

        public FormPrintingEventArgs(FormPrintingEventDetails details, string recipient, string form)
        {
            _details = details;
            _recipient = recipient;
            _form = form;
        }
    }

    public class DocumentPrintingEventArgs : EventArgs
    {
        private int _currentDocument;
        public int CurrentDocument
        {
            get { return _currentDocument; }
        }

        private int _totalDocuments;
        public int TotalDocuments
        {
            get { return _totalDocuments; }
        }

        private int _documentBatchID;
        public int DocumentBatchID
        {
            get { return _documentBatchID; }
        }

        public DocumentPrintingEventArgs(int currentDocument, int totalDocuments, int documentBatchID)
        {
            _currentDocument = currentDocument;
            _totalDocuments = totalDocuments;
            _documentBatchID = documentBatchID;
        }
    }
}
