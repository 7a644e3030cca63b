using System.ComponentModel;

namespace Garvotix.Assorted
{
    /// <summary>
    /// Delegate for a property change that carries the old and the new value
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    /// <param name="oldvalue"></param>
    /// <param name="newvalue"></param>
    public delegate void ExtendedPropertyChangedEventHandler(object sender, PropertyChangedEventArgs args, object oldvalue, object newvalue);
}
