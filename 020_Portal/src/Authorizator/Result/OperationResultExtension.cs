/*
 * Pulls identifiers out of a failed result's service error messages, as long as the status is
 * IncorrectRequest or AccessToObjectsDenied and messages exist. Every other case returns an empty
 * list.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.Authorizator;

namespace Portal.Authorizator.Result
{
    public static class OperationResultExtension
    {
        public static List<Identifier> GetObjectIds(this OperationResult operationResult)
        {
            // && binds tighter than ||, so the list is empty when the status is neither of the
            // two, or when there are no messages.
            if (operationResult.ServiceErrorStatus != ErrorStatus.IncorrectRequest && operationResult.ServiceErrorStatus != ErrorStatus.AccessToObjectsDenied ||
                operationResult.ServiceErrorMessages == null) return new List<Identifier>();

            var results = new List<Identifier>();
            foreach (var message in operationResult.ServiceErrorMessages)
            {
                // Messages that do not parse are skipped. For example, ["denied", validId] yields
                // one identifier.
                if (Identifier.TryParse(message, out var id))
                    results.Add(id);
            }
            return results;
        }
    }
}
