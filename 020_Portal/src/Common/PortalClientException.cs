/*
 * Wraps a failed OperationResult in an exception, exposing its status, HTTP code and service error
 * details, and builds a readable message from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Portal.Common
{
    /// <summary>
    /// Исключение, выбрасываемое при неуспешном вызове API Порталов
    /// </summary>
    public class PortalClientException : Exception
    {
        private readonly OperationResult operationResult;

        /// <summary>
        /// With only a message, operationResult stays null, so the properties fall back to
        /// UnknownError, null codes and an empty message list.
        /// </summary>
        public PortalClientException(string message) : base(message)
        {
        }

        /// <summary>
        /// result must not be null, since FormatMessage reads it before the field is set.
        /// </summary>
        public PortalClientException(OperationResult result) : base(FormatMessage(result))
        {
            operationResult = result;
        }

        /// <summary>
        /// Статус ошибки
        /// </summary>
        public OperationStatus Status => operationResult?.Status ?? OperationStatus.UnknownError;

        /// <summary>
        /// HTTP-код ошибки, который вернул сервис
        /// </summary>
        public int? ServiceResponseCode => operationResult?.ServiceResponseCode;

        /// <summary>
        /// Статус ошибки, который вернул сервис
        /// </summary>
        public ErrorStatus? ServiceErrorStatus => operationResult?.ServiceErrorStatus;

        /// <summary>
        /// Сообщения, подробно описывающие ошибку
        /// </summary>
        public IList<string> ServiceErrorMessages => operationResult?.ServiceErrorMessages ?? new string[0];

        /// <summary>
        /// Each optional part is added only when present. For example, status ServiceError, code
        /// 400 and messages a and b give the status and code sentences, then "Error messages:",
        /// then one tab-indented "---&gt; " line per message.
        /// </summary>
        private static string FormatMessage(OperationResult result)
        {
            var messageBuilder = new StringBuilder();
            messageBuilder.AppendFormat("Request failed with status '{0}'. ", result.Status);

            if (result.ServiceResponseCode.HasValue)
                messageBuilder.AppendFormat("Response code = '{0}'. ", result.ServiceResponseCode.Value);

            if (result.ServiceErrorStatus.HasValue)
                messageBuilder.AppendFormat("Error status = '{0}'. ", result.ServiceErrorStatus.Value);

            // OperationResult.ServiceErrorMessages falls back to an empty list, so this block is
            // skipped when there are no messages.
            if (result.ServiceErrorMessages.Any())
            {
                messageBuilder.AppendLine("Error messages:");

                foreach (var message in result.ServiceErrorMessages)
                    messageBuilder.Append('\t').AppendLine("---> " + message);
            }

            return messageBuilder.ToString();
        }
    }
}
