/*
 * Internal contract that yields a sequence of service names.
 */
using System.Collections.Generic;

namespace Portal.Requisites
{
    internal interface IServiceNamesProvider
    {
        IEnumerable<string> GetServiceNames();
    }
}
