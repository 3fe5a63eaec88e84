/*
 * Declares the asynchronous contract for permissions a subject holds over a set of objects: set an
 * access level, delete, list a subject's permissions, and check the AccessLevel for given objects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;

namespace Portal.Requisites
{
    public interface IPermissionsClient
    {
        Task<OperationResult> SetAsync(
            PermissionSubject subject, PermissionObjects objects, AccessLevel accessLevel, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Unlike SetAsync, deletion takes a PermissionSearchMode instead of an AccessLevel.
        /// </summary>
        Task<OperationResult> DeleteAsync(
            PermissionSubject subject, PermissionObjects objects, PermissionSearchMode mode, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<IList<Permission>>> GetBySubjectAsync(
            PermissionSubject subject, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<AccessLevel>> CheckAccessAsync(
            PermissionSubject subject, PermissionObjects objects, TimeSpan? timeout = null, string sessionId = null);
    }
}
