/*
 * Shows a patient's journal notes from a DataTable as a stack of entries, each with a title, a
 * hide/restore link, a body and a divider, below a multiline box for typing a new note. The
 * control sizes itself and its parent to fit. Setting DataSource, clicking the 'Show Hidden Notes'
 * button, or clicking a note's link all lead to RenderUI. RenderUI disposes the previous note
 * controls and builds one SectionEntry per shown row into _Sections, which OnResize then reads to
 * size titles, dividers, the panel and the control. EndEdit turns the text box contents into a new
 * row of the same table, using the columns NoteMessage, SoftwareApplicationID, UserName, PatientID
 * and Hidden, while rendering also reads CreatedDate.
 */
namespace Norvavo.Windows.Forms {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Norvavo.Data.Records;
    
    public class JournalNotes : Control {
        #region constants
        private const string _AddNewNote_ = "Add a New Note";
        private const string _ShowHiddenNotes_ = "Show Hidden Notes";
        /// <summary>
        /// Top of the new-note text box; the note panel sits 5 px below the box, so with the 58 px
        /// box it starts at y = 25 + 58 + 5 = 88.
        /// </summary>
        private const int _NewNoteTextBoxVertOffset = 25;
        private const int _HorOffset = 5;
        #endregion

        #region members
        private Label _lblTop;
        private Button _btnShowHiddenNotes;
        private TextBox _edtNewNote;
        private FlowLayoutPanel _pnlFlow;

        private bool _Autosize = true;
        private string _UserName = "";
        /// <summary>
        /// The rows that get rendered and the table EndEdit appends to; assigned only through
        /// DataSource.
        /// </summary>
        private System.Data.DataTable _Table;
        private int _patientID = -1;
        private bool _showButton;
        private bool _showHideNoteLink;
        /// <summary>
        /// Once true, rows whose Hidden is set are rendered and counted in the height too; only the
        /// Show Hidden Notes button sets it, and nothing in this class sets it back.
        /// </summary>
        private bool _displayHiddenNotes;
        /// <summary>
        /// One entry per rendered note, in row order; rebuilt by RenderUI, searched by the link
        /// handler to map a clicked link back to its row, and walked by OnResize for sizing.
        /// </summary>
        private List<SectionEntry> _Sections = new List<SectionEntry>();
        /// <summary>
        /// Written into SoftwareApplicationID of each row EndEdit adds.
        /// </summary>
        private Char _application = 'B';

        #endregion

        public JournalNotes() {
            InitUILayout();
        }

        #region properties

        [DefaultValue(true), Description("Controls the autosize behavior")]
        public bool Autosize {
            get { return _Autosize; }
            set { _Autosize = value; }
        }

        [Description("Defines the Data Source")]
        public System.Data.DataTable DataSource {
            get { return _Table; }
            // Only assigning the table triggers a rebuild; rows added to it later, including by
            // EndEdit, appear at the next assignment or rebuild.
            set {
                _Table = value;
                RenderUI();
            }
        }
        [Description("Defines the User Name that currently logged in the app")]
        public string UserName {
            get { return _UserName; }
            // The heading embeds the time at the moment of assignment and is not refreshed
            // afterwards; an empty name restores the plain heading.
            set {
                _UserName = value;
                if (_UserName.Length > 0)
                    _lblTop.Text = String.Format("Add a New Note by {0} on {1}",
                        _UserName, FormatDateTime(DateTime.Now));
                else
                    _lblTop.Text = _AddNewNote_;

            }
        }
        [DefaultValue(-1), Description("Patient ID")]
        public int PatientID {
            get { return _patientID; }
            set { _patientID = value; }
        }
        
        [Description("Controls visibility of the 'Show Hidden Notes' button"), DefaultValue(typeof(Boolean), "false")]
        public bool ShowHiddenNotesButtonVisible {
            get { return _showButton; }
            // The getter returns the stored flag rather than the button's Visible, which reads
            // false whenever the button is not on screen, e.g. before the control is shown.
            set {
                _btnShowHiddenNotes.Visible = _showButton = value; 
            }
        }
        [DefaultValue(typeof(Boolean), "false"), Description("Controls TAB stop of the 'Show Hidden Notes' button")]
        public bool ShowHiddenNotesButtonSelectable {
            get { return _btnShowHiddenNotes.TabStop; }
            set {
                _btnShowHiddenNotes.TabStop = value;
            }
        }
        [DefaultValue(typeof(Boolean), "false"), Description("Controls visibility of the 'Hide Note' Link")]
        public bool ShowHideNoteLink {
            get { return _showHideNoteLink; }
            set { 
                // Read only when RenderUI creates links, so a change shows at the next rebuild.
                _showHideNoteLink = value;
            }
        }
        public Char ApplicationType {
            get { return _application; }
            set { _application = value; }
        }
        #endregion

