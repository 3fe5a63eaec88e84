using System;

namespace Portal.Addresses
{
    /// <summary>
    /// Base type for address requests. A null Version leaves the database version unspecified.
    /// </summary>
    public class RequestWithVersion
    {
        /// <summary>
        /// Дата версии КЛАДР и ФИАС базы данных
        /// </summary>
        public DateTime? Version { get; set; }
    }
}
