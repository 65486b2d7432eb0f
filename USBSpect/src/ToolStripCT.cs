using System;
using System.Windows.Forms;

namespace USBSpect
{
    /// <summary>
    /// A tool strip whose buttons act on the first click even while its window is not active
    /// (a plain ToolStrip spends that click activating the window).
    /// </summary>
    public class ToolStripCT : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATEANDEAT = 2;
        private const int MA_ACTIVATE = 1;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
                m.Result = (IntPtr)MA_ACTIVATE;
        }
    }
}
