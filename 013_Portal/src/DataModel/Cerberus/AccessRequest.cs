/*
 * Request bodies for access checks come in two families. CheckAccessRequest and
 * CheckOperationsRequest mark Service and ClientSessionId with JsonIgnore, so Json.NET writes only
 * the roles or operations lists into their JSON. The subject variants derive from
 * BaseCheckSubjectRequest and serialize Service and SubjectIdentity together with their lists. In
 * both families the object variants extend the operations variants by inheritance and add an
 * Objects list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class BaseCheckSubjectRequest
    {
        public string Service { get; set; }
        public ISubjectIdentity SubjectIdentity { get; set; }
    }

    public class CheckAccessRequest : ICheckRequest
    {
        [JsonIgnore]
        public string Service { get; set; }

        [JsonProperty("roles")]
        public IList<string> Roles { get; set; }

        [JsonIgnore]
        public string ClientSessionId { get; set; }

        /// <summary>
        /// Defaults to false and, being JsonIgnore, never reaches the serialized body.
        /// </summary>
        [JsonIgnore]
        public bool ReturnUserRoles { get; set; } = false;
    }

    public class CheckObjectsRequest : CheckOperationsRequest
    {
        public IList<string> Objects { get; set; }
    }

    public class CheckOperationsRequest : ICheckRequest
    {
        [JsonIgnore]
        public string Service { get; set; }

        public IList<string> Operations { get; set; }

        [JsonIgnore]
        public string ClientSessionId { get; set; }
    }

    public class CheckSubjectAccessRequest : BaseCheckSubjectRequest
    {
        public IList<string> Roles { get; set; }
    }

    public class CheckSubjectObjectsRequest : CheckSubjectOperationsRequest
    {
        public IList<string> Objects { get; set; }
    }

    public class CheckSubjectOperationsRequest : BaseCheckSubjectRequest
    {
        public IList<string> Operations { get; set; }
    }
}
