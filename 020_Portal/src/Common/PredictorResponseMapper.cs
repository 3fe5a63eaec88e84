/*
 * Decodes successful predictor replies from plain UTF-8 text instead of JSON, branching on the
 * requested result type.
 */
using System;
using System.Text;
using Portal.ClientEx.Common.ClusterClient;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    internal class PredictorResponseMapper<T> : IResponseMapper<OperationResult<T>>
    {
        public bool CanMap(Response response)
        {
            // Only a 200 response is mapped here; other codes go to the handler's error path.
            return response.Code == ResponseCode.Ok;
        }

        public OperationResult<T> Map(Response response)
        {
            // The whole body is read as UTF-8 text before parsing.
            string content = Encoding.UTF8.GetString(response.Content.ToArray());
            if (typeof(T) == typeof(AbonentAndUserHolder))
            {
                // The text is split on tabs, for example "A\tB" gives AbonId A and UserId B. Fewer
                // than two parts throws IndexOutOfRangeException, and non-GUID text throws
                // FormatException.
                string[] userAbonent = content.Split('\t');
                var result = new AbonentAndUserHolder
                {
                    AbonId = new Guid(userAbonent[0]),
                    UserId = new Guid(userAbonent[1])
                };
                return OperationResult<T>.CreateSuccessful((int)response.Code, (T)(object)result);
            }
            if (typeof(T) == typeof(Guid))
            {
                // The whole body must be one GUID; extra text or whitespace throws
                // FormatException.
                var result = new Guid(content);
                return OperationResult<T>.CreateSuccessful((int)response.Code, (T)(object)result);
            }
            // Any other T yields UnknownError with no response code.
            return OperationResult<T>.CreateError(OperationStatus.UnknownError);
        }
    }
}
