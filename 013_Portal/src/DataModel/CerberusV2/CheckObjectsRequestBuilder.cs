/*
 * Fluent builder for CheckObjectsByNameRequest: a subject and initial objects are fixed at
 * construction, then service, operations, extra objects, a permissions-details flag and an audit
 * context are set by chained calls that each return this instance. Build hands over the builder's
 * objects list itself but a fresh copy of the operations, so AppendObject after Build also changes
 * the Objects of a request already built.
 */
using System.Collections.Generic;
using System.Linq;

namespace Portal.DataModel.CerberusV2
{
    public class CheckObjectsRequestBuilder
    {
        private readonly List<Object> objects;
        private readonly ISubjectIdentity subject;
        private string service;
        private bool needPermissionsDetails;
        private HashSet<string> operations = new HashSet<string>();
        private Dictionary<string, string> auditContext;

        internal CheckObjectsRequestBuilder(ISubjectIdentity subject, IEnumerable<Object> objects)
        {
            this.subject = subject;
            // ToList copies the incoming sequence, so AppendObject adds to this builder's own list
            // and not to the caller's collection; a null sequence throws here.
            this.objects = objects.ToList();
        }

        public CheckObjectsRequestBuilder WithService(string service)
        {
            this.service = service;
            return this;
        }

        public CheckObjectsRequestBuilder WithOperations(IEnumerable<string> operations)
        {
            // Replaces any operations appended earlier rather than merging with them.
            this.operations = new HashSet<string>(operations);
            return this;
        }

        public CheckObjectsRequestBuilder AppendOperation(string operation)
        {
            this.operations.Add(operation);
            return this;
        }

        public CheckObjectsRequestBuilder AppendObject(Object @object)
        {
            this.objects.Add(@object);
            return this;
        }

        public CheckObjectsRequestBuilder WithPermissionsDetails(bool isNeedPermissionsDetails)
        {
            needPermissionsDetails = isNeedPermissionsDetails;
            return this;
        }

        public CheckObjectsRequestBuilder WithAuditContext(Dictionary<string, string> auditContext)
        {
            this.auditContext = auditContext;
            return this;
        }

        public CheckObjectsByNameRequest Build() => new CheckObjectsByNameRequest(
            service,
            subject,
            objects,
            new List<string>(operations),
            needPermissionsDetails,
            auditContext
        );
    }
}
