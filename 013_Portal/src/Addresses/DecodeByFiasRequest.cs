using System;

namespace Portal.Addresses
{
    /// <summary>
    /// Параметры операции Decode
    /// </summary>
    public class DecodeByFiasRequest : RequestWithVersion
    {
        /// <summary>
        /// Идентификатор адресного объекта
        /// </summary>
        public Guid Code { get; set; }
    }
}
