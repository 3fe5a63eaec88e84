/*
 * Decodes a successful predictor user search reply from JSON into a list of heuristic results. Any
 * parse failure or null list becomes an UnknownError result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Portal.ClientEx.Common.ClusterClient;
using Portal.DataModel.Predictor;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    internal class PredictorUserSearchHeuristicMapper : IResponseMapper<OperationResult<IList<UserSearchHeuristicResult>>>
    {
        public bool CanMap(Response response)
        {
            return response.Code == ResponseCode.Ok;
        }

        public OperationResult<IList<UserSearchHeuristicResult>> Map(Response response)
        {
            string content = Encoding.UTF8.GetString(response.Content.ToArray());
            try
            {
                // The JSON is parsed with the default serializer settings.
                var users = JsonSerializer.DeserializeWithDefaultSettings<IList<UserSearchHeuristicResult>>(content);
                if (users != null)
                {
                    // An empty JSON array still counts as success with an empty list.
                    return OperationResult<IList<UserSearchHeuristicResult>>.CreateSuccessful((int)response.Code, users);
                }
            }
            catch (Exception)
            { }
            return OperationResult<IList<UserSearchHeuristicResult>>.CreateError(OperationStatus.UnknownError);
        }
    }
}
