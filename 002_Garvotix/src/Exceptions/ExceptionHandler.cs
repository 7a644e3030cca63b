using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Threading;
using Garvotix.Logging;

namespace Garvotix.Exceptions
{
    /// <summary>
    /// Collects caught and unhandled errors of the application and passes each on through the
    /// Exceptions event, on the thread of the attached ISynchronizeInvoke when one is set.
    /// </summary>
    public static class ExceptionHandler
    {
        #region Fields
        private static ISynchronizeInvoke _sync;
        private static Dispatcher _dispatcher;
        #endregion Fields

        public static event Action<object, Exception> Exceptions;

        #region Methods
        public static void HandleException(System.Exception exception, String info)
        {
            HandleException(exception, info, null);
        }

        public static void HandleException(System.Exception exception, String info, object sender)
        {
            Raise(exception, info, sender, false);
        }

        /// <summary>
        /// With wait set, the caller blocks until the handlers have run on the sync thread.
        /// </summary>
        private static void Raise(System.Exception exception, String info, object sender, bool wait)
        {
            Exception ex = new Exception(sender, exception, info, LogLevel.Error);
            Action<object, Exception> handler = Exceptions;
            if (handler == null) return;
            ISynchronizeInvoke sync = _sync;
            if (sync != null && sync.InvokeRequired && wait)
                sync.Invoke(handler, new object[] { sender, ex });
            else if (sync != null && sync.InvokeRequired)
                sync.BeginInvoke(handler, new object[] { sender, ex });
            else
                handler(sender, ex);
        }

        /// <summary>
        /// Reports the unhandled exceptions of the application domain, of unobserved tasks and,
        /// when sync runs on a dispatcher, of that dispatcher (which then keeps running).
        /// </summary>
        public static void Attach(ISynchronizeInvoke sync)
        {
            Detach();
            _sync = sync;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            _dispatcher = (sync as DispatcherISynchronizeInvoke)?.Dispatcher;
            if (_dispatcher != null) _dispatcher.UnhandledException += Dispatcher_UnhandledException;
        }

        public static void Detach()
        {
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
            if (_dispatcher != null) _dispatcher.UnhandledException -= Dispatcher_UnhandledException;
            _dispatcher = null;
            _sync = null;
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The runtime may end the process after this event, so the report is not queued.
            Raise(e.ExceptionObject as System.Exception, "Unhandled Exception", sender, true);
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();
            HandleException(e.Exception, "Unobserved Task Exception", sender);
        }

        private static void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            HandleException(e.Exception, "Unhandled Dispatcher Exception", sender);
        }
        #endregion Methods
    }
}
