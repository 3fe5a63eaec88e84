using System.Collections.Generic;
namespace Portal.Common
{
    /// <summary>
    /// Результат операции в API Порталов
    /// </summary>
    public class OperationResult
    {
        /// <summary>
        /// May be null; the public property swaps in a shared empty list.
        /// </summary>
        private readonly IList<string> serviceErrorMessages;

        internal OperationResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages)
        {
            Status = status;
            ServiceResponseCode = serviceResponseCode;
            ServiceErrorStatus = serviceErrorStatus;
            this.serviceErrorMessages = serviceErrorMessages;
        }

        /// <summary>
        /// Success results carry no error status and no messages.
        /// </summary>
        public static OperationResult CreateSuccessful(int responseCode)
        {
            return new OperationResult(OperationStatus.Success, responseCode, null, null);
        }

        public static OperationResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return new OperationResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages);
        }

        /// <summary>
        /// For failures without a parsed service body, such as UnknownError with just the HTTP
        /// code.
        /// </summary>
        public static OperationResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return new OperationResult(status, responseCode, null, null);
        }

        /// <summary>
        /// Статус, в котором завершилась операция в API Порталов
        /// </summary>
        public OperationStatus Status { get; }

        /// <summary>
        /// HTTP-код ответа сервиса
        /// </summary>
        public int? ServiceResponseCode { get; }

        /// <summary>
        /// Статус ответа сервиса
        /// </summary>
        public ErrorStatus? ServiceErrorStatus { get; }

        /// <summary>
        /// Детальное описание ошибки
        /// </summary>
        public IList<string> ServiceErrorMessages => serviceErrorMessages ?? emptyMessages;

        /// <summary>
        /// Проверяет, есть ли в операции ошибка
        /// </summary>
        /// <returns>Истина, если ошибки нет</returns>
        public bool IsSuccessful()
        {
            // Only Success counts; every other status, ServiceError included, is a failure.
            return Status == OperationStatus.Success;
        }

        /// <summary>
        /// Проверяет, есть ли в операции ошибка
        /// </summary>
        /// <exception cref="PortalClientException">Если в результате есть ошибка</exception>
        public void EnsureSuccess()
        {
            if (!IsSuccessful())
                throw new PortalClientException(this);
        }

        /// <summary>
        /// Shared single array; it is fixed-size, so callers cannot add to it.
        /// </summary>
        private static readonly IList<string> emptyMessages = new string[0];
    }
}
