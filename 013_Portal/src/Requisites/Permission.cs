/*
 * Grants a subject an access level over a set of objects, with its own id and an owner id. The
 * constructor rejects null subject or objects and AccessLevel.None. The public setters do not
 * repeat these checks.
 */
using System;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    [JsonObject(ItemRequired = Required.Always)]
    public class Permission
    {
        public Permission(Guid permissionId, Guid permissionOwnerId, PermissionSubject subject, PermissionObjects objects, AccessLevel accessLevel)
        {
            if (subject == null)
                throw new ArgumentNullException("subject");

            if (objects == null)
                throw new ArgumentNullException("objects");

            // None is refused here, so a freshly built Permission always has a real level.
            if (accessLevel == AccessLevel.None)
                throw new ArgumentException("Permission can't have 'None' access level.", "accessLevel");

            PermissionId = permissionId;
            PermissionOwnerId = permissionOwnerId;
            Subject = subject;
            Objects = objects;
            AccessLevel = accessLevel;
        }

        public Guid PermissionId { get; set; }
        public Guid PermissionOwnerId { get; set; }
        public PermissionSubject Subject { get; set; }
        public PermissionObjects Objects { get; set; }
        public AccessLevel AccessLevel { get; set; }

        /// <summary>
        /// Goes through the constructor, so validation runs again. Subject and Objects are passed
        /// as the same references, not copied.
        /// </summary>
        public Permission Clone()
        {
            return new Permission(PermissionId, PermissionOwnerId, Subject, Objects, AccessLevel);
        }
    }
}
