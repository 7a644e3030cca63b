using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Garvotix.Communication.Web
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class HttpClientSettings : ObservableObject
    {
        private bool _enabled;

        public string Name { get; set; }

        /// <summary>
        /// The designer edits the list as lines of text. Each line is later parsed as one Accept
        /// media type by HttpClient.Initialize.
        /// </summary>
        [Editor("System.Windows.Forms.Design.StringCollectionEditor,System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public List<string> RequestHeaders { get; set; }
        public string BaseAddress { get; set; }
        public ETimeSpan Timeout { get; set; }
     
        public HttpClientSettings()
        {
            Name = "HttpClient1";
            // Must stay an absolute URI, because Initialize passes it straight to the Uri
            // constructor.
            BaseAddress = "http://localhost/";
            Timeout = new ETimeSpan(0, 1, 0, 0);
            RequestHeaders = new List<string>();
            Enabled = true;
        }

        /// <summary>
        /// Of these properties, only Enabled raises a change notification; the others change
        /// silently.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged("Enabled");
            }
        }
    }
}
