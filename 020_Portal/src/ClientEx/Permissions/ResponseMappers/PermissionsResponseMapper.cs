/*
 * Maps a 200 OK permissions response to a successful result whose value is the deserialized body;
 * subclasses change only how the body is read.
 */
using System.Net;
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Permissions.ResponseMappers
{
    internal class PermissionsResponseMapper<TResult> : IResponseMapper<OperationResult<TResult>>
    {
        /// <summary>
        /// Only 200 OK counts as mappable, so every other status goes to the response handler's
        /// error path.
        /// </summary>
        public bool CanMap(Response response)
        {
            return response.Code == (ResponseCode) HttpStatusCode.OK;
        }

        public OperationResult<TResult> Map(Response response)
        {
            // Deserialize is virtual, so subclasses such as the batch mapper can change the body
            // format while Map stays the same.
            var result = Deserialize(response);
            // The result code is the response's numeric status, which is 200 whenever CanMap held.
            return OperationResult<TResult>.CreateSuccessful((int) response.Code, result);
        }

        /// <summary>
        /// Default reading uses a fresh Serializer on the body stream and returns whatever it
        /// produces for TResult.
        /// </summary>
        protected virtual TResult Deserialize(Response response)
        {
            var serializer = new Serializer();
            var result = serializer.Deserialize<TResult>(response.Content.ToMemoryStream());
            return result;
        }
    }
}
