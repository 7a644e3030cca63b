/*
 * Starts the application: OnStartup shows a splash window, and Initialize creates the folders
 * under the user's documents directory, the log, the exception hook and a 100 ms timer, then loads
 * the settings and network XML and builds the main window. The dispatcher wrapper comes first
 * because the log, exception handler and timer are all given it. MainWindow reads Timer, Settings
 * and WindowLayoutPath while it is constructed, so these must exist before it is created. OnExit
 * logs, stops the timer, saves both XML files and detaches the exception handler.
 */
using Garvotix;
using Garvotix.Logging;
using NetStruct.Ping.UI;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
namespace NetStruct.Ping
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// All four paths sit under one folder in the user's documents directory; Initialize
		/// creates only the log folder and the Settings folder.
		/// </summary>
		public string LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "garvotix.Ping", "Logs");
		public string SettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "garvotix.Ping", "Settings", "Settings.xml");
		public string NetworkConfigPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "garvotix.Ping", "Settings", "NetworkConfig.xml");
		/// <summary>
		/// App never reads or writes this file; MainWindow loads the docking layout from it when
		/// constructed and saves the layout there when it closes.
		/// </summary>
		public string WindowLayoutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "garvotix.Ping", "Settings", "WindowLayout.xml");

		/// <summary>
		/// Initialize reports each step to this splash, so it must be set before Initialize runs.
		/// </summary>
		private wdSplash _splash;
		#endregion Fields

		#region Properties

		/// <summary>
		/// Wraps the application Dispatcher as an ISynchronizeInvoke, which Initialize passes to
		/// the log, the exception handler and the timer.
		/// </summary>
		public DispatcherISynchronizeInvoke ISynchronizedDispatcher { get; set; }

		public LogFile AppLog { get; set; }

		public Settings Settings { get; set; }
		public System.Timers.Timer Timer { get; set; }

		public Network Network { get; set; }

		/// <summary>
		/// Defaults to true, so ucEndpoints refuses the add-endpoint button once the network
		/// already holds two endpoints.
		/// </summary>
		public bool IsEvaluation { get; set; } = true;

		#endregion Properties

		#region Private Methods

		private void Initialize()
		{
			_splash.SetInfo("Creating Directories");
			if (!Directory.Exists(LogPath)) Directory.CreateDirectory(LogPath);
			// Creates the Settings folder so that OnExit can save Settings.xml and
			// NetworkConfig.xml into it.
			if (!Directory.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "garvotix.Ping", "Settings"))) Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "garvotix.Ping", "Settings"));

			_splash.SetInfo("Creating Logfiles");
			AppLog = new LogFile(ISynchronizedDispatcher, LogPath, "garvotix_ping");

			_splash.SetInfo("Attaching Exceptionhandler");
			Garvotix.Exceptions.ExceptionHandler.Attach(ISynchronizedDispatcher);
			AppLog.AddLogSource(new Garvotix.Exceptions.ExceptionHandlerLogSource());

			// With SynchronizingObject set, Elapsed is marshalled onto the UI thread every 100 ms,
			// so MainWindow can update its clock label directly.
			Timer = new System.Timers.Timer(100);
			Timer.SynchronizingObject = ISynchronizedDispatcher;
			Timer.Start();

			//Load Settings
			_splash.SetInfo("Loading Settings");
			Settings = Settings.Load<Settings>(SettingsPath);

			_splash.SetInfo("Loading Network Config");
			Network = Network.Load<Network>(NetworkConfigPath);

			// Size, start location and state come from the loaded settings, so Settings must be
			// loaded first; DataContext is the App, so bindings reach Network and see the change
			// that RaisePropertyChanged raises after it is replaced.
			MainWindow = new MainWindow()
			{
				Width = Settings.WindowPosition.Width,
				Height = Settings.WindowPosition.Height,
				WindowStartupLocation = Settings.WindowPosition.StartupLocation,
				WindowState = Settings.WindowPosition.WindowState,
				DataContext = this
			};

			//Write log
			AppLog.Write(this, LogLevel.Information, "Application started");
		}

		#endregion Private Methods

		#region Overriden Methods

		protected override void OnStartup(StartupEventArgs e)
		{
			// Must run before Initialize, which hands this wrapper to the log, the exception
			// handler and the timer.
			ISynchronizedDispatcher = new DispatcherISynchronizeInvoke(Dispatcher);

			//create a new and open it
			_splash = new wdSplash();
			_splash.Show();

			//delegate what to do rest
			Initialize();

			_splash.SetInfo("Developed by Ing. John Example");
			// Blocks the UI thread for 2 s while the splash stays visible, before the main window
			// is shown.
			System.Threading.Thread.Sleep(2000);
			_splash.Close();

			MainWindow.Show();
		}

		protected override void OnExit(ExitEventArgs e)
		{
			AppLog.Write(this, LogLevel.Information, "Application closed");
			
			Timer.Stop();

			// Saves whichever Network is current at exit, including an empty one set by the New
			// menu item.
			Settings.Save(SettingsPath);
			Network.Save(NetworkConfigPath);

			Garvotix.Exceptions.ExceptionHandler.Detach();
			
			base.OnExit(e);
		}

		#endregion Overriden Methods

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Public so that MainWindow can announce a replaced Network after New.
		/// </summary>
		public void RaisePropertyChanged(string propertyname) 
		{
			if (PropertyChanged == null) return;
			PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
		}

		#endregion INotifyPropertyChanged
	}
}
