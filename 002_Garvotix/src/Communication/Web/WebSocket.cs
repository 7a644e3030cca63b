/*
 * Wraps a WebSocket4Net socket and tracks its state through Disconnected, Connecting and
 * Connected, raising a State property change, a Log entry and ConnectionStateChanged on each
 * change. Text frames reach ObjectReceived and binary frames reach BytesReceived. Each event is
 * marshalled onto Sync when it requires invoke; otherwise it runs on the socket's thread. Closed
 * and Error both tear the socket down through Disconnect(false), which may schedule a reconnect.
 * Connect and a manual Disconnect cancel any reconnect still pending.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Garvotix.Exceptions;
using Garvotix.Logging;
using WebSocket4Net;

namespace Garvotix.Communication.Web
{
    public class WebSocket : ObservableObject, ILogSource
    {
        private  WebSocket4Net.WebSocket _socket;

        /// <summary>
        /// Changed only through SetConnectionState, so every change is notified.
        /// </summary>
        private ConnectionState _state;

        // Pause between a lost connection and the next attempt while AutoReconnect is set.
        private const int ReconnectDelay = 5000;
        /// <summary>
        /// Null until the first automatic reconnect is scheduled, which is why the Cancel calls are
        /// null-conditional.
        /// </summary>
        private CancellationTokenSource _reconnect;

        public event Action<WebSocket, ConnectionState> ConnectionStateChanged;
        public event Action<WebSocket, byte[]> BytesReceived;
        public event Action<WebSocket, object> ObjectReceived;

        public ISynchronizeInvoke Sync { get; set; }
        public WebSocketSettings Settings { get; set; }

        public WebSocket(ISynchronizeInvoke sync, WebSocketSettings settings)
        {
            _state = ConnectionState.Disconnected;
            Sync = sync;
            Settings = settings;
        }
        public WebSocket(WebSocketSettings settings) : this(null, settings){
        }

        public void Connect()
        {
            // A pending reconnect is dropped, so it cannot open a second socket.
            _reconnect?.Cancel();
            _socket = new WebSocket4Net.WebSocket(Settings.Uri);
            _socket.Opened += Socket_Opened;
            _socket.MessageReceived += Socket_MessageReceived;
            _socket.Closed += Socket_Closed;
            _socket.Error += Socket_Error;
            _socket.DataReceived += Socket_DataReceived;

            // Set before Open, so an Opened event that arrives quickly cannot be overwritten with
            // Connecting afterwards. The outcome of Open arrives later through Opened, Error or
            // Closed.
            SetConnectionState(ConnectionState.Connecting);
            _socket.Open();
        }
        public void Disconnect()
        {
            Disconnect(true);
        }

        public void Disconnect(bool manual)
        {
            _reconnect?.Cancel();
            if (_socket != null)
            {
                // Handlers are removed before Close, so the Closed event caused by this Close does
                // not re-enter Disconnect(false) and schedule a reconnect.
                _socket.Opened -= Socket_Opened;
                _socket.MessageReceived -= Socket_MessageReceived;
                _socket.Closed -= Socket_Closed;
                _socket.Error -= Socket_Error;
                _socket.DataReceived -= Socket_DataReceived;
                _socket.Close();
                _socket = null;
            }
            SetConnectionState(ConnectionState.Disconnected);
            // Closed and Error both end here with manual = false. With AutoReconnect set, a new
            // attempt starts after ReconnectDelay, unless Connect or Disconnect comes first.
            if (!manual && Settings.AutoReconnect)
            {
                _reconnect = new CancellationTokenSource();
                // OnlyOnRanToCompletion skips Connect when the delay is cancelled. A drop at 0 s
                // reconnects at about 5 s on a pool thread. A failed attempt raises Error or
                // Closed and comes back here, so attempts repeat every ReconnectDelay until one
                // opens or Disconnect is called.
                Task.Delay(ReconnectDelay, _reconnect.Token).ContinueWith(t => Connect(), TaskContinuationOptions.OnlyOnRanToCompletion);
            }
        }

        public void Send(object data)
        {
            // While not Connected the data is dropped without notice. Otherwise it is sent as text
            // via ToString. The socket is read once, as a Closed event may clear it meanwhile.
            var socket = _socket;
            if (State != ConnectionState.Connected || socket == null)return;
            // data must not be null, since ToString is called on it; any object goes out as its
            // text form.
            socket.Send(data.ToString());
        }

        private void Socket_Opened(object sender, EventArgs e)
        {
            SetConnectionState(ConnectionState.Connected);
        }
        private void Socket_Closed(object sender, EventArgs e)
        {
            Disconnect(false);
        }
        private void Socket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            // The message is empty; the details travel in the wrapped exception.
            RaiseLog(LogLevel.Error, "", new Exceptions.Exception(this, e.Exception, "", LogLevel.Error));
            Disconnect(false);
        }
        private void Socket_DataReceived(object sender, DataReceivedEventArgs e)
        {
            RaiseBytesReceived(e.Data);
        }
        private void Socket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Message is the frame's text, so ObjectReceived handlers receive a string here.
            RaiseObjectReceived(e.Message);
        }
       public WebSocket4Net.WebSocket Socket
        {
            get
            {
                return _socket;
            }
        }
        public ConnectionState State
        {
            get
            {
                return _state;
            }
        }

        private void SetConnectionState(ConnectionState state)
        {
            // Repeats are ignored. For example, Disconnect while already Disconnected raises no
            // event and writes no log.
            if (_state == state)return;
            _state = state;
            OnPropertyChanged("State");
            RaiseLog(LogLevel.Information, "Connection State Changed: " + State.ToString());
            if (ConnectionStateChanged == null)return;
            if (Sync != null && Sync.InvokeRequired)
                Sync.BeginInvoke(ConnectionStateChanged, new object[] { this, state });
            else
                ConnectionStateChanged(this, state);
        }
        private void RaiseBytesReceived(byte[] bytes)
        {
            // The log is written even when no BytesReceived handler is attached.
            RaiseLog(LogLevel.Debug, bytes.Length + " Bytes received ");
            if (BytesReceived == null) return;
            if (Sync != null && Sync.InvokeRequired)
                Sync.BeginInvoke(BytesReceived, new object[] { this, bytes });
            else
                BytesReceived(this, bytes);
        }
        private void RaiseObjectReceived(object o)
        {
            // A null message skips the log but is still passed to ObjectReceived.
            if (o != null) RaiseLog(LogLevel.Debug,"Object Received - " + o);
            if (ObjectReceived == null) return;
            if (Sync != null && Sync.InvokeRequired)
                Sync.BeginInvoke(ObjectReceived, new object[] { this, o });
            else
                ObjectReceived(this, o);
        }

        public event LogDelegate Log;

        protected void RaiseLog(LogLevel level, string info, Exceptions.Exception ex = null)
        {
            if (Log == null) return;
            // Marshalled the same way as the other events, so log handlers run on Sync's thread
            // when it requires invoke.
            if (Sync != null && Sync.InvokeRequired)
                Sync.BeginInvoke(Log, new object[] { this, DateTime.Now, level, info, ex });
            else
                Log(this, DateTime.Now, level, info, ex);
        }
    }
}
