/*
 * Request to check a subject's operations against a list of objects, built through
 * CheckObjectsRequestBuilder from the two Create overloads. The constructor is internal and marked
 * as Newtonsoft.Json's constructor, so outside code gets instances from the builder or from
 * deserialization. The lists it receives are stored without copying.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class CheckObjectsByNameRequest : ICheckRequest, IServiceNameRequest, ISubjectIdentityRequest
    {
        [JsonConstructor]
        internal CheckObjectsByNameRequest(string service, ISubjectIdentity subjectIdentity, List<Object> objects, List<string> operations, bool needPermissionsDetails = false, Dictionary<string, string> auditContext = null)
        {
            Service = service;
            SubjectIdentity = subjectIdentity;
            Operations = operations;
            Objects = objects;
            NeedPermissionsDetails = needPermissionsDetails;
            AuditContext = auditContext;
        }

        public string Service { get; }
        public ISubjectIdentity SubjectIdentity { get; }
        public IReadOnlyList<string> Operations { get; }
        public IReadOnlyList<Object> Objects { get; }
        public bool NeedPermissionsDetails { get; }
        public Dictionary<string, string> AuditContext { get; }

        public static CheckObjectsRequestBuilder Create(ISubjectIdentity subject, IEnumerable<Object> objects) => new CheckObjectsRequestBuilder(subject, objects);

        /// <summary>
        /// The single-object overload wraps the object in a one-element array so both overloads
        /// share one builder constructor.
        /// </summary>
        public static CheckObjectsRequestBuilder Create(ISubjectIdentity subject, Object @object) => new CheckObjectsRequestBuilder(subject, new[] { @object });
    }
}
