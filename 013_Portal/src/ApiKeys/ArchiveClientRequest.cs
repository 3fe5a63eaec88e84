using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Archives a client. RevocationDate is optional in the body.
    /// </summary>
    public class ArchiveClientRequest : ClientRequest
    {
        /// <summary>
        /// Дата и время прекращения действия клиента.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public DateTime? RevocationDate { get; set; }
    }
}
