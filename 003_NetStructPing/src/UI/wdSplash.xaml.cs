/*
 * A splash window that shows the three-part assembly version once loaded, plus a status line that
 * callers update during startup.
 */
using System;
using System.Windows;
using System.Reflection;

namespace NetStruct.Ping.UI
{
    /// <summary>
    /// Interaction logic for wdSplash.xaml
    /// </summary>
    public partial class wdSplash : Window
    {
        // Constructor
        public wdSplash()
        {
            this.InitializeComponent();
        }

        public void SetInfo(string info)
        {
            this.tbInfo.Text = info;
            // Processes pending dispatcher work so the new text can appear even while the caller
            // keeps the UI thread busy.
            Garvotix.DispatcherHelper.DoEvents();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            this.tbVersion.Text = "v" + version.Major + "." + version.Minor + "." + version.Build;
        }
    }
}
