/*
 * Callback signature reporting a WCF CommunicationState change from an untyped sender.
 */
using System.ServiceModel;

namespace Garvotix.Communication
{
    public delegate void StateChangedDelegateWcf(object sender, CommunicationState state);
}
