using System;

namespace Portal.Addresses
{
    /// <summary>
    /// Batch decode by FIAS GUIDs.
    /// </summary>
    public class DecodeByFiasPackRequest : RequestWithVersion
    {
        /// <summary>
        /// Массив идентификаторов адресных объектов
        /// </summary>
        public Guid[] Codes { get; set; }
    }
}
