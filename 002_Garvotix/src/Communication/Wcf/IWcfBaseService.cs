using System;
using System.ServiceModel;

namespace Garvotix.Communication.Wcf
{
    /// <summary>
    /// Provides a service interface for a Wcf Server
    /// </summary>
    [ServiceContract]
    public interface IWcfBaseService
    {
        /// <summary>
        /// Gets the servertime
        /// </summary>
        [OperationContract]
        DateTime GetServerTime();
    }
}
