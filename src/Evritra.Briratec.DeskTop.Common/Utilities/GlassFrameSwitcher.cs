using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Evritra.Briratec.DeskTop.Common.Utilities
{
    /// <summary>
    /// Switches the glass frame of a window (the Aero frame spread over its client area) on and off.
    /// </summary>
    public static class GlassFrameSwitcher
    {
        /// <summary>
        /// Spreads the glass frame over the whole client area of the window.
        /// </summary>
        /// <param name="window">The window.</param>
        public static void MakeGlassAdjustment(Window window)
        {
            MakeGlassAdjustment(window, true);
        }

        /// <summary>
        /// Spreads the glass frame over the whole client area of the window, or takes it back to the window's border.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="enable">true to spread the glass, false to take it back.</param>
        public static void MakeGlassAdjustment(Window window, bool enable)
        {
            IntPtr handle = new WindowInteropHelper(window).EnsureHandle();

            // -1 on every side spreads the frame over the whole client area, 0 keeps it to the border
            int side = enable ? -1 : 0;
            Margins margins = new Margins { Left = side, Right = side, Top = side, Bottom = side };
            if (DwmExtendFrameIntoClientArea(handle, ref margins) != 0)
            {
                // no desktop composition: there is no glass, the window stays as it is
                return;
            }

            // the glass shows only where the window paints nothing
            HwndSource.FromHwnd(handle).CompositionTarget.BackgroundColor = enable ? Colors.Transparent : SystemColors.WindowColor;
            if (enable)
            {
                window.Background = Brushes.Transparent;
            }
            else
            {
                window.ClearValue(Window.BackgroundProperty);
            }
        }

        [DllImport("dwmapi.dll")]
        private static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref Margins margins);

        [StructLayout(LayoutKind.Sequential)]
        private struct Margins
        {
            public int Left;
            public int Right;
            public int Top;
            public int Bottom;
        }
    }
}
