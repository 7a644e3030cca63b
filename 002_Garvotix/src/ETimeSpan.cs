using System;

namespace Garvotix
{
    /// <summary>
    /// Holds a TimeSpan, built like TimeSpan from days, hours, minutes and seconds.
    /// </summary>
    [Serializable]
    public class ETimeSpan
    {
        public TimeSpan BaseSpan { get; set; }

        public ETimeSpan(int days, int hours, int minutes, int seconds)
        {
            BaseSpan = new TimeSpan(days, hours, minutes, seconds);
        }
    }
}
