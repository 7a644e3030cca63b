using System;

namespace Garvotix
{
    /// <summary>
    /// Precision levels for the timer
    /// </summary>
    [Serializable]
    public enum Precision
    {
        /// <summary>
        /// Tenth of a second precision
        /// </summary>
        p_10 = 1,
        /// <summary>
        /// Hundredth of a second precision
        /// </summary>
        p_100 = 2,
        /// <summary>
        /// Thousandth of a second precision
        /// </summary>
        p_1000 = 3,
        /// <summary>
        /// Ten thousandths of a second precision
        /// </summary>
        p_10000 = 4,
        /// <summary>
        /// Hundred thousandths of a second precision
        /// </summary>
        p_100000 = 5,
        /// <summary>
        /// Millionth of a second precision
        /// </summary>
        p_1000000 = 6,
        /// <summary>
        /// Ten millionths of a second precision
        /// </summary>
        p_10000000 = 7,
    }
}
