/*
 * Extends the framework HttpClient so that its base address, timeout and Accept headers come from
 * an HttpClientSettings object, applied by Initialize during construction. Two JSON post helpers
 * serialize the body with Json.NET, one dropping reference loops and one preserving object
 * references. Log and PropertyChanged let a host observe the client.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Garvotix.Exceptions;
using Garvotix.Logging;
using Newtonsoft.Json;
using Garvotix.Serializing;


namespace Garvotix.Communication.Web
{
    public class HttpClient : System.Net.Http.HttpClient, ILogSource, INotifyPropertyChanged
    {
        private Serializer _serializer;

        public ISynchronizeInvoke Sync { get; set; }
        public HttpClientSettings Settings { get; set; }

        public HttpClient(ISynchronizeInvoke sync, HttpClientSettings settings)
        {
            Sync = sync;
            Settings = settings;
            _serializer = new Serializer();
            // Initialize is virtual and runs inside this constructor, so an override runs before
            // the constructor body of any derived class.
            Initialize();
        }
        public HttpClient(HttpClientSettings settings) : this(null, settings)
        {    
        }

        /// <summary>
        /// A property pointing back to an object already being written is left out of the JSON
        /// instead of making serialization throw.
        /// </summary>
        public Task<HttpResponseMessage> PostAsyncJsonWithoutLoopReferences<T>(string uri, T o)
        {
            return this.PostAsync(uri, o, new JsonMediaTypeFormatter() {SerializerSettings = new JsonSerializerSettings() {ReferenceLoopHandling = ReferenceLoopHandling.Ignore}});
        }
        public Task<HttpResponseMessage> PostAsyncJson<T>(string uri, T o)
        {
            // Objects carry $id and $ref metadata, so shared and cyclic references survive, but
            // the receiving side must understand that format.
            return this.PostAsync(uri, o, new JsonMediaTypeFormatter() {SerializerSettings = new JsonSerializerSettings() {PreserveReferencesHandling = PreserveReferencesHandling.Objects}});
        }
        
        public virtual void Initialize()
        {
            // The Uri constructor throws unless BaseAddress is absolute. HttpClient also rejects
            // changes to BaseAddress and Timeout once a request has been sent, so Initialize only
            // works before first use.
            BaseAddress = new Uri(Settings.BaseAddress);
            Timeout = Settings.Timeout.BaseSpan;
            // Cleared first so that a second Initialize does not leave duplicate Accept entries.
            DefaultRequestHeaders.Accept.Clear();           
            foreach (string s in Settings.RequestHeaders)
            {
                MediaTypeWithQualityHeaderValue v;
                // Entries such as "application/json" or "application/json; q=0.9" parse. An entry
                // that fails is logged and skipped, and the others are still added.
                if (MediaTypeWithQualityHeaderValue.TryParse(s, out v))
                    DefaultRequestHeaders.Accept.Add(v);
                else
                    RaiseLog(LogLevel.Error, "Cannot parse Requestheader: " + s);
            }
        }

        public event LogDelegate Log;
        protected void RaiseLog(LogLevel level, string message, Exceptions.Exception ex = null)
        {
            if (Log == null) return;
            Log(this, DateTime.Now, level, message, ex);
        }



        public event PropertyChangedEventHandler PropertyChanged;
        protected internal void RaisePropertyChanged(string propertyname)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
