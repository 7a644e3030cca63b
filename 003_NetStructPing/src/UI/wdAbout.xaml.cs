using System;
using Garvotix;
using System.Windows;
using System.Windows.Documents;
using System.Reflection;
using System.Windows.Navigation;
using System.Diagnostics;

namespace NetStruct.Ping.UI
{
    /// <summary>
    /// Interaction logic for wdAbout.xaml
    /// </summary>
    public partial class wdAbout : Window
    {
        public wdAbout()
        {
            this.InitializeComponent();

            var version = Assembly.GetExecutingAssembly().GetName().Version;

            // The year comes from the clock at the moment the window opens, not from the build.
            this.tbInfo.Inlines.Add(new Run("Copyright © " + DateTime.Now.Year + " Example Author"));
            this.tbInfo.Inlines.Add(new LineBreak());
            this.tbInfo.Inlines.Add(new Run("Developed by Example Author"));
            this.tbInfo.Inlines.Add(new LineBreak());
            // All four version parts are shown here; the splash screen shows only three.
            this.tbInfo.Inlines.Add(new Run("Version: v" + version.Major + "." + version.Minor + "." + version.Build + "." + version.Revision));
            this.tbInfo.Inlines.Add(new LineBreak());

            Hyperlink hyperlink = new Hyperlink(new Run("www.vendor.example")) { NavigateUri = new Uri("http://www.vendor.example") };
            this.tbInfo.Inlines.Add(hyperlink);
            hyperlink.RequestNavigate += new RequestNavigateEventHandler(RequestNavigate);
            this.tbInfo.Inlines.Add(new LineBreak());

            Hyperlink email = new Hyperlink(new Run("contact@vendor.example")) { NavigateUri = new Uri("mailto:contact@vendor.example") };
            email.RequestNavigate += new RequestNavigateEventHandler(RequestNavigate);
            this.tbInfo.Inlines.Add(email);
        }

        /// <summary>
        /// Passes the link's absolute URI to Process.Start, so the http link and the mailto link
        /// take the same path. Setting Handled stops the Hyperlink from navigating itself.
        /// </summary>
        private void RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
