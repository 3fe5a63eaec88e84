/*
 * Declares an empty public class with no members.
 */
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;

namespace Portal.ClientEx.Common.ClusterClient
{
    public class DefaultStrategyBuilder
    {
        
    }
}