        /// <summary>
        /// Requires DataSource to be set. Whitespace-only input adds nothing. Other text is stored
        /// untrimmed, with 'Unknown User' when no name is set and Hidden set to 0. The text box is
        /// not cleared and the list is not rebuilt here.
        /// </summary>
        public void EndEdit() {
            DataRow nextrow = _Table.NewRow();
            if (_edtNewNote.Text.Trim().Length > 0) {
                nextrow["NoteMessage"] = _edtNewNote.Text;
                nextrow["SoftwareApplicationID"] = _application;
                nextrow["UserName"] = (UserName.Length == 0) ? "Unknown User" : UserName;
                nextrow["PatientID"] = _patientID;
                nextrow["Hidden"] = 0;
                _Table.Rows.Add(nextrow);
            }
        }
        #region methods

        /// <summary>
        /// Lays out the fixed children against the default 200 x 100 size; anchors and OnResize
        /// keep them fitted later, e.g. the button starts at x = 200 - 115 = 85.
        /// </summary>
        private void InitUILayout()
        {
            TabStop = false;
            Size = new Size(200, 100);
            _lblTop = new Label();
            _lblTop.Location = new Point(0, 8);
            _lblTop.AutoSize = true;
            _lblTop.Text = _AddNewNote_;
            _btnShowHiddenNotes = new Button();
            _btnShowHiddenNotes.Text = _ShowHiddenNotes_;
            _btnShowHiddenNotes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _btnShowHiddenNotes.Size = new Size(115, 20);
            _btnShowHiddenNotes.Location = new Point(Size.Width - _btnShowHiddenNotes.Size.Width, 5);
            _btnShowHiddenNotes.FlatStyle = FlatStyle.Flat;
            _btnShowHiddenNotes.Visible = _showButton;
            _btnShowHiddenNotes.TabStop = false;
            _btnShowHiddenNotes.Click += new EventHandler(_btnShowHiddenNotes_Click);

            _edtNewNote = new TextBox();
            _edtNewNote.Multiline = true;
            _edtNewNote.Size = new Size(Size.Width, 58);
            _edtNewNote.Location = new Point(0, _NewNoteTextBoxVertOffset);
            _edtNewNote.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            _pnlFlow = new FlowLayoutPanel();
            _pnlFlow.Margin = new Padding(0);
            _pnlFlow.Location = new Point(0, (_edtNewNote.Location.Y + _edtNewNote.Size.Height + 5));
            _pnlFlow.Size = new Size(Width, 100);
            _pnlFlow.BorderStyle = BorderStyle.FixedSingle;
            _pnlFlow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _pnlFlow.BackColor = System.Drawing.Color.FromArgb(245, 245, 245);
            _pnlFlow.FlowDirection = FlowDirection.TopDown;
            _pnlFlow.WrapContents = false;
            _pnlFlow.AutoSize = false;

            Controls.Add(_lblTop);
            Controls.Add(_btnShowHiddenNotes);
            Controls.Add(_edtNewNote);
            Controls.Add(_pnlFlow);
            // The heading goes behind and the right-anchored button in front, so the button stays
            // on top where the two overlap on a narrow control.
            _lblTop.SendToBack();
            _btnShowHiddenNotes.BringToFront();

        }
        private void _btnShowHiddenNotes_Click(object sender, EventArgs e)
        {
            _displayHiddenNotes = true;
            RenderUI();
        }
        private void RenderUI() {
            RenderUI(true);
        }
        /// <summary>
        /// Rebuilds the note list inside a suspended layout that the finally block always resumes.
        /// Each row must hold a bool in Hidden, a DateTime in CreatedDate, and UserName and
        /// NoteMessage values. An unset or empty table leaves the panel hidden and skips the resize
        /// pass.
        /// </summary>
        private void RenderUI(bool fullRender) {
            SuspendLayout();
            try {
                if (fullRender)
                    ClearUI();
                // Shown again only when at least one row exists; OnResize sizes the panel only
                // while it is visible.
                _pnlFlow.Hide();
                if (DataSource != null) {
                    if (DataSource.Rows.Count > 0) {
                        foreach (DataRow dataRecord in DataSource.Rows) {
                            // Skip Hidden Notes
                            if ((!(bool)dataRecord["Hidden"]) || _displayHiddenNotes) {
                                Label notetitle;
                                LinkLabel notelink;
                                Label notebody;
                                Panel pnlLine;
                                if (fullRender) {
                                    notetitle = new Label();
                                    notelink = new LinkLabel();
                                    notebody = new Label();
                                    pnlLine = new Panel();
                                }
                                else {
                                    notetitle = new Label();
                                    notelink = new LinkLabel();
                                    notebody = new Label();
                                    pnlLine = new Panel();
                                }

                                StringBuilder strbuff = new StringBuilder("Note by ");
                                strbuff.Append(dataRecord["UserName"]);
                                strbuff.Append(" on ");
                                strbuff.Append(FormatDateTime((DateTime)dataRecord["CreatedDate"]));
                                notetitle.Text = strbuff.ToString();
                                // Provisional width; OnResize recomputes it as panel width minus
                                // the link's auto-sized width minus 15.
                                notetitle.Size = new Size(_pnlFlow.Width - notelink.Width - 20, 15);

                                notebody.Margin = new Padding(30, 5, 5, 0);
                                notebody.AutoSize = true;
                                notebody.Text = dataRecord["NoteMessage"].ToString();

                                notelink.AutoSize = true;
                                // Every rebuild creates fresh links, so each link gets the handler
                                // exactly once.
                                notelink.LinkClicked += new LinkLabelLinkClickedEventHandler(lblLink_Click);
                                notelink.Visible = _showHideNoteLink;
                                _pnlFlow.SetFlowBreak(notelink, true);

                                pnlLine.BorderStyle = BorderStyle.FixedSingle;
                                pnlLine.Height = 1;
                                pnlLine.Location = new Point(0, notebody.Top + notebody.Height + 1);
                                pnlLine.Margin = new Padding(0, 0, 0, 5);

                                _pnlFlow.Controls.Add(notetitle);
                                _pnlFlow.Controls.Add(notelink);
                                _pnlFlow.Controls.Add(notebody);
                                _pnlFlow.Controls.Add(pnlLine);
                                // Entries are added in row order, which lets lblLink_Click find,
                                // by index, the note that moves into a hidden note's place.
                                SectionEntry entry = new SectionEntry(dataRecord, notetitle, notebody, notelink, pnlLine);
                                _Sections.Add(entry);
                                // A row already hidden, shown only because hidden notes are
                                // displayed, gets a Restore link; every other row gets Hide.
                                if ((bool)dataRecord["Hidden"]) {
                                    entry.SetLink(LinkState.Restored);
                                }
                                else {
                                    entry.SetLink(LinkState.Normal);
                                }
                            }
                        }
                        _pnlFlow.Show();
                        // make sure that post-relayout processing (sizing, etc.) is done
                        this.OnResize(EventArgs.Empty);
                    }
                }

            }
            finally {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Toggles Hidden on the row behind the clicked link, rebuilds after this handler returns,
        /// then moves focus. If the row is still shown, focus goes to its new link. Otherwise it
        /// goes to the link now at the same position: hiding note 2 of 3 focuses the former note 3,
        /// while hiding note 3 leaves index 2 out of range, so only the control itself is selected.
        /// </summary>
        private void lblLink_Click(object sender, LinkLabelLinkClickedEventArgs e) {
            SectionEntry entry = null;
            foreach (var sec in _Sections) {
                if (sec.lblLink == sender) {
                    entry = sec;
                    break;
                }
            }
            if (entry != null) {
                entry.row["Hidden"] = !((bool)entry.row["Hidden"]);
                // Row and index are captured now because RenderUI replaces every SectionEntry
                // before the deferred code runs.
                DataRow row = entry.row;
                int index = _Sections.IndexOf(entry);
                // The rebuild runs after the link's handler returns, since it replaces the link.
                BeginInvoke((MethodInvoker)delegate {
                    RenderUI();
                    Select();
                    if (!(bool)row["Hidden"] || this._displayHiddenNotes) {
                        foreach (var sec in _Sections) {
                            if (sec.row == row) {
                                sec.lblLink.Select();
                                break;
                            }
                        }
                    }
                    else if (index >= 0 && index < _Sections.Count) {
                        _Sections[index].lblLink.Select();
                    }
                });
            }
        }
        /// <summary>
        /// Copies the children first, then empties the panel and disposes each old control,
        /// swallowing any exception. _Sections is cleared so no entry still points at a disposed
        /// control.
        /// </summary>
        private void ClearUI() {
            List<Control> dieList = new List<Control>();
            foreach (Control ctrl in _pnlFlow.Controls)
                dieList.Add(ctrl);
            _pnlFlow.Controls.Clear();
            try {
                foreach (Control diectrl in dieList)
                    diectrl.Dispose();
            }
            catch { }
            _Sections.Clear();

        }

        /// <summary>
        /// Short date, then ' (Today)' when the date is the current day, then short time; both
        /// parts follow the current culture.
        /// </summary>
        private string FormatDateTime(DateTime dt) {
            StringBuilder str = new StringBuilder();
            str.Append(dt.ToShortDateString());
            if (dt.Date == DateTime.Today) {
                str.Append(" (Today)");
            }
            str.Append(" " + dt.ToShortTimeString());
            return str.ToString();
        }
        /// <summary>
        /// Stretches the text box and panel to the control's width and pins the button 5 px down at
        /// the right edge. Each shown note adds its title and body heights plus 31, so two notes
        /// with 15 px titles and 13 px bodies give a 118 px panel, and the control becomes 118 + 58
        /// + heading height + 15. Without a visible panel the height is fixed at 85.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            if (_edtNewNote != null) {
                _edtNewNote.Width = Width;
            }
            if (_btnShowHiddenNotes != null) {
                _btnShowHiddenNotes.Location = new Point(Width - _btnShowHiddenNotes.Width, 5);
            }
            if (_pnlFlow != null && _pnlFlow.Visible) {
                int iHeight = 0;
                _pnlFlow.Width = Width;
                foreach (SectionEntry entry in _Sections) {
                    entry.lblTitle.Width = _pnlFlow.Width - entry.lblLink.Width - 15;
                    // The last note gets no divider; every other divider spans the full panel
                    // width.
                    if (entry == _Sections[_Sections.Count - 1]) {
                        entry.pnlLine.Hide();
                    }
                    else {
                        entry.pnlLine.Width = _pnlFlow.Width;
                    }
                    if (!(bool)entry.row["Hidden"] || this._displayHiddenNotes)
                        iHeight += entry.lblTitle.Height + entry.lblBody.Height + 19 + 12;
                }
                _pnlFlow.Height = iHeight;
                this.Height = _pnlFlow.Height + _edtNewNote.Height + _lblTop.Height + 15;
            }
            else {
                this.Height = 85;
            }

            // The control also resizes its parent, taking the parent's width minus 2 and setting
            // the parent's height to its own plus 18.
            if (Parent != null) {
                Width = Parent.Width -2;
                Parent.Height = Height + 18;
                
            }
        }
        #endregion
    }

    /// <summary>
    /// Ties one rendered row to its title, body, link and divider, so handlers and sizing can go
    /// from a control back to the row.
    /// </summary>
    internal class SectionEntry
    {
        public Label lblTitle = null;
        public Label lblBody = null;
        public LinkLabel lblLink = null;
        public Panel pnlLine = null;
        private LinkState _state;
        public DataRow row;

        public SectionEntry(DataRow data, Label Title, Label Body, LinkLabel Link, Panel Line)
        {
            row = data;
            lblTitle = Title;
            lblBody = Body;
            lblLink = Link;
            pnlLine = Line;
        }
        /// <summary>
        /// Sets the caption for the state and limits the clickable part to the text inside the
        /// parentheses: '(Hide Note)' has 11 characters, so LinkArea(1, 9) covers 'Hide Note'.
        /// </summary>
        public void SetLink(LinkState state) {
            _state = state;
            switch (_state) {
                case LinkState.Normal:
                    lblLink.Text = "(Hide Note)";
                    break;
                case LinkState.Restored:
                    lblLink.Text = "(Restore Note)";
                    break;
            }
            lblLink.LinkArea = new LinkArea(1, lblLink.Text.Length - 2);
        }
    }
}
