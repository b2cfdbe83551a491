using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// A task's request to turn full screen on or off for the window of its section.
    /// </summary>
    public class FullScreenEventArgs : EventArgs
    {
        private bool _fullscreenOn;
        private bool _dontResizeWindow;
        private GenericSectionController _section;

        public FullScreenEventArgs(bool fullscreenOn, bool dontResizeWindow, GenericSectionController section)
        {
            _fullscreenOn = fullscreenOn;
            _dontResizeWindow = dontResizeWindow;
            _section = section;
        }

        public bool FullscreenOn
        {
            get { return _fullscreenOn; }
        }

        public bool DontResizeWindow
        {
            get { return _dontResizeWindow; }
        }

        public GenericSectionController Section
        {
            get { return _section; }
        }
    }
}
