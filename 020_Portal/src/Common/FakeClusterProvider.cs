/*
 * Returns a fixed list of three entries built from one literal, without any topology lookup.
 */
using System;
using System.Collections.Generic;
using Vostok.Clusterclient.Core.Topology;

namespace Portal.Common
{
    internal class FakeClusterProvider : IClusterProvider
    {
        public IList<Uri> GetCluster()
        {
            return new List<Uri> { new Uri(""), new Uri(""), new Uri("") };
        }
    }
}
