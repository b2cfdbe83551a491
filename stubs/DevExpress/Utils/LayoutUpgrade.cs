// Stand-in for DevExpress.Utils layout-upgrade event: raised when a saved layout of another
// version is restored, so the owner can discard it.
using System;

namespace DevExpress.Utils
{
    public class LayoutUpgadeEventArgs : EventArgs
    {
        public LayoutUpgadeEventArgs(string previousVersion)
        {
            PreviousVersion = previousVersion;
        }

        public string PreviousVersion { get; private set; }
    }

    public delegate void LayoutUpgadeEventHandler(object sender, LayoutUpgadeEventArgs e);
}
