/*
 * Two ints laid out in order, periodMin then periodMax, so the struct can cross to native code
 * with that field order.
 */
using System.Runtime.InteropServices;

namespace Garvotix
{
    [StructLayout(LayoutKind.Sequential)]
    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }
}
