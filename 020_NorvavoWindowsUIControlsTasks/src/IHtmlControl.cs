/*
 * Contract shared by CompatibleHtml5Control and GenericHtmlControl. It lets callers render HTML,
 * XML or XSL-transformed documents and handle link clicks and keys without knowing which browser
 * is behind it.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public interface IHtmlControl : IDisposable
    {
        event LinkClickedHandler LinkClicked;
        event PreviewKeyDownEventHandler PreviewKeyDown;
        XmlDocument TransformSource { get; set; }
        XmlDocument TransformData { get; set; }
        bool IsHtml5 { get; }
        bool Enabled { get; set; }

        /// <summary>
        /// In CompatibleHtml5Control, this transforms TransformSource with TransformData and
        /// renders the filter's output.
        /// </summary>
        void RenderWithFilter(RenderFilterHandler filter, params GenericHtmlControl.TransformParameter[] parameters);

        /// <summary>
        /// The filter RenderWithFilter uses when the caller has none of its own.
        /// </summary>
        RenderFilterHandler GetRenderFilterHandler();
        
        void RenderHtml(string html);


        void PrintPreview();

        void RenderXml(string xml);


        void EnableFindInPage();
    }
}
