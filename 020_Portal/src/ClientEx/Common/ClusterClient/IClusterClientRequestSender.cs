/*
 * Declares an internal generic send that takes a request, a strategy, a result factory, a response
 * mapper, a log and a timeout, and yields a result whose type is constrained to OperationResult.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Common.ClusterClient {
	internal interface IClusterClientRequestSender {
		Task<TResult> SendAsync<TResult>(
				Request request,
				IRequestStrategy strategy,
				IResultFactory<TResult> resultFactory,
				IResponseMapper<TResult> mapper,
				ILog localLog,
				TimeSpan? timeout)
			where TResult : OperationResult;
	}
}
