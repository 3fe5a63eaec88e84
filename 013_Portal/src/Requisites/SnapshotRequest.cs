/*
 * Carries a non-nullable offset, 0 by default, and a list of requisite names.
 */
using System.Collections.Generic;

namespace Portal.Requisites
{
    public class SnapshotRequest
    {
        public long Offset { get; set; }
        public IList<string> Requisites { get; set; }
    }
}
