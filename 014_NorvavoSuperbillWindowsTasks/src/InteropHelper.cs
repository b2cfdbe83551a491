/*
 * Exposes the Win32 SendMessage call from user32, which delivers a message to a window and waits
 * until it is handled.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Norvavo.Superbill.Windows.Tasks
{
    public static class InteropHelper
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr w, IntPtr l);
    }
}
