/*
 * Carries a check of a subject's operations on objects at a given hierarchy level within a named
 * service, plus an optional audit context. Instances come either from JSON deserialization or from
 * the builder returned by Create.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization;
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class CheckObjectsByHierarchyLevelRequest : ICheckRequest, IServiceNameRequest, ISubjectIdentityRequest
    {
        [JsonConstructor]
        internal CheckObjectsByHierarchyLevelRequest(string service, ISubjectIdentity subjectIdentity, List<string> operations, int? hierarchyLevel, Dictionary<string, string> auditContext = null)
        {
            Service = service;
            SubjectIdentity = subjectIdentity;
            // A missing level, for example an absent JSON field, becomes 1, which is the same
            // default Create uses.
            HierarchyLevel = hierarchyLevel ?? 1;
            Operations = operations;
            AuditContext = auditContext;
        }

        public string Service { get; }

        public ISubjectIdentity SubjectIdentity { get; }

        public IList<string> Operations { get; }

        public int HierarchyLevel { get; }

        public Dictionary<string, string> AuditContext { get; }

        public static CheckObjectsByHierarchyLevelRequestBuilder Create(ISubjectIdentity subject, int hierarchyLevel = 1) => new CheckObjectsByHierarchyLevelRequestBuilder(subject, hierarchyLevel);
    }
}
