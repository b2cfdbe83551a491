/*
 * Builds the three scan steps as full-size panels stacked in one area; the first two are laid out
 * with captioned rows, and the third is built from docked parts. Step 1 carries a second header, a
 * hint and a claim panel, all created hidden for when the document can go with a claim, and the
 * claim panel's caption and type list start disabled. Step 2 holds the scanner settings, with
 * brightness and contrast on scroll bars paired with value labels. Filling the lists, showing the
 * claim parts and acting on the chosen option are left to other code.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    /// <summary>
    /// The three steps of scanning a document, stacked in one place (DocumentScanControl brings
    /// the current one to the front): 1 the document's label and name (and, for claims, its
    /// electronic type), 2 the scanner and its settings, 3 the scanned pages and what to do next.
    /// </summary>
    public class DocumentScanGeneral : UserControl
    {
        /// <summary>
        /// NewStep gives each step the same fill docking, background and scrolling, so all three
        /// cover the same area and only the one in front is seen.
        /// </summary>
        public readonly Panel Step1Panel = NewStep();
        public readonly Label HeaderLabel = new Label();
        public readonly Label HeaderLabelWithClaimProcessing = new Label();
        public readonly Label label3 = new Label();
        public readonly Label label3WithClaimProcessing = new Label();
        public readonly ComboBox DocumentLabelList = NewList();
        public readonly TextBox DocumentNameText = new TextBox();
        public readonly Panel ClaimProcessingPanel = new Panel();
        public readonly CheckBox claimProcessingPanelCheckBox = new CheckBox();
        public readonly Label claimProcessingPanelLabel4 = new Label();
        public readonly ComboBox ElectronicDocumentType = NewList();

        public readonly Panel Step2Panel = NewStep();
        public readonly ComboBox ScannerList = NewList();
        public readonly ComboBox PaperSizeList = NewList();
        public readonly ComboBox ColorModeList = NewList();
        public readonly ComboBox ResolutionList = NewList();
        public readonly ComboBox ScanSideList = NewList();
        public readonly CheckBox FeederCheckbox = new CheckBox();
        public readonly HScrollBar BrightnessAdjuster = NewAdjuster();
        public readonly Label BrightnessValue = new Label();
        public readonly HScrollBar ContrastAdjuster = NewAdjuster();
        public readonly Label ContrastValue = new Label();

        public readonly Panel Step3Panel = NewStep();
        public readonly Label ConfirmScanHeader = new Label();
        public readonly Panel previewPanel = new Panel();
        public readonly Panel PostScanOptionsPanel = new Panel();
        public readonly RadioButton PostScanOption1 = new RadioButton();
        public readonly RadioButton PostScanOption2 = new RadioButton();
        public readonly RadioButton PostScanOption3 = new RadioButton();
        public readonly RadioButton PostScanOption4 = new RadioButton();
        public readonly AnimatedImage _animation = new AnimatedImage();

        public DocumentScanGeneral()
        {
            HeaderLabel.Text = "Step 1: Describe the document";
            HeaderLabelWithClaimProcessing.Text = "The document can be sent with a claim.";
            HeaderLabelWithClaimProcessing.Visible = false;
            label3.Text = "Choose the document's label and give it a name.";
            label3WithClaimProcessing.Text = "To send it with a claim, choose its electronic type.";
            label3WithClaimProcessing.Visible = false;
            claimProcessingPanelCheckBox.Text = "Send with claims";
            claimProcessingPanelLabel4.Text = "Electronic type:";
            // The caption and the type list start disabled together, so at first only the checkbox
            // takes input.
            claimProcessingPanelLabel4.Enabled = false;
            ElectronicDocumentType.Enabled = false;
            LabeledRows claim = new LabeledRows(ClaimProcessingPanel);
            claim.AddWide(claimProcessingPanelCheckBox);
            claim.Add("", ElectronicDocumentType);
            // Add with an empty caption creates a caption control, reached as LastCaption. It is
            // swapped here for claimProcessingPanelLabel4 at the same top and size, 10 pixels from
            // the left, so the caption shown is the public field and can be enabled from outside.
            claimProcessingPanelLabel4.Location = new System.Drawing.Point(10, claim.LastCaption.Top);
            claimProcessingPanelLabel4.Size = claim.LastCaption.Size;
            ClaimProcessingPanel.Controls.Remove(claim.LastCaption);
            ClaimProcessingPanel.Controls.Add(claimProcessingPanelLabel4);
            // The panel is sized after the swap, which does not change the rows' size because the
            // new caption takes the old one's place.
            ClaimProcessingPanel.Size = new System.Drawing.Size(claim.Width, claim.Height);
            ClaimProcessingPanel.Visible = false;

            LabeledRows step1 = new LabeledRows(Step1Panel);
            step1.AddWide(HeaderLabel);
            step1.AddWide(HeaderLabelWithClaimProcessing);
            step1.AddWide(label3);
            step1.AddWide(label3WithClaimProcessing);
            step1.Add("Label:", DocumentLabelList);
            step1.Add("Name:", DocumentNameText);
            step1.AddWide(ClaimProcessingPanel);

            FeederCheckbox.Text = "Use the document feeder";
            LabeledRows step2 = new LabeledRows(Step2Panel);
            step2.AddNote("Step 2: Choose the scanner and its settings");
            step2.Add("Scanner:", ScannerList);
            step2.Add("Paper size:", PaperSizeList);
            step2.Add("Color:", ColorModeList);
            step2.Add("Resolution:", ResolutionList);
            step2.Add("Sides:", ScanSideList);
            step2.AddWide(FeederCheckbox);
            // Each adjuster's row is followed by a captionless row for its value label, which
            // starts with no text.
            step2.Add("Brightness:", BrightnessAdjuster);
            step2.Add("", BrightnessValue);
            step2.Add("Contrast:", ContrastAdjuster);
            step2.Add("", ContrastValue);

            PostScanOption1.Text = "Add the document and go to the list";
            PostScanOption2.Text = "Add the document and scan another";
            PostScanOption3.Text = "Discard the pages and scan again";
            PostScanOption4.Text = "Discard the pages and go to the list";
            LabeledRows options = new LabeledRows(PostScanOptionsPanel);
            options.AddWide(PostScanOption1);
            options.AddWide(PostScanOption2);
            options.AddWide(PostScanOption3);
            options.AddWide(PostScanOption4);
            PostScanOptionsPanel.Size = new System.Drawing.Size(options.Width, options.Height);
            // Inside Step3Panel, the options dock to the bottom, the header and animation dock to
            // the top, and previewPanel fills what is left. Docking is laid out from the
            // last-added control back to the first, so the header is placed above the animation.
            PostScanOptionsPanel.Dock = DockStyle.Bottom;
            ConfirmScanHeader.Dock = DockStyle.Top;
            ConfirmScanHeader.Height = 30;
            _animation.Size = new System.Drawing.Size(32, 32);
            _animation.Dock = DockStyle.Top;
            previewPanel.Dock = DockStyle.Fill;
            Step3Panel.Controls.Add(previewPanel);
            Step3Panel.Controls.Add(_animation);
            Step3Panel.Controls.Add(ConfirmScanHeader);
            Step3Panel.Controls.Add(PostScanOptionsPanel);

            // All three steps fill the whole control, so this order only decides which step starts
            // in front until one is brought to the front.
            Controls.Add(Step3Panel);
            Controls.Add(Step2Panel);
            Controls.Add(Step1Panel);
        }

        private static Panel NewStep()
        {
            Panel step = new Panel();
            step.Dock = DockStyle.Fill;
            step.BackColor = System.Drawing.SystemColors.Control;
            step.AutoScroll = true;
            return step;
        }

        private static ComboBox NewList()
        {
            ComboBox list = new ComboBox();
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }

        /// <summary>
        /// Tenths of the scanner's -1000..1000 range.
        /// </summary>
        private static HScrollBar NewAdjuster()
        {
            // The value steps through -100..100 and starts at 0, the middle. With LargeChange 1
            // the user can reach the full Maximum, because a scroll bar's highest reachable value
            // is Maximum - LargeChange + 1, here 100 - 1 + 1 = 100.
            HScrollBar adjuster = new HScrollBar();
            adjuster.Minimum = -100;
            adjuster.Maximum = 100;
            adjuster.LargeChange = 1;
            adjuster.Value = 0;
            return adjuster;
        }
    }
}
