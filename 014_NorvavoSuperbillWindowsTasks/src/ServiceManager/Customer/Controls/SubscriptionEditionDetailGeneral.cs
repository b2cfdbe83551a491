/*
 * A tab page for editing one subscription edition: name, description and flags sit at the top,
 * with a features grid below. The constructor docks a code-built GridBasic into the designer's
 * grid panel, and the three properties feed that grid its columns, rows and a lookup list. Set
 * ColumnConfiguration before SoftwareFeatureUsages, because the lookup binding needs that column
 * to exist.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.TabContent;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
	[ToolboxItem(false)]
	public partial class SubscriptionEditionDetailGeneral : UserControl, ITabContent
	{
		private DataView _data;
		private GridBasic _grid;
		private DataView _softwareFeatureUsageDV;
		private XmlElement _columnConfiguration;
		public XmlElement ColumnConfiguration
		{
			get
			{
				return _columnConfiguration;
			}
			set
			{
				_columnConfiguration = value;
				_grid.Columns = _columnConfiguration;
			}
		}

		public DataView SoftwareFeatureUsages
		{
			get { return _softwareFeatureUsageDV; }
			set
			{
				_softwareFeatureUsageDV = value;
				// If no SoftwareFeatureUsageID column exists yet, the view is only stored. Setting
				// the columns later does not bind it.
				GridBasic.ColumnData col = _grid.GetColumn("SoftwareFeatureUsageID");
				if (col != null)
				{
					col.DataSource = _softwareFeatureUsageDV;
					// The column shows each usage's Name but stores its SoftwareFeatureUsageID in
					// the row.
					col.DisplayMember = "Name";
					col.ValueMember = "SoftwareFeatureUsageID";
				}
			}
		}

		public DataView Data
		{
			get { return _data; }
			set
			{
				_data = value;
				_grid.DataSource = _data;
			}
		}

		public SubscriptionEditionDetailGeneral()
		{
			InitializeComponent();

			_grid = new GridBasic();
			_grid.Dock = DockStyle.Fill;
			_gridPanel.Controls.Add(_grid);			
		}
	}
}
