/*
 * Shortcut overloads for the request sender that plug in the stock result factories and mappers.
 * The untyped call returns a plain OperationResult, and the typed calls return
 * OperationResult<TResponse>. Callers may supply their own mapper, and in the last overload they
 * can also leave out the strategy.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal static class IClusterClientRequestSenderExtensions
    {
        /// <summary>
        /// Вызывает указанный сервис, ответ которого не содержит данных.
        /// </summary>
        public static Task<OperationResult> SendAsync(
            this IClusterClientRequestSender sender, 
            Request request,
            IRequestStrategy strategy,
            ILog log,
            TimeSpan? timeout)
        {
            // Pairs the untyped factory with the untyped mapper, so the result carries only status
            // details and no payload.
            return sender.SendAsync(request, strategy, OperationResultFactory.Instance, SuccessfulResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Вызывает указанный сервис, ожидаем получить ответ.
        /// </summary>
        public static Task<OperationResult<TResponse>> SendAsync<TResponse>(
            this IClusterClientRequestSender sender,
            Request request,
            IRequestStrategy strategy,
            ILog log,
            TimeSpan? timeout)
        {
            // Uses the stock typed mapper, so the caller does not need to say how a response
            // becomes TResponse.
            return sender.SendAsync(request, 
                strategy, 
                OperationResultFactory<TResponse>.Instance, 
                SuccessfulResponseMapper<TResponse>.Instance, 
                log, 
                timeout);
        }
        
        public static Task<OperationResult<TResponse>> SendAsync<TResponse>(
            this IClusterClientRequestSender sender,
            Request request,
            IRequestStrategy strategy,
            IResponseMapper<OperationResult<TResponse>> mapper,
            ILog log,
            TimeSpan? timeout)
        {
            // A custom mapper decides how responses become results, while error results still come
            // from the stock typed factory.
            return sender.SendAsync(request, strategy, OperationResultFactory<TResponse>.Instance, mapper, log, timeout);
        }

        /// <summary>
        /// One attempt on one replica; the mapper decides what counts as a success.
        /// </summary>
        public static Task<OperationResult<TResponse>> SendAsync<TResponse>(
            this IClusterClientRequestSender sender,
            Request request,
            IResponseMapper<OperationResult<TResponse>> successfulMapper,
            ILog log,
            TimeSpan? timeout)
        {
            // The strategy is fixed to Sequential1 here, so callers of this overload cannot choose
            // a parallel or forking strategy.
            return sender.SendAsync(request, RequestStrategy.Sequential1, OperationResultFactory<TResponse>.Instance, successfulMapper, log, timeout);
        }
    }
}
