/*
 * Holds a window's size, state and startup location, either copied from a live Window or set to
 * defaults.
 */
using System.Windows;

namespace Garvotix
{
    public class WindowPosition : ObservableObject
    {
        #region Properties
        /// <summary>
        /// Plain auto-properties: setting them raises no PropertyChanged, despite the
        /// ObservableObject base.
        /// </summary>
        public WindowStartupLocation StartupLocation { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public WindowState WindowState { get; set; }
        #endregion Properties

        #region Constructors

        public WindowPosition(Window window)
        {
            StartupLocation = window.WindowStartupLocation;
            WindowState = window.WindowState;
            Width = window.Width;
            Height = window.Height;
        }

        public WindowPosition()
        {
            StartupLocation = WindowStartupLocation.CenterScreen;
            WindowState = WindowState.Normal;

            Width = 1024;
            Height = 768;
        }
        #endregion Constructors
    }
}
