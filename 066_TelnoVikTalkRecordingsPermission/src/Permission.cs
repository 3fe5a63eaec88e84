/*
 * Declares the string ids of the recording permissions and registers each one with
 * PermissionDescriptionMap when the class is first used. It also builds the id sets that Roles
 * turns into the owner, editor and viewer roles. Static fields start up in the order they are
 * written, so the role sets are built only after every permission has been registered.
 */
using System.Linq;

using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Recordings.Permissions
{
    public static class Permission
    {
        public const string CreateId = "recordings.create";
        public const string ControlActiveId = "recordings.active.control";
        public const string UpdateId = "recordings.update";
        public const string RemoveId = "recordings.remove";
        public const string RemoveOwnId = "removeOwnRecordings";
        public const string ReadId = "recordings.read";
        public const string ReadActiveId = "recordings.active.read";
        public const string DomainRecordingsGetPermissionId = "domain.recordings.get";
        public const string DomainRecordingsWritePermissionId = "domain.recordings.write";
        public const string SummaryUpdateId = "recordings.summary.update";

        public static readonly PermissionDescription Create = PermissionDescriptionMap.AddPermission(CreateId);
        public static readonly PermissionDescription ControlActive = PermissionDescriptionMap.AddPermission(ControlActiveId);
        public static readonly PermissionDescription Update = PermissionDescriptionMap.AddPermission(UpdateId);
        public static readonly PermissionDescription Remove = PermissionDescriptionMap.AddPermission(RemoveId);
        /// <summary>
        /// Unlike the other permissions, this one is registered through
        /// AddConstructorVisiblePermission and is given a description text. Like Create,
        /// ControlActive, ReadActive and the domain permissions, it is not part of any role set
        /// below.
        /// </summary>
        public static readonly PermissionDescription RemoveOwn = PermissionDescriptionMap.AddConstructorVisiblePermission(RemoveOwnId, "Право на удаление своих записей");
        public static readonly PermissionDescription Read = PermissionDescriptionMap.AddPermission(ReadId);
        public static readonly PermissionDescription ReadActive = PermissionDescriptionMap.AddPermission(ReadActiveId);
        public static readonly PermissionDescription DomainRecordingsGet = PermissionDescriptionMap.AddPermission(DomainRecordingsGetPermissionId);
        public static readonly PermissionDescription DomainRecordingsWrite = PermissionDescriptionMap.AddPermission(DomainRecordingsWritePermissionId);
        public static readonly PermissionDescription SummaryUpdate = PermissionDescriptionMap.AddPermission(SummaryUpdateId);

        /// <summary>
        /// This must stay above the owner and editor sets. Their initializers call Concat on it,
        /// and if it were declared later it would still be null at that point, so Concat would
        /// throw.
        /// </summary>
        internal static readonly string[] ViewerPermissions = new[]
            {
                ReadId
            };

        /// <summary>
        /// Appending to the viewer set means every role that can edit also has read access. This
        /// set holds four ids, and the editor set below holds the same four.
        /// </summary>
        internal static readonly string[] OwnerPermissions = ViewerPermissions.Concat(new[]
            {
                UpdateId,
                RemoveId,
                SummaryUpdateId
            }).ToArray();

        internal static readonly string[] EditorPermissions = ViewerPermissions.Concat(new[]
            {
                UpdateId,
                RemoveId,
                SummaryUpdateId
            }).ToArray();
    }
}
