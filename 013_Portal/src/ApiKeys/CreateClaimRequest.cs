/*
 * Request for creating a claim: it inherits InitiatorId and adds Name, a required body parameter,
 * and Description, an optional body parameter that stays null when unset.
 */
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class CreateClaimRequest : BaseRequest
    {
        /// <summary>
        /// Наименование требования.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body, required: true)]
        public string Name { get; set; }

        /// <summary>
        /// Описание (назначение) требования.
        /// </summary>
        [RequestParameterProperties(RequestVariableLocation.Body)]
        public string Description { get; set; }
    }
}
