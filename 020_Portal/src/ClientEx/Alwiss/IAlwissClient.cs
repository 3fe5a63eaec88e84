/*
 * Declares an internal call that takes a uri and returns external topology uris as a string
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;

namespace Portal.ClientEx.Alwiss {
	internal interface IAlwissClient {
		Task<OperationResult<Dictionary<string, string>>> GetExternalTopologyUris(string uri, TimeSpan? timeout = null);
	}
}
