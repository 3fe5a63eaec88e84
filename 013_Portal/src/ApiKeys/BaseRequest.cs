/*
 * Holds InitiatorId, a Guid marked as a required body parameter, which the derived request types
 * inherit.
 */
using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class BaseRequest
    {
        /// <summary>
        /// Id пользователя, выполняющего действия.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public Guid InitiatorId { get; set; }
    }
}
