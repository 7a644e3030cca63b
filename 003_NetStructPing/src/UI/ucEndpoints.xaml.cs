/*
 * Code-behind for the endpoint list: menu items act on the endpoint bound to the clicked element,
 * starting an external viewer, a network share, a browser or a continuous command-line ping, and
 * any failure is swallowed. Group and endpoint handlers edit the App's Network collections
 * directly, so the collection handlers in Network and NetworkGroup do the linking and disposing.
 */
using Garvotix;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace NetStruct.Ping.UI
{
	/// <summary>
	/// Interaction logic for ucEndpoints.xaml
	/// </summary>
	public partial class ucEndpoints : UserControl
	{
		#region Private Fields
		private App _app;
		#endregion Private Fields

		#region Constructor

		public ucEndpoints()
		{
			// In the designer Application.Current is not this App, so the cast is skipped and _app
			// stays null.
			if(!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
				_app = (App)Application.Current;

			InitializeComponent();
		}

		#endregion Constructor

		private void miVnc_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var nep = (NetworkEndpoint)((FrameworkElement)sender).DataContext;
				// Starts the viewer path from Settings with the hostname as its only argument.
				Process.Start(_app.Settings.VncViewer, nep.Hostname);
			}
			catch { }
		}

		private void miShare_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var nep = (NetworkEndpoint)((FrameworkElement)sender).DataContext;
				// Unknown means the text is neither a valid DNS name nor an IP address, for
				// example an empty string or one with spaces; then nothing starts.
				if (Uri.CheckHostName(nep.Hostname) == UriHostNameType.Unknown) return;
				// Builds a UNC path, for example \\server01, which the shell opens as that host's
				// shares.
				Process.Start("\\\\" + nep.Hostname);
			}
			catch { }
		}

		private void miWeb_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var nep = (NetworkEndpoint)((FrameworkElement)sender).DataContext;
				Process.Start("IExplore.exe", nep.Hostname);
			}
			catch { }
		}

		private void miDetails_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var nep = (NetworkEndpoint)((FrameworkElement)sender).DataContext;
				if (Uri.CheckHostName(nep.Hostname) == UriHostNameType.Unknown) return;
				// /C closes the console when the command ends; -t makes ping repeat until stopped.
				Process.Start("cmd.exe", "/C ping " + nep.Hostname + " -t");
			}
			catch { }
		}

		#region Group Manipulation

		private void txtNewGroup_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return) return;
			_app.Network.Groups.Add(new NetworkGroup() { Name = txtNewGroup.Text });
		}

		private void butAddGroup_Click(object sender, RoutedEventArgs e)
		{
			_app.Network.Groups.Add(new NetworkGroup() { Name = txtNewGroup.Text });
		}

		private void butDeleteGroup_Click(object sender, RoutedEventArgs e)
		{
			// Removing fires Network's handler, which disposes the group and its endpoints.
			_app.Network.Groups.Remove(((FrameworkElement)sender).DataContext as NetworkGroup);
		}

		#endregion Group Manipulation

		private void butAddEndpoint_Click(object sender, RoutedEventArgs e)
		{
			if(_app.Network.Endpoints.Count() >= 2 && _app.IsEvaluation) return;

			var group = ((FrameworkElement)sender).DataContext as NetworkGroup;
			// Setting Hostname in the initializer starts the ping loop before the endpoint is
			// added to the group.
			group.Endpoints.Add(new NetworkEndpoint() { Hostname = "127.0.0.1" });
		}

		private void txtAddress_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return) return;
			var group = ((FrameworkElement)sender).DataContext as NetworkGroup;
			group.Endpoints.Add(new NetworkEndpoint() { Hostname = ((TextBox)sender).Text });
		}

		private void lbEndpoints_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Delete) return;
			var group = ((FrameworkElement)sender).DataContext as NetworkGroup;
			// Removal triggers the group's handler, which disposes the endpoint and ends its
			// pinging.
			group.Endpoints.Remove(((ListBox)sender).SelectedItem as NetworkEndpoint);
		}
	}
}
