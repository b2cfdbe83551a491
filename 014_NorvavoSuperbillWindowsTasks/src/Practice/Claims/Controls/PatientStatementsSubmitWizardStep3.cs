/*
 * Shows the wizard's patient list in a MultilineGrid bound to a DataTable, optionally with a find
 * bar above it. Searching, clearing and sorting all work on the table's DefaultView, so an active
 * filter and the chosen sort order combine. RefreshRows is called after each change to the view.
 * Column layout comes from an XML document assigned through GridSetupData. When the
 * statements-enhancements setting is off, that document is trimmed first and the find bar is left
 * out. FindControlStep3 raises a FindEventArgs carrying the chosen search topic and text, and the
 * topic's Data holds the column names to search.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Threading;
using System.Text;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Controllers;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// PatientStatementsSubmitWizardStep3 - used by the claim and patient statement processing wizards.
    /// </summary>
    public class PatientStatementsSubmitWizardStep3 : UserControl
    {
        #region Variables
        /// <summary>
        /// Main Grid for the dialog wizard step 3
        /// </summary>
        public MultilineGrid Grid;

        /// <summary>
        /// Set through GridSetupData; SetupGridData edits this same document object, so the
        /// caller's XML is changed in place.
        /// </summary>
        private XmlDocument _gridSetupData;
        #endregion

        #region Overrides / Constructors
        /// <summary>
        /// Set up a few things and construct the controls that make up the dialog
        /// </summary>
        public PatientStatementsSubmitWizardStep3()
        {
            Grid = new MultilineGrid {Dock = DockStyle.Fill};
            Grid.AfterSortChanged += this.GridOnAfterSortChanged;
            Grid.GridLineStyle = DataGridLineStyle.None;
            Grid.ShowCheckboxInHeader = true;
            // Created on every construction but added to the layout only when the enhancements
            // setting is on.
            var findControl = new FindControlStep3 {Dock = DockStyle.Fill, BorderStyle = BorderStyle.FixedSingle};
            // The selected topic's Data is the array of column names to search. The resulting
            // filter is applied to the default view, and RefreshRows makes the grid show the
            // filtered rows.
            findControl.OnFindNowClickedEvent += (sender, args) =>
            {
                var searchTopicKey = args.SearchTopicKey;
                var findString = (string[])searchTopicKey.Data;

                var filter = this.BuildFilter(args.Value, findString);
                this.DataSource.DefaultView.RowFilter = filter;
                this.Grid.RefreshRows();
            };
            // Clears only the row filter; any sort already set on the view is kept.
            findControl.ShowAllClicked += (sender, args) =>
            {
                this.DataSource.DefaultView.RowFilter = string.Empty;
                this.Grid.RefreshRows();
            };
            var panel = new TableLayoutPanel()
            {
                ColumnCount = 1,
                Dock = DockStyle.Fill,
                Name = "panelContainer",
                RowCount = 1,          
            };
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            if (CustomerSettingsController.IsSendStatementsEnhancementsEnabled)
            {
                // With two rows, the find control is added first and takes the top row, and the
                // grid added next fills the second row.
                panel.RowCount = 2;
                panel.Controls.Add(findControl);
            }
            panel.Controls.Add(Grid);
            panel.TabIndex = 0;
            Controls.Add(panel);
                                    
        }

        /// <summary>
        /// Returns an OR delimited value to use as the find in this 
        /// collection of text boxes
        /// ex: Name LIKE '%Bob%' OR Id LIKE '%Bob%'
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fieldNames"></param>
        /// <returns></returns>
        private string BuildFilter(string value, string[] fieldNames)
        {
            // Example: value "Bob" with fields PatientDisplayName and CollectionCategoryName gives
            // "PatientDisplayName LIKE '%Bob%' OR CollectionCategoryName LIKE '%Bob%' ".
            var returnValue = new StringBuilder();
            foreach (var fieldName in fieldNames)
            {
                returnValue.AppendFormat("{0} LIKE '%{1}%' OR ", fieldName, EscapeFilterValue(value));
            }
            // Drops the last three characters, "OR ", of the final separator, leaving a trailing
            // space that the filter expression ignores.
            return returnValue.ToString(0, returnValue.Length - 3);
        }

        /// <summary>
        /// Escapes quotes and LIKE wildcards so the search text is matched literally.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Null or empty text is returned unchanged; AppendFormat writes null as nothing, so
            // the pattern becomes '%%'.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var escaped = new StringBuilder(value.Length);
            foreach (var character in value)
            {
                // A single quote is doubled so it stays inside the quoted literal. Wildcards and
                // brackets are wrapped in brackets so they match literally; for example, "O'Brien
                // 50%" becomes "O''Brien 50[%]".
                switch (character)
                {
                    case '\'':
                        escaped.Append("''");
                        break;
                    case '*':
                    case '%':
                    case '[':
                    case ']':
                        escaped.Append('[').Append(character).Append(']');
                        break;
                    default:
                        escaped.Append(character);
                        break;
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Mirrors the grid's chosen column and order onto the default view's Sort, so sorting and
        /// the find filter apply to the same view.
        /// </summary>
        private void GridOnAfterSortChanged(object sender, SortEventArgs args)
        {
            var current = this.DataSource.DefaultView;
            current.Sort = this.Grid.SortedColumn + " " + Grid.SortOrder;
            this.Grid.RefreshRows();
        }

        #endregion Overrides / Constructors

        public XmlDocument GridSetupData
        {
            get
            {
                return this._gridSetupData;
            }
            set
            {
                // Each assignment re-runs SetupGridData on the new document before the grid gets
                // its columns.
                this._gridSetupData = value;
                SetupGridData();
            }
        }

        private void SetupGridData()
        {
            // Takes the first columns element under a grid element anywhere in the document; if
            // none is found, null is passed on to Grid.Columns.
            var columns = this._gridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
            if (!CustomerSettingsController.IsSendStatementsEnhancementsEnabled && columns != null && columns.HasChildNodes)
            {
                XmlNode removeNode = null;

                foreach (XmlNode column in columns.ChildNodes)
                {
                    var attributes = column.Attributes;
                    if (attributes != null)
                    {
                        // Only the last matching column is kept for removal. It is removed after
                        // the loop rather than during it, so that ChildNodes is not changed while
                        // it is being enumerated.
                        if (attributes["field"].Value == "CollectionCategoryName")
                        {
                            removeNode = column;
                        }
                        // With the enhancements setting off, the sortable attribute is stripped
                        // from every column, not just the removed one.
                        var attribute = attributes["sortable"];
                        attributes.Remove(attribute);
                    }
                }

                if (removeNode != null)
                {
                    columns.RemoveChild(removeNode);
                }
            }

            Grid.Columns = columns;
        }

        /// <summary>
        /// Returns null when the grid has no data table yet; otherwise returns the currency manager
        /// that this control's BindingContext keeps for the table.
        /// </summary>
        public CurrencyManager GridBindingManager
        {
            get
            {
                DataTable dataSource = this.DataSource;
                if (dataSource == null)
                {
                    return null;
                }

                return this.BindingContext[dataSource] as CurrencyManager;
            }
        }

        private DataTable DataSource
        {
            get
            {
                // The grid's data source must be a DataTable; any other type makes this cast
                // throw.
                return (DataTable)(Grid).DataSource;
            }
        }
    }

    #region Find Controller

    /// <summary>
    /// Find control for the patient list of the statement wizard.
    /// </summary>
    internal class FindControlStep3 : FindControl
    {
        #region Private Events
        private EventHandler<FindEventArgs> _OnFindNowClickedEvent;
        #endregion Private Events

        #region Public events
        /// <summary>
        /// Custom add and remove accessors that update the backing delegate without a lock.
        /// </summary>
        public event EventHandler<FindEventArgs> OnFindNowClickedEvent
        {
            add
            {
                EventHandler<FindEventArgs> findEvent;
                EventHandler<FindEventArgs> exchangeFindEvent = _OnFindNowClickedEvent;
                do
                {
                    findEvent = exchangeFindEvent;
                    var findEvent2 = (EventHandler<FindEventArgs>)Delegate.Combine(findEvent, value);
                    // CompareExchange returns the value it found. If that differs from the value
                    // read, another thread changed the list in between, so the loop retries from
                    // the new value.
                    exchangeFindEvent = System.Threading.Interlocked.CompareExchange(ref _OnFindNowClickedEvent,
                        findEvent2, findEvent);
                } while (exchangeFindEvent != findEvent);
            }
            remove
            {
                EventHandler<FindEventArgs> findEvent;
                EventHandler<FindEventArgs> exchangeFindEvent = _OnFindNowClickedEvent;
                do
                {
                    findEvent = exchangeFindEvent;
                    var findEvent2 = (EventHandler<FindEventArgs>)Delegate.Remove(findEvent, value);
                    exchangeFindEvent = System.Threading.Interlocked.CompareExchange(ref _OnFindNowClickedEvent,
                        findEvent2, findEvent);
                } while (exchangeFindEvent != findEvent);
            }
        }
        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public FindControlStep3()
        {
            // Each topic's Data array holds the column names that BuildFilter searches. "All
            // Fields" covers both columns, so one search ORs across them.
            var searchTopics = new[]
                                  {
                                      new SearchTopic(@"All Fields", new string[] { "PatientDisplayName", "CollectionCategoryName" }),
                                      new SearchTopic(@"Name", new[] { "PatientDisplayName" }),
                                      new SearchTopic(@"Collection Category", new[] { "CollectionCategoryName" })
                                  };
            this.SetSearchTopics(searchTopics);
            _defaultFindText = "Type a name or collection category to find";
            this.ToggleLookForText(false);
        }
        #endregion Public Methods

        #region Override Methods
        /// <summary>
        /// Raised only when there are subscribers, and carries the selected topic and the current
        /// search text.
        /// </summary>
        protected override void OnFindNowClicked()
        {
            if (_OnFindNowClickedEvent != null)
            {
                var findArgs = new FindEventArgs
                                   {
                                     SearchTopicKey = this.SearchTopic,
                                     Value = this.SearchText
                                   };
                _OnFindNowClickedEvent(this, findArgs);
            }
        }
        #endregion Override Methods



    }

    internal class FindEventArgs : EventArgs
    {
        #region Public Properties
        public SearchTopic SearchTopicKey { get; set; }
        public string Value { get; set; }
        #endregion Public Properties

    }

    #endregion Find Controller

}
