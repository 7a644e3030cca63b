/*
 * Two-value timer mode: OneShot is 0 and Periodic is 1.
 */
namespace Garvotix
{
    public enum TimerMode
    {
        OneShot,
        Periodic
    }
}
