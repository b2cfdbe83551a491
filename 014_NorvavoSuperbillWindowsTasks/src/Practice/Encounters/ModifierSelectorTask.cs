/*
 * A paged browser for choosing one procedure modifier. The constructor sets "All" as the reset
 * query and resets the criteria. It then configures the browser with 20-row pages, named column
 * definitions, modifier search topics, an OK button plus grid double-click and a Cancel button,
 * and loads the first page. Data comes from the practice broker's modifier search with
 * CurrentCriteria. OK records the current row and closes, and unload reports that row.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	/// <summary>
	/// Provides search facilities to select a procedure modifier
	/// </summary>
	[TaskName("Modifier Selector")]
	public class ModifierSelectorTask : BaseBrowserTaskController
	{
		private const int _PAGE_SIZE_ = 20;
		
		public ModifierSelectorTask()
			: base()
		{
			ResetSearchQuery	= "All";

			ResetSearchCriteria();

			InitBrowser();
			PopulateBrowser();

			this.SetTitle("Select Procedure Modifier");
		}

		private void InitBrowser()
		{
			base.PageSize = _PAGE_SIZE_;
			base.ShowAllShortcutDefault = true;

			ColumnDefinitionsName		= "Modifier Selector";

			// add a OK button
			_okButton = new Button();
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(Event_OK);
			_browser.AddButton(_okButton);

			// hook up double-click for OK
			_browser.Grid.DoubleClick += new EventHandler(Event_OK);
			base.SetSearchTopics(typeof(ModifierSearchQueryDomain));

			base.AddButtons(BrowserButtons.Cancel);
		}

		#region Database Methods

		protected override QueryServiceResponse PopulateSummaryData()
		{
			IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
			return broker.GetProcedureModifiersSearch(CurrentCriteria);
		}
		#endregion
		
		// DataRowView of the selected modifier
		private DataRowView _result;

		/// <summary>
		/// Returns silently with no current position. It warns if the current item is not a
		/// DataRowView.
		/// </summary>
		private void Event_OK(object sender, EventArgs e)
		{
			if(_bindingManager.Position < 0)
			{
				return;
			}

			DataRowView Row = _bindingManager.Current as DataRowView;		

			if(Row == null)
			{
				MessageBox.Show("Please make sure an item is selected before clicking OK");
				return;
			}

			_result = Row;
			this.Close();
		}

		protected override void OnUnload()
		{
			// Success is true only when OK chose a row. Cancel or closing otherwise yields false
			// with a null row.
			DataRowViewResultObject ResultObj = new DataRowViewResultObject(_result != null, _result);
			base.OnResult(ResultObj);
			base.OnUnload ();
		}
	}
}
