/*
 * Holds one shared 15-second timeout value.
 */
using System;

namespace Drive2.Client
{
    internal static class DefaultTimeouts
    {
        public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(15);
    }
}
