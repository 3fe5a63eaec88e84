/*
 * Adds an "auth.sid" Authorization header carrying a session id supplied by a delegate, and leaves
 * the request unchanged whenever no id is available.
 */
using System;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Transforms;

namespace Portal.Client.Base.Authentication
{
    internal class SessionTransform : IAsyncRequestTransform, IRequestTransformMetadata
    {
        internal readonly Func<Task<string>> GetSidTaskFunc;

        public SessionTransform(Func<Task<string>> getSidTaskFunc)
        {
            GetSidTaskFunc = getSidTaskFunc;
        }

        public async Task<Request> TransformAsync(Request request)
        {
            // A request that already has an Authorization header keeps it and is returned as is.
            if (request.Headers?.Authorization != null)
                return request;
            
            // A null delegate, or a delegate that returns a null task, leaves the request
            // unchanged.
            var getSidTask = GetSidTaskFunc?.Invoke();

            if (getSidTask == null)
                return request;
            
            var sid = await getSidTask.ConfigureAwait(false);

            // A null or empty id also means no header is added.
            if (string.IsNullOrEmpty(sid))
                return request;

            return request.WithAuthorizationHeader("auth.sid", sid);
        }
    }
}
