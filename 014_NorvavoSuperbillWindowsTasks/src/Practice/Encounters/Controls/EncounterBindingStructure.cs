using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// The design-time data source of the general view's CMS-1500 fields: an empty table with the
    /// column the orphan diagnosis editor binds to, so the binding holds until the real one
    /// replaces it.
    /// </summary>
    internal class EncounterBindingStructure
    {
        private readonly DataTable _cms1500 = new DataTable("CMS1500");

        public EncounterBindingStructure()
        {
            _cms1500.Columns.Add("OrphanDiagnosis3", typeof(object));
        }

        public DataTable CMS1500DataSource
        {
            get { return _cms1500; }
        }
    }
}
