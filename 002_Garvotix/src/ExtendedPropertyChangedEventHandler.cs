/*
 * Property-change callback that also passes the old and new values as object.
 */
using System.ComponentModel;

namespace Garvotix
{
    public delegate void ExtendedPropertyChangedEventHandler(
      object sender,
      PropertyChangedEventArgs args,
      object oldvalue,
      object newvalue);
}
