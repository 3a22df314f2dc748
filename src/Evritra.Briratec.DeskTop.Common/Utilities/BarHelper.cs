using System.Windows;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DeskTop.Common.Utilities
{
    /// <summary>
    /// Places the application's main window for the current mode.
    /// </summary>
    public static class BarHelper
    {
        /// <summary>
        /// The designer takes the whole screen; the other modes bring the main window back to its normal place.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public static void ChangePosition(CurrentApplicationMode mode)
        {
            Application.Current.MainWindow.WindowState = mode == CurrentApplicationMode.Design ? WindowState.Maximized : WindowState.Normal;
        }
    }
}
