/*
 * Settings read by WebSocket: Uri, opened on Connect, and AutoReconnect, true by default, which
 * retries a lost connection after a delay.
 */
using System;
using System.ComponentModel;

namespace Garvotix.Communication.Web
{
    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class WebSocketSettings
    {
        public WebSocketSettings() : base()
        {
            AutoReconnect = true;
        }

        public string Uri { get; set; }
        public string Name { get; set; }
        public bool AutoReconnect { get; set; }
    }
}
