using System.Collections.Generic;

namespace Portal.Common
{
    public interface IResultFactory<out TResult>
    {
        TResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages);

        TResult CreateError(OperationStatus status, int? responseCode = null);
    }
}
