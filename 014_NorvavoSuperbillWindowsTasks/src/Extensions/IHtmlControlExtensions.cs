/*
 * Chooses the image-transforming render filter for an HTML control: the HTML5 variant when IsHtml5
 * is true, the other one otherwise.
 */
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Extensions
{
    public static class IHtmlControlExtensions
    {
        public static RenderFilterHandler GetRenderFilterHandler(this IHtmlControl control)
        {
            if (!control.IsHtml5)
                return RenderFilter.TransformImages;
            else
                return RenderFilter.TransformImagesHtml5;
        }
    }
}
