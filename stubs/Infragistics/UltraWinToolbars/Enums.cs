// Stands in for the Infragistics.Win.UltraWinToolbars enums and event argument types that the window framework uses.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Only Top is defined here, while the Infragistics enum also names the bottom, left, right and
    /// floating positions.
    /// </summary>
    public enum DockedPosition { Top }

    public enum ToolbarStyle { Default, Office2003 }

    public enum GrabHandleStyle { Default, Borderless }

    public enum MenuAnimationStyle { Default, SlideInVertical }

    public enum StateButtonMenuDisplayStyle { Default, DisplayCheckmark }

    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; private set; }
    }

    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool) : base(tool) { }
    }

    public class ToolDropdownEventArgs : ToolEventArgs
    {
        public ToolDropdownEventArgs(ToolBase tool) : base(tool) { }
    }

    public class BeforeToolDropdownEventArgs : ToolEventArgs
    {
        public BeforeToolDropdownEventArgs(ToolBase tool) : base(tool) { }
    }

    public class BeforeToolbarListDropdownEventArgs : CancelEventArgs { }

    public delegate void ToolEventHandler(object sender, ToolEventArgs e);
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);
    public delegate void ToolDropdownEventHandler(object sender, ToolDropdownEventArgs e);
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);
    public delegate void BeforeToolbarListDropdownEventHandler(object sender, BeforeToolbarListDropdownEventArgs e);
}
