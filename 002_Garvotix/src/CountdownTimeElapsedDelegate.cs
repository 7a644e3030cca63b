using System;

namespace Garvotix
{
    /// <summary>
    /// Delegate for elapsed countdown time
    /// </summary>
    /// <param name="ts"></param>
    public delegate void CountdownTimeElapsedDelegate(TimeSpan ts);

    /// <summary>
    /// Delegate for a counter finish
    /// </summary>
    public delegate void CountdownFinishedDelegate();
}
