/*
 * Internal request bodies for permission calls: checking an access level, deleting permissions
 * with a search mode, and setting a level. Each pairs a permission subject with permission
 * objects; SetPermissionRequest is fixed once built, while the other two expose setters.
 */
using Kontur.Rest.Filter;
using Portal.Certificates;
using Portal.Common;

namespace Portal.Requisites
{
    internal class CheckAccessLevelRequest
    {
        public CheckAccessLevelRequest(PermissionSubject subject, PermissionObjects objects)
        {
            Subject = subject;
            Objects = objects;
        }

        public PermissionSubject Subject { get; set; }
        public PermissionObjects Objects { get; set; }
    }

    internal class DeletePermissionsRequest
    {
        public DeletePermissionsRequest(PermissionSubject subject, PermissionObjects objects, PermissionSearchMode mode)
        {
            Subject = subject;
            Objects = objects;
            Mode = mode;
        }

        public PermissionSubject Subject { get; set; }
        public PermissionObjects Objects { get; set; }
        public PermissionSearchMode Mode { get; set; }
    }

    /// <summary>
    /// Its properties are read-only, so subject, objects and level are fixed by the constructor.
    /// </summary>
    internal class SetPermissionRequest
    {
        public SetPermissionRequest(PermissionSubject subject, PermissionObjects objects, AccessLevel accessLevel)
        {
            Subject = subject;
            Objects = objects;
            AccessLevel = accessLevel;
        }


        public PermissionSubject Subject { get; }

        public PermissionObjects Objects { get; }

        public AccessLevel AccessLevel { get; }
    }
}
