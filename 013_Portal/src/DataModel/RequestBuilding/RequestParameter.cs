/*
 * Describes one request parameter: its name, where it goes in the request, its type, whether it is
 * required, and an optional description.
 */
using System;

namespace Portal.DataModel.RequestBuilding
{
    public class RequestParameter
    {
        /// <summary>
        /// Public mutable fields, so any holder of an instance can change them after construction.
        /// </summary>
        public string VariableName;
        public RequestVariableLocation VariableLocation;
        public Type VariableType;
        public bool Required;
        public string Description;

        public RequestParameter(
            string variableName,
            RequestVariableLocation requestVariableLocation,
            Type variableType,
            bool required = false,
            string description = null
        )
        {
            VariableName = variableName;
            VariableLocation = requestVariableLocation;
            VariableType = variableType;
            Required = required;
            Description = description;
        }
    }
}
