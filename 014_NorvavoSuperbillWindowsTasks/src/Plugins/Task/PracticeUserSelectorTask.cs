/*
 * Reuses the user account browser as a picker for one practice's users. InitBrowser adds only OK
 * and Cancel, then builds the base browser in selector mode, so the edit and Reset Password
 * buttons are left off.
 */
using System;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Admin.Security;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task {
    [TaskName("Practice User Selector")]
    public class PracticeUserSelectorTask : UserBrowserTask, ISelectorBrowser {

        protected const string TITLE_NAME = "Select User Account";

        // constructor
        public PracticeUserSelectorTask(int practiceID)
            : base(practiceID) {
            _practiceID = practiceID;
        }

        // Initialize default parameter
        protected override void InitBrowser() {
            // OK and Cancel are added before the base setup, which in selector mode adds no other
            // buttons.
            this.AddButtons(Controllers.BrowserButtons.Cancel | Controllers.BrowserButtons.OK,"");
            base.InitBrowser(true);
        }

        // enforce security
        protected override void EnforceSecurity() {

            base.EnforceSecurity();
            if (!_readPermission) {
                _browser.Grid.DoubleClick += new EventHandler(Event_GridDoubleClicked);
            }
        }
    }
}
