/*
 * Wraps an ASP.NET SignalR hub connection. Connect builds a connection to Settings.Url, creates
 * the proxy for Settings.HubName, subscribes to state changes and errors, and starts the
 * connection. State changes are logged and forwarded through ConnectionChanged, marshalled onto
 * Sync when it requires invoke. Invoke calls hub methods through the proxy. Exceptions caught in
 * Connect, Disconnect and Invoke go to ExceptionHandler instead of reaching the caller.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Garvotix.Exceptions;
using Garvotix.Logging;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;

namespace Garvotix.Communication.Web
{
    public class SignalRClient : ILogSource
    {
        /// <summary>
        /// Both stay null until the first Connect, which replaces them each time it runs.
        /// </summary>
        private HubConnection _connection;
        private IHubProxy _proxy;

        public ISynchronizeInvoke Sync { get; set; }
        public SignalRClientSettings Settings { get; set; }

        public event Action<SignalRClient, Microsoft.AspNet.SignalR.Client.ConnectionState> ConnectionChanged;

        public SignalRClient(ISynchronizeInvoke sync, SignalRClientSettings settings)
        {
            Sync = sync;
            Settings = settings;
        }

        public SignalRClient(SignalRClientSettings settings) : this(null, settings)
        {
        }

        /// <summary>
        /// Needs _connection set, so calling it before Connect fails on a null Connection. SignalR
        /// only accepts hub proxies before Start, which is why Connect calls this between creating
        /// and starting the connection.
        /// </summary>
        public virtual void Initialize()
        {
            _proxy = Connection.CreateHubProxy(Settings.HubName);
        }

        public void Connect()
        {
            try
            {
                // Every Connect builds a fresh HubConnection and proxy, so handlers attached to an
                // earlier proxy do not carry over. An earlier connection is let go of and disposed.
                var old = _connection;
                if (old != null)
                {
                    old.StateChanged -= _connection_StateChanged;
                    old.Error -= _connection_Error;
                    Task.Run(() => old.Dispose());
                }
                _connection = new HubConnection(Settings.Url);
                Initialize();
                Connection.StateChanged += _connection_StateChanged;
                Connection.Error += _connection_Error;
                // Set before Start, so hub calls over this connection drop reference loops while
                // serializing.
                Connection.JsonSerializer.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                // The Task from Start is not awaited, so a failed start does not reach the catch
                // below. Only exceptions thrown synchronously land there.
                _connection.Start();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Error while Connecting Client", this);
            }
        }

        private void _connection_StateChanged(StateChange obj)
        {
            // The StateChange argument is ignored; the state is read again from Connection when it
            // is signalled.
            SignalConnectionStateChanged();
        }

        private void _connection_Error(System.Exception ex)
        {
            ExceptionHandler.HandleException(ex, "Error on Connection", this);
        }

        public void Disconnect()
        {
            if (Connection == null) return;
            try
            {
                // Stop runs on a pool thread so the caller is not blocked. Exceptions thrown
                // inside that task do not reach this catch. The connection is read here, so a
                // Connect right after cannot have its new connection stopped.
                var connection = Connection;
                Task.Run(()=>connection.Stop());

            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Error while Connecting Client", this);
            }
        }
        public void Invoke(string method, params object[] para)
        {
            // Null until the first Connect, so calls made earlier are silently ignored.
            if (Proxy == null)return;
            try
            {
                // The returned Task is not awaited, so a server-side failure does not reach this
                // catch.
                Proxy.Invoke(method, para);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Error on Invoke Method: " + method, this);
            }
        }

        private void SignalConnectionStateChanged()
        {
            SignalLog(LogLevel.Information, "Connection State Changed: " + Connection.State);

            if (ConnectionChanged == null)return;
            // BeginInvoke returns at once. Connection.State is read now, so the handler gets the
            // state as it was at signal time, even if it changes before the handler runs.
            if (Sync != null && Sync.InvokeRequired)
                Sync.BeginInvoke(ConnectionChanged, new object[] { this, Connection.State });
            else
                ConnectionChanged(this, Connection.State);
        }
        public IHubProxy Proxy
        {
            get
            {
                return _proxy;
            }
        }
        public HubConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        public event LogDelegate Log;

        private void SignalLog(LogLevel level, string info)
        {
            if (Log == null)return;
            // Marshalled the same way as ConnectionChanged, always with no exception attached.
            if (Sync != null && Sync.InvokeRequired)
                Sync.BeginInvoke(Log, new object[] { this, DateTime.Now, level, info, null });
            else
                Log(this, DateTime.Now, level, info, null);
        }

        public override string ToString()
        {
            if (Settings != null)
                return "SignalR " + Settings.ToString();
            return "SignalR";
        }
    }
}
