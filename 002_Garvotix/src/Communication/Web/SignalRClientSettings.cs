/*
 * Connection settings read by SignalRClient: Url for the HubConnection and HubName for the proxy
 * created on each Connect.
 */
using System;
using System.ComponentModel;

namespace Garvotix.Communication.Web
{
    [Serializable, TypeConverter(typeof(ExpandableObjectConverter))]
    public class SignalRClientSettings
    {
        public SignalRClientSettings()
        {
            Url = "http://localhost:8080/";
            Name = "Client";
            // Starts empty and must be set to the server hub's name before Connect creates the
            // proxy.
            HubName = "";
            IsEnabled = true;
        }

        public string Url { get; set; }
        public string Name { get; set; }
        public string HubName { get; set; }
        public bool IsEnabled { get; set; }


        public override string ToString()
        {
            return Url + "/" + HubName;
        }
    }
}
