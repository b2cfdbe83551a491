// Stands in for Infragistics.Win's draw filters: the UI element tree a control paints, the draw phases and the
// parameters a filter may change before an element is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    [Flags]
    public enum DrawPhase
    {
        None = 0,
        BeforeDrawAppearance = 1,
        BeforeDrawElement = 2
    }

    public interface IUIElementDrawFilter
    {
        /// <summary>
        /// True when the filter drew the phase itself, so the default drawing of that phase is skipped.
        /// </summary>
        bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);

        DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
    }

    /// <summary>
    /// The colours an element is about to be drawn with.
    /// </summary>
    public class AppearanceData
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
    }

    public struct UIElementDrawParams
    {
        public UIElementDrawParams(UIElement element, Graphics graphics, AppearanceData appearanceData)
            : this()
        {
            Element = element;
            Graphics = graphics;
            AppearanceData = appearanceData;
        }

        public UIElement Element { get; private set; }
        public Graphics Graphics { get; private set; }
        public AppearanceData AppearanceData { get; private set; }
    }

    /// <summary>
    /// One painted part of a control: its bounds, its children and the objects it shows (its contexts).
    /// </summary>
    public class UIElement
    {
        private readonly List<UIElement> _children = new List<UIElement>();
        private readonly List<object> _contexts = new List<object>();

        public UIElement(UIElement parent, Rectangle rect, params object[] contexts)
        {
            Parent = parent;
            Rect = rect;
            _contexts.AddRange(contexts);
            if (parent != null) parent._children.Add(this);
        }

        public UIElement Parent { get; private set; }
        public Rectangle Rect { get; set; }
        public IList<UIElement> ChildElements { get { return _children; } }

        public object GetContext(Type type)
        {
            return GetContext(type, false);
        }

        /// <summary>
        /// The first context of the type on this element, then, when asked, on its ancestors.
        /// </summary>
        public object GetContext(Type type, bool checkParentElementContexts)
        {
            foreach (object context in _contexts)
            {
                if (type.IsInstanceOfType(context)) return context;
            }
            return checkParentElementContexts && Parent != null ? Parent.GetContext(type, true) : null;
        }

        public UIElement GetDescendant(Type type)
        {
            foreach (UIElement child in _children)
            {
                if (type.IsInstanceOfType(child)) return child;
                UIElement found = child.GetDescendant(type);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class TextUIElement : UIElement
    {
        public TextUIElement(UIElement parent, Rectangle rect, string text) : base(parent, rect)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
