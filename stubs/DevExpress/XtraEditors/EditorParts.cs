// Stand-ins for the DevExpress editor view-info, painter and accessibility classes that an editor
// registration names; the Windows Forms controls here draw and expose themselves.
namespace DevExpress.XtraEditors.ViewInfo
{
    public class LookUpEditViewInfo
    {
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    public class ButtonEditPainter
    {
    }
}

namespace DevExpress.Accessibility
{
    public class PopupEditAccessible
    {
    }
}
