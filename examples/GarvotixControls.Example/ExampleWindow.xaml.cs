/*
 * Builds one DispatcherISynchronizeInvoke around the window's Dispatcher and gives it to both
 * ExceptionHandler and the WebSocket client. The client is added to the log view as a log source.
 * The buttons reconnect the client, report a sample error, edit the client's settings and show the
 * about box.
 */
using System;
using System.Windows;
using Garvotix;
using Garvotix.Communication.Web;
using Garvotix.Controls;
using Garvotix.Exceptions;

namespace GarvotixControls.Example
{
    /// <summary>
    /// Shows a ucLog fed by a WebSocket client (its log source) and by caught errors; wdSettings
    /// edits the client's settings, wdAbout shows the about box.
    /// </summary>
    public partial class ExampleWindow : Window
    {
        private readonly WebSocketSettings _settings = new WebSocketSettings() { Uri = "ws://localhost:8080/", AutoReconnect = false };
        private readonly WebSocket _socket;

        public ExampleWindow()
        {
            InitializeComponent();
            // Wraps the window's Dispatcher, so work sent through sync runs on the UI thread.
            var sync = new DispatcherISynchronizeInvoke(Dispatcher);
            // Attach first detaches any earlier attachment, then hooks the domain, task and
            // dispatcher handlers before the socket exists.
            ExceptionHandler.Attach(sync);
            _socket = new WebSocket(sync, _settings);
            log.AddLogSource(_socket);
        }

        private void butConnect_Click(object sender, RoutedEventArgs e)
        {
            // Disconnecting first means that a click on an already connected client starts a fresh
            // connection.
            _socket.Disconnect(true);
            _socket.Connect();
        }

        private void butError_Click(object sender, RoutedEventArgs e)
        {
            // On the UI thread, InvokeRequired is false, so ExceptionHandler runs its handlers
            // synchronously within this click.
            ExceptionHandler.HandleException(new InvalidOperationException("example"), "Button pressed", this);
        }

        private void butSettings_Click(object sender, RoutedEventArgs e)
        {
            var wd = new wdSettings() { Owner = this };
            // The grid edits the same _settings instance the socket was constructed with.
            wd.ucSettingsGrid.PropertyGridObject = _settings;
            wd.ShowDialog();
        }

        private void butAbout_Click(object sender, RoutedEventArgs e)
        {
            new wdAbout() { Owner = this }.ShowDialog();
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // This Application runs the window's message loop, and Main returns when it closes.
            new Application().Run(new ExampleWindow());
        }
    }
}
