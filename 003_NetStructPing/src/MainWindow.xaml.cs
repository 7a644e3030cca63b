/*
 * Main window code-behind: it loads the docking layout on construction and saves it on close,
 * shows the time from the App timer, and raises a tray balloon whenever any endpoint goes online
 * or offline. While minimized it leaves the taskbar, and a left click on the tray icon restores
 * it. It takes the App from Application.Current and relies on App having created Timer and
 * Settings first.
 */
using NetStruct.Ping.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace NetStruct.Ping
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		private App _app;

		public MainWindow()
		{
			_app = (App)Application.Current;

			InitializeComponent();

			bcDockingmanager.Load(_app.WindowLayoutPath);

			this.SetResourceReference(Window.StyleProperty, typeof(Window));
			// The timer ticks on the UI thread through the App's synchronizing object, so the
			// handler may set the label directly.
			_app.Timer.Elapsed += Timer_Elapsed;
			// A static event, so this one subscription covers every endpoint, including ones added
			// later.
			NetworkEndpoint.PingStateChanged += NetworkEndpoint_PingStateChanged;
		}

		private void NetworkEndpoint_PingStateChanged(NetworkEndpoint nep)
		{
			// A null reply counts as offline; the else branch runs only for a successful reply.
			// The balloon title is the endpoint name, the text is the state plus hostname.
			if(nep.Reply == null || nep.Reply.Status != System.Net.NetworkInformation.IPStatus.Success)
				tbiNotify.ShowBalloonTip(nep.Name, "Offline " + nep.Hostname, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.None);
			else if(nep.Reply != null && nep.Reply.Status == System.Net.NetworkInformation.IPStatus.Success)
				tbiNotify.ShowBalloonTip(nep.Name, "Online " + nep.Hostname, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.None);
		}

		private void miAbout_Click(object sender, RoutedEventArgs e)
		{
			var wd = new wdAbout() { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };
			wd.ShowDialog();
		}

		private void miNew_Click(object sender, RoutedEventArgs e)
		{
			// Disposing first ends every endpoint's ping loop; raising Network afterwards makes
			// bindings on the App pick up the new instance.
			_app.Network.Dispose();
			_app.Network = new Network();
			_app.RaisePropertyChanged("Network");
		}

		private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Time of day with tenths, for example 14:03:07.4.
			sbiTime.Content = DateTime.Now.TimeOfDay.ToString(@"hh\:mm\:ss\.f");
		}

		private void Window_StateChanged(object sender, EventArgs e)
		{
			if (WindowState == WindowState.Minimized)
			{
				// Hidden from the taskbar while minimized. A left click on the tray icon restores
				// it, and the restored window is back in the taskbar.
				ShowInTaskbar = false; 
			}
			else ShowInTaskbar = true;
		}

		private void tbiNotify_TrayLeftMouseDown(object sender, RoutedEventArgs e)
		{
			if (WindowState == WindowState.Minimized)
			{
				WindowState = WindowState.Normal;
				Activate();
			}
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			tbiNotify.Dispose();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			// Only WindowState is written back here; this window does not update the size or start
			// location kept in Settings.
			_app.Settings.WindowPosition.WindowState = WindowState;
			bcDockingmanager.Save(_app.WindowLayoutPath);
		}
	}
}
