/*
 * Holds the thirty-second timeout used when a client gets none.
 */
using System;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal class ClusterClientConstants
    {
        public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(30);
    }
}
