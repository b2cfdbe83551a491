/*
 * Turns the attorney browser into a picker with OK and Cancel buttons. The base constructor's
 * virtual InitBrowser call runs the override here, which calls the base with selector set to true,
 * so only the New button is added there and Edit and Delete are left out. A newly created attorney
 * row goes through a name check before the base class handles it.
 */
using System.Windows.Forms;
using System.Data;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.XPath;

using Norvavo.Windows.Tasks;


using Norvavo.Superbill;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
	/// <summary>Browser for selecting attorney.</summary>
	[TaskName( "Attorney Selector" )]
	public class AttorneySelectorTask : AttorneyBrowserTask, ISelectorBrowser
	{
		private const string SHORTCUT_NAME = "Attorney";
		#region Constructor
		public AttorneySelectorTask() : base()
		{
		}
		#endregion

		#region Method to initialize browser properties. Override(s) too.

		/// <summary>Configures a browser for use.</summary>
		protected override void InitBrowser()
		{
			AddButtons( BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME );
			base.InitBrowser( true );
		}
		#endregion

        protected override void OnProcessNewObject(DataRowView newObjectRow)
        {
            // Runs on the new row's view before the base class processes the new object.
            DataHelper.EnsureNameAvailable(newObjectRow.DataView);
            base.OnProcessNewObject(newObjectRow);
        }
	}
}
