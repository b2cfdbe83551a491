/*
 * Area controller base that hands the current customer id and user id from system settings to the
 * generic area controller.
 */
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks {
    public class AreaBase : GenericAreaController {
        public AreaBase()
            : base(SystemSettingsController.CustomerId, SystemSettingsController.UserId) {
        }
    }
}
