/*
 * Looks up a client by either name or id. Each public constructor sets only one of them and leaves
 * the other null.
 */
using System;
using Portal.DataModel.RequestBuilding;

namespace Portal.ApiKeys
{
    public class ResolveClientRequest
    {
        public ResolveClientRequest(string name)
        {
            Name = name;
        }

        public ResolveClientRequest(Guid id)
        {
            Id = id;
        }

        /// <summary>
        /// Parameterless constructor for use inside the assembly; it leaves both lookup values
        /// null.
        /// </summary>
        internal ResolveClientRequest()
        {
        }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public string Name { get; set; }

        [RequestParameterProperties(RequestVariableLocation.Body, false)]
        public Guid? Id { get; set; }
    }
}
