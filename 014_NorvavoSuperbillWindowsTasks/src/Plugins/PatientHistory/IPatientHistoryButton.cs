/*
 * Contract for a button that is configured from an XML setup element and updated from a
 * DataRowView row.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    using System.Xml;
    using System.Data;

    internal interface IPatientHistoryButton
    {
        bool Enabled { get; set; }

        void ParseSetup(XmlElement setup);

        void UpdateState(DataRowView currentRow);
    }
}
