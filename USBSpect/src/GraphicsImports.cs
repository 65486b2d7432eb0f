using System;
using System.Runtime.InteropServices;
namespace USBSpect
{
    /// <summary>
    /// Additional graphics methods
    /// </summary>
    internal class GraphicsImports
    {
        /// <summary>
        /// Wrapper for Win32-BitBlt() GDI method
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        /// <summary>
        /// Wrapper for Win32-GetDC GDI method
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// Wrapper for Win32-ReleaseDC GDI method
        /// </summary>
        [DllImport("User32.dll")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }
}
