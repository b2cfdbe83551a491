/*
 * A UserControl that turns X12 835 remittance XML into readable HTML, with a fixed explanatory
 * header above it. Assigning Data loads an XSLT from an embedded resource, gives it and a freshly
 * parsed copy of the XML to a GenericHtmlControl, and renders the result. The constructor has to
 * run InitializeComponent before it adds the HTML control, because _panel is only created there.
 * Print opens a print preview and sends any exception to ExceptionHandler.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using System.Xml;
using DockStyle = System.Windows.Forms.DockStyle;
using WFControl = System.Windows.Forms.Control;
using Norvavo.Superbill.Windows.Tasks;
using System.Reflection;
using Norvavo.Superbill.Windows.Tasks.Data;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class ReceivePaymentERAErrors: UserControl
    {
        protected internal GenericHtmlControl _htmlFileContents;


        private XmlDocument _data = null;
        public XmlDocument Data
        {
            get { return _data; }
            set
            {
                _data = value;
                if (_data != null)
                {
                    // Rendering runs on each non-null assignment; assigning null only clears the
                    // field and leaves the last render on screen.
                    x12_835ConvertAndRender(_data.OuterXml);
                }
            }
        }



        private void x12_835ConvertAndRender(string xml)
        {
            // A null result skips rendering entirely and raises no error.
            XmlDocument xslt = LoadDocumentFromResource(this.GetType(), "X12_835ToReadableERA.xslt");
            if (xslt != null)
            {
                XmlDocument data = new XmlDocument();
                // The XML is re-parsed from OuterXml, so the HTML control gets its own document,
                // separate from _data.
                data.LoadXml(xml);
                _htmlFileContents.TransformSource = xslt;
                _htmlFileContents.TransformData = data;
                _htmlFileContents.RenderWithFilter(_htmlFileContents.GetRenderFilterHandler());
            }
        }

        private static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            XmlDocument xmlSchema = null;
            try
            {
                Assembly curAssembly = Assembly.GetCallingAssembly();

                // The resource name comes from the type's namespace with "Controls" replaced by
                // "Data." and the file name appended, e.g. ...Practice.Claims.Controls becomes
                // ...Practice.Claims.Data.X12_835ToReadableERA.xslt; the lookup uses
                // this.GetType(), so a subclass in another namespace looks elsewhere.
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(curAssembly.GetManifestResourceStream(type.Namespace.Replace("Controls", "Data.") + name));
                xmlSchema = new XmlDocument();
                xmlSchema.Load(reader);
            }
            catch
            {
            }
            return xmlSchema;
        }




        /// <summary>
        /// Constructor
        /// </summary>
        public ReceivePaymentERAErrors()
        {
            InitializeComponent();

            // Add GenericHtmlControl because UserControl has no Microsoft HTML Browser Control
            this._htmlFileContents = new GenericHtmlControl();
            this._htmlFileContents.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._htmlFileContents.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // IMPORTANT. DO NOT CHANGE 
            this._panel.Controls.Add(this._htmlFileContents);

        }

        public void Print()
        {
            try
            {
                this._htmlFileContents.PrintPreview();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ExceptionHandler.ActivityTopic.Printing, ex);
            }
        }

        // UI controls
        private System.Windows.Forms.Label _ERAHeaderLabel;
        /// <summary>
        /// These three are created inline, so they already exist when InitializeComponent
        /// configures them; the other labels and panels are created inside it.
        /// </summary>
        private System.Windows.Forms.Label _separatorLabel = new System.Windows.Forms.Label();
        private System.Windows.Forms.Panel _separatorPanel;
        private System.Windows.Forms.Panel _headerPanel = new System.Windows.Forms.Panel();
        private System.Windows.Forms.Label _headerLabel = new System.Windows.Forms.Label();
        /// <summary>
        /// InitializeComponent adds this Fill-docked panel first, then the separator and header
        /// panels. Because docking is applied in reverse add order, the header sits at the top, the
        /// separator below it, and this panel takes the rest.
        /// </summary>
        private System.Windows.Forms.Panel _panel;

        /// <summary>
        /// Shown in the 80-pixel header panel with AutoSize off, so it wraps within the control's
        /// width.
        /// </summary>
        private const string HEADER_LABEL_TEXT = "There were errors in posting a new payment from your " +
                "electronic remittance advice report.  The system has posted as much as possible, the errors " +
                "are highlighted below.  To view general information about your new draft payment, click the " +
                "General tab.  To post the remaining unapplied amount of the payment manually, click the Apply tab.";

        

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes components only on an explicit Dispose and not during finalization, then
            // lets the base class release the child controls.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }



        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._ERAHeaderLabel = new System.Windows.Forms.Label();
            this._separatorPanel = new System.Windows.Forms.Panel();
            this._panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            // header panel contains label telling user about errors
            System.Windows.Forms.Padding wrapPadding = new System.Windows.Forms.Padding(5);
            wrapPadding.Top = 10;
            this._headerLabel.Text = HEADER_LABEL_TEXT;
            this._headerLabel.AutoSize = false;     // For Wrap Text
            this._headerLabel.Dock = DockStyle.Fill;            
            this._headerLabel.Padding = wrapPadding;
            this._headerPanel.Height = 80;     // space big enough for two lines of text
            this._headerPanel.Dock = DockStyle.Top;     // bottom line of text will appear directly above panel below
            this._headerPanel.Controls.Add(_headerLabel);

            // separator panel contains label telling user output is the ERA
            this._ERAHeaderLabel.Location = new System.Drawing.Point(5, 0);
            this._ERAHeaderLabel.Name = "label4";            
            this._ERAHeaderLabel.AutoSize = true;
            this._ERAHeaderLabel.Text = "Electronic Remittance Advice with Errors Highlighted";
            this._ERAHeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._separatorPanel.Height = 20;    // space smaller than the two lines of text in header panel above
            this._separatorPanel.Dock = DockStyle.Top;
            this._separatorPanel.Controls.Add(_ERAHeaderLabel);

            // real separator below text
            this._separatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._separatorLabel.Anchor = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right));
            this._separatorLabel.Width = this._separatorPanel.Width - 10;
            this._separatorLabel.Height = 1;
            this._separatorLabel.Location = new System.Drawing.Point(5, 10);
            this._separatorPanel.Controls.Add(this._separatorLabel);
            this._separatorLabel.SendToBack();
           
            // 
            // _panel 
            // 
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(690, 383);
            this._panel.TabIndex = 107;
            this._panel.Padding = new System.Windows.Forms.Padding(5);
            this._panel.Dock = DockStyle.Fill;

            // stack all controls from top
            this.Controls.Add(_panel);
            this.Controls.Add(_separatorPanel);
            this.Controls.Add(_headerPanel);       


            //
            // ReceivePaymentERAErrors 
            //
            this.Name = "ReceivePaymentERAErrors";
            this.Size = new System.Drawing.Size(700, 405);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
