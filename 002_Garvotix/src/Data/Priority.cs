/*
 * Serializable two-value enum; Master is 0 and Backup is 1.
 */
using System;

namespace Garvotix.Data
{
    [Serializable]
    public enum Priority
    {
        Master,
        Backup
    }
}
