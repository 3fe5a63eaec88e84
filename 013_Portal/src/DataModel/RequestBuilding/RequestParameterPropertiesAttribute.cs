/*
 * Attribute that tags a class, field or property with request-parameter details. It builds a
 * RequestParameter with no type and no description.
 */
using System;

namespace Portal.DataModel.RequestBuilding
{
    /// <summary>
    /// AllowMultiple is true, so one member may carry several of these.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class RequestParameterPropertiesAttribute : Attribute
    {
        public RequestParameter Parameter;

        /// <summary>
        /// This form sets no parameter name; the other constructor takes one, such as clientId or
        /// scopeName.
        /// </summary>
        public RequestParameterPropertiesAttribute(RequestVariableLocation requestVariableLocation,
            bool required = false)
        {
            Parameter = new RequestParameter("", requestVariableLocation, null, required);
        }

        public RequestParameterPropertiesAttribute(RequestVariableLocation requestVariableLocation, string variableName,
            bool required = false)
        {
            Parameter = new RequestParameter(variableName, requestVariableLocation, null, required);
        }
    }
}
