/*
 * Edits the ERA splitting settings for one practice and customer. The constructor builds the help
 * link, loads the stored settings into model through the practice broker, and hands model to
 * EraSplittingOptionControl. Save, from the button or Ctrl+S, copies the edited values back into
 * model, saves them and closes the task, while Cancel just closes it.
 */
using System;
using System.Linq;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    [TaskName("ERA Splitting Option")]
    [HelpTopicUrl("EraSplitting")]
    public class EraSplittingOptionTask : GenericTaskController
    {
        const string title = "ERA Splitting Options";
        private Controls.EraSplittingOptionControl optionsControl;
        private EraSplit model;
        private string helpLink;

        public EraSplittingOptionTask(int practiceID, int custommerID)
        {
            PublicDirectoryServiceRepository clientPublicDirectoryServices = new PublicDirectoryServiceRepository();
            // The help address is the directory service's help site plus the configured
            // EraSplitting path, or the site alone when no such entry exists.
            HelpUrlElement helpUrl = PMClientSection.CurrentConfiguration.HelpUrls.OfType<HelpUrlElement>().FirstOrDefault(x => x.HelpUrlKey == "EraSplitting");
            clientPublicDirectoryServices.TryGetServiceAddressByName("Website.Norvavo.Help", out helpLink);
            helpLink += helpUrl != null ? helpUrl.HelpUrlValue : string.Empty;

            model = new EraSplit()
            {
                PracticeID = practiceID,
                CustomerID = custommerID
            };

            _control = optionsControl = new EraSplittingOptionControl();
            // Must run before the model is handed to the control, because it may replace model
            // with the stored settings.
            this.GetEraSplittingData();
            optionsControl.Model = model;
            optionsControl.HelpLink = helpLink;

            optionsControl.Save += new EventHandler(Event_Save);
            this.RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));
            optionsControl.Cancel += new EventHandler(Event_Cancel);
            this.SetTitle(title);
        }

        private void Event_Cancel(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Event_Save(object sender, EventArgs e)
        {
            // Only the two edited fields are copied, so the IDs already in model are kept for the
            // save.
            model.CheckEnabled = optionsControl.Model.CheckEnabled;
            model.EraSplitThreshold = optionsControl.Model.EraSplitThreshold; 
            this.SaveEraSplittingData();
            this.Close();
        }

        #region Data Access

        private void GetEraSplittingData()
        {
            try
            {
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                ResponseGeneric<EraSplit> response = broker.GetEraSplittingClaims(model);
                if (!response.ResponseStatus)
                {
                    ExceptionHandler.HandleException(response.ResponseException);
                    return;
                }

                // A stored record means splitting is on, and no record means it is off. After a
                // failed response or an exception, model keeps its IDs and default values.
                if(response.Response != null)
                {
                    model = response.Response;
                    model.CheckEnabled = true;
                }
                else
                {
                    model.CheckEnabled = false;
                }
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(x);
            }
        }

        private void SaveEraSplittingData()
        {
            try
            {
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                // Any exception goes to the shared handler and is not rethrown, so Event_Save
                // closes the task either way.
                broker.SaveEraSplittingClaims(model);
            }
            catch (Exception x)
            {
                ExceptionHandler.HandleException(x);
            }

        }
        #endregion
    }
}
