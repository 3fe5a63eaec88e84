/*
 * Wraps a value or an error in a Result, so the cluster client can pick either branch with a
 * fluent call after awaiting a deserializer.
 */
using Kontur.IDevOps.Core.Result;

namespace Normativ.PublicApi.Client.Core.Helpers
{
    internal static class ResultExtensions
    {
        public static Result<T, TError> ToSuccessResult<T, TError>(this T value) where T : class where TError : ResultError =>
            Result<T, TError>.Success(value);

        public static Result<T, TError> ToErrorResult<T, TError>(this TError error) where T : class where TError : ResultError =>
            Result<T, TError>.Error(error);
    }
}
