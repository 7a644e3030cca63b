/*
 * Three connection summaries with explicit values: all 0, some 1, none 2.
 */
namespace Garvotix.Data
{
    public enum DataConnectionState
    {
        AllConnected = 0,
        SomeConnected = 1,
        NoneConnected = 2
    }
}
