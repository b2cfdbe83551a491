/*
 * Read-only holder for one report's parameter XML, name, configuration and partition IDs, path,
 * permission, report IDs and task name, all fixed by the constructor.
 */
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    public class ReportParameterValues
    {
        private XmlDocument _xml;
        private string _name;
        private int _reportConfigID;
        private int _reportPartitionID;
        private string _path;
        private string _permission;
        private int _reportId;
        private string _taskName;

        /// <summary>
        /// The argument order differs from the field order: v3ReportId comes before taskName and
        /// reportId, so positional callers must match it. taskName fills both the _taskName field
        /// and the TaskName property.
        /// </summary>
        public ReportParameterValues(XmlDocument xml, string name, int reportConfigID,
            int reportPartitionID, string path, string permission, int v3ReportId, string taskName, int reportId)
        {
            _xml = xml;
            _name = name;
            _reportConfigID = reportConfigID;
            _reportPartitionID = reportPartitionID;
            _path = path;
            _permission = permission;
            _taskName = taskName;
            _reportId = reportId;
            this.V3ReportId = v3ReportId;
            this.TaskName = taskName;
        }

        public XmlDocument Xml
        {
            get { return _xml; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int ReportConfigID
        {
            get { return _reportConfigID; }
        }

        public int ReportPartitionID
        {
            get { return _reportPartitionID; }
        }

        public string Path
        {
            get { return _path; }
        }

        public string Permission
        {
            get { return _permission; }
        }

        public int ReportId
        {
            get { return _reportId; }
        }

        /// <summary>
        /// Both auto-properties have private setters and are assigned only in the constructor.
        /// </summary>
        public int V3ReportId
        {
            get;
            private set;
        }

        public string TaskName
        {
            get;
            private set;
        }
    }
}
