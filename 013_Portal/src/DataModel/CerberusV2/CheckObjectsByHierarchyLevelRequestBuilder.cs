/*
 * Fluent builder that collects a service name, a set of operations and an audit context for a
 * subject and hierarchy level fixed at construction, then produces a
 * CheckObjectsByHierarchyLevelRequest. Each With or Append call changes this instance and returns
 * it, so calls chain. Build copies the operation set into a new list, so later changes to the
 * builder's operations don't reach a request already built.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class CheckObjectsByHierarchyLevelRequestBuilder
    {
        private readonly int hierarchyLevel;
        private readonly ISubjectIdentity subject;
        private string service;
        /// <summary>
        /// Starts empty so AppendOperation works without a prior WithOperations, and being a set it
        /// keeps a repeated operation only once.
        /// </summary>
        private HashSet<string> operations = new HashSet<string>();
        private Dictionary<string, string> auditContext;

        internal CheckObjectsByHierarchyLevelRequestBuilder(ISubjectIdentity subject, int hierarchyLevel)
        {
            this.subject = subject;
            this.hierarchyLevel = hierarchyLevel;
        }

        public CheckObjectsByHierarchyLevelRequestBuilder WithService(string service)
        {
            this.service = service;
            return this;
        }

        public CheckObjectsByHierarchyLevelRequestBuilder WithOperations(IEnumerable<string> operations)
        {
            // Replaces, rather than merges with, any operations appended so far; duplicates in the
            // input collapse to one.
            this.operations = new HashSet<string>(operations);
            return this;
        }

        public CheckObjectsByHierarchyLevelRequestBuilder AppendOperation(string operation)
        {
            this.operations.Add(operation);
            return this;
        }

        public CheckObjectsByHierarchyLevelRequestBuilder WithAuditContext(Dictionary<string, string> auditContext)
        {
            this.auditContext = auditContext;
            return this;
        }

        public CheckObjectsByHierarchyLevelRequest Build() => new CheckObjectsByHierarchyLevelRequest(
            service,
            subject,
            new List<string>(operations),
            hierarchyLevel,
            auditContext
        );
    }
}
