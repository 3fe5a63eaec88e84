using System;
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client
{
    /// <summary>
    /// Клиентское исключение.
    /// </summary>
    public class ClientException : Exception
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="ClientException"/>.
        /// </summary>
        /// <param name="error">Ошибка.</param>
        /// <param name="innerException">Внутреннее исключение.</param>
        public ClientException(Error error, Exception innerException = null)
            : this(GetExceptionMessage(error), error, innerException)
        {
        }

        /// <summary>
        /// Создаёт новый экземпляр <see cref="ClientException"/>.
        /// </summary>
        /// <param name="message">Сообщение.</param>
        /// <param name="error">Ошибка.</param>
        /// <param name="innerException">Внутреннее исключение.</param>
        public ClientException(
            string message,
            Error error = null,
            Exception innerException = null)
            : base(message ?? GetExceptionMessage(error), innerException)
        {
            // Error is never null. Without one, a new error carries this exception's final
            // message.
            Error = error ?? new Error { Message = Message };
        }

        /// <summary>
        /// Ошибка.
        /// </summary>
        public Error Error { get; }

        /// <summary>
        /// Used when no message is given; falls back to a fixed text when error is also null.
        /// </summary>
        private static string GetExceptionMessage(Error error)
        {
            return error?.ToString() ?? "An error has occured";
        }
    }
}
