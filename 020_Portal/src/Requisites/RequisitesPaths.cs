/*
 * Composes the relative URL paths of the requisites API. Entity paths are built from the private
 * base "requisites/", the version segment "v1.6/" and a Guid in its default hyphenated form, and
 * list paths append a suffix to an entity path. Permission paths join a subject path,
 * "/permissions/" and an object path with the base and version stripped. PermissionSubject and
 * PermissionObjects turn the permission models into such paths and throw when no case fits, so
 * every request built with Permissions or PermissionsBySubject can fail before it exists.
 */
using System;

namespace Portal.Requisites
{
    /// <summary>
    /// Some pairs of methods yield the same text. UsersGroup and GroupOfUsers both give
    /// "requisites/v1.6/users/groups/{groupId}", and OrganizationsGroup and GroupOfOrganizations
    /// both give "requisites/v1.6/organizations/groups/{groupId}". UsersGroup and
    /// OrganizationsGroup write that prefix as a literal instead of using BasePath and the version
    /// constant. A group itself is at "users/groups/{id}", while UsersInGroup gives its members at
    /// "groups/{id}/users".
    /// </summary>
    internal static class RequisitesPaths
    {
        /// <summary>
        /// The collection and batch paths are written out in full rather than built from BasePath
        /// and the version constant, so they stay at v1.6 even if those constants change.
        /// </summary>
        public const string AllUsers = "requisites/v1.6/users";
        public const string AllOrganizations = "requisites/v1.6/organizations";
        public const string AllUserGroups = "requisites/v1.6/users/groups";
        public const string AllOrganizationGroups = "requisites/v1.6/organizations/groups";
        public const string OrganizationGroupsBatch = "requisites/v1.6/organizations/groups/batch";
        public const string UserGroupsBatch = "requisites/v1.6/users/groups/batch";
        public const string UsersBatch = "requisites/v1.6/users/batch";
        public const string OrganizationsBatch = "requisites/v1.6/organizations/batch";
        public const string RepresentativesBatch = "requisites/v1.6/representatives/batch";

        /// <summary>
        /// The trailing slash is required. The format strings place "users/", "organizations/" or
        /// "groups/" directly after it, and Permissions removes BasePath plus this value,
        /// "requisites/v1.6/", from object paths.
        /// </summary>
        public const string RequisitesClientApiVersion = "v1.6/";
        /// <summary>
        /// Private; used only inside this class to prefix paths and to strip that prefix in
        /// Permissions.
        /// </summary>
        private const string BasePath = "requisites/";
        
        /// <returns>Строка вида "requisites/v1.6/users/{userId}"</returns>
        public static string User(Guid userId) 
            => string.Format("{0}{1}users/{2}",
                BasePath,
                RequisitesClientApiVersion,
                userId);

        /// <returns>Строка вида "requisites/v1.6/organizations/{organizationId}"</returns>
        public static string Organization(Guid organizationId)
            => string.Format("{0}{1}organizations/{2}",
                BasePath,
                RequisitesClientApiVersion,
                organizationId);

        /// <returns>Строка вида "requisites/v1.6/users/{userId}/organizations/{organizationId}/representative"</returns>
        public static string Representative(Guid userId, Guid organizationId) 
            => string.Format("{0}{1}users/{2}/organizations/{3}/representative",
                BasePath,
                RequisitesClientApiVersion,
                userId,
                organizationId);

        /// <returns>Строка вида "requisites/v1.6/users/{userId}/representatives"</returns>
        public static string UserRepresentatives(Guid userId)
            => User(userId) + "/representatives";

        /// <returns>Строка вида "requisites/v1.6/organizations/{organizationId}/representatives"</returns>
        public static string OrganizationRepresentatives(Guid organizationId)
            => Organization(organizationId) + "/representatives";

        /// <returns>Строка вида "requisites/v1.6/users/groups/{groupId}"</returns>
        public static string UsersGroup(Guid groupId) 
            => "requisites/v1.6/users/groups/" + groupId;

        /// <returns>Строка вида "requisites/v1.6/groups/{groupId}/users"</returns>
        public static string UsersInGroup(Guid groupId) 
            => string.Format("{0}{1}groups/{2}/users",
                BasePath,
                RequisitesClientApiVersion,
                groupId);

        /// <returns>Строка вида "requisites/v1.6/organizations/groups/{groupId}"</returns>
        public static string GroupOfOrganizations(Guid groupId) 
            => string.Format("{0}{1}organizations/groups/{2}",
                BasePath,
                RequisitesClientApiVersion,
                groupId);

        /// <returns>Строка вида "requisites/v1.6/organizations/groups/{groupId}"</returns>
        public static string OrganizationsGroup(Guid groupId) 
            => "requisites/v1.6/organizations/groups/" + groupId;

        /// <returns>Строка вида "requisites/v1.6/groups/{groupId}/organizations"</returns>
        public static string OrganizationsInGroup(Guid groupId) 
            => string.Format("{0}{1}groups/{2}/organizations",
                BasePath,
                RequisitesClientApiVersion,
                groupId);

        /// <returns>Строка вида "requisites/v1.6/users/{userId}/groups/{groupId}"</returns>
        public static string GroupOfUser(Guid userId, Guid groupId) 
            => User(userId) + "/groups/" + groupId;

        /// <returns>Строка вида "requisites/v1.6/users/groups/{groupId}"</returns>
        public static string GroupOfUsers(Guid groupId)
            => string.Format("{0}{1}users/groups/{2}",
                BasePath,
                RequisitesClientApiVersion,
                groupId);

        /// <returns>Строка вида "requisites/v1.6/users/{userId}/groups"</returns>
        public static string GroupsOfUser(Guid userId)
            => User(userId) + "/groups";

        /// <returns>Строка вида "requisites/v1.6/organizations/{organizationId}/groups/{groupId}"</returns>
        public static string GroupOfOrganization(Guid organizationId, Guid groupId)
            => Organization(organizationId) + "/groups/" + groupId;

        /// <returns>Строка вида "requisites/v1.6/organizations/{organizationId}/groups"</returns>
        public static string GroupsOfOrganization(Guid organizationId)
            => Organization(organizationId) + "/groups";

        /// <exception cref="ArgumentOutOfRangeException">Если unsupported subject type</exception>
        public static string PermissionSubject(PermissionSubject subject)
        {
            // A User subject with id X gives "requisites/v1.6/users/X" and a UsersInGroup subject
            // gives "requisites/v1.6/groups/X/users"; Permissions then appends "/permissions/" and
            // the object part.
            switch (subject.Type)
            {
                case PermissionSubjectType.User:
                    return User(subject.Id);

                case PermissionSubjectType.UsersInGroup:
                    return UsersInGroup(subject.Id);

                default:
                    // Any other subject type, including an undefined enum value, throws
                    // ArgumentOutOfRangeException with the type in the message.
                    throw new ArgumentOutOfRangeException(nameof(subject), "Unknown subject type: " + subject.Type);
            }
        }

        /// <exception cref="ArgumentException">Если неправильная модификация прав</exception>
        public static string PermissionObjects(PermissionObjects objects)
        {
            // When Type is set, the matching case tries its predicates in order and returns on the
            // first that holds. When Type is null, or no predicate in the case holds, control
            // reaches the IsEverything check below.
            if (objects.Type.HasValue)
            {
                switch (objects.Type.Value)
                {
                    case PermissionObjectType.User:
                        // Reads objects.Id.Value once IsUser holds; Nullable.Value throws
                        // InvalidOperationException when Id has no value.
                        if (objects.IsUser())
                            return User(objects.Id.Value);
                        
                        if (objects.IsAllUsers())
                            return AllUsers;
                        
                        // Group-based object sets read GroupId rather than Id, producing
                        // "requisites/v1.6/groups/{groupId}/users".
                        if (objects.IsUsersInGroup())
                            return UsersInGroup(objects.GroupId.Value);
                        
                        // This is a break, not a throw, so a User type that matches none of the
                        // three predicates still gets the IsEverything check.
                        break;
                    
                    case PermissionObjectType.UsersGroup:
                        if (objects.IsUsersGroup())
                            return UsersGroup(objects.Id.Value);
                        
                        if (objects.IsAllUserGroups())
                            return AllUserGroups;
                        
                        break;
                    
                    case PermissionObjectType.Organization:
                        // For a single organization Y this returns
                        // "requisites/v1.6/organizations/Y". Permissions shortens it to
                        // "organizations/Y", giving
                        // "requisites/v1.6/users/X/permissions/organizations/Y" for a user subject
                        // X.
                        if (objects.IsOrganization())
                            return Organization(objects.Id.Value);
                        
                        if (objects.IsAllOrganizations())
                            return AllOrganizations;
                        
                        if (objects.IsOrganizationsInGroup())
                            return OrganizationsInGroup(objects.GroupId.Value);
                        
                        break;
                    
                    case PermissionObjectType.OrganizationsGroup:
                        if (objects.IsOrganizationsGroup())
                            return OrganizationsGroup(objects.Id.Value);
                        
                        if (objects.IsAllOrganizationGroups())
                            return AllOrganizationGroups;
                        
                        break;
                }
            }
            
            // Returns the bare segment "all", which has no prefix to strip, so Permissions yields
            // for example "requisites/v1.6/users/X/permissions/all".
            if (objects.IsEverything())
                return "all";
            
            // Reached when no branch returned and IsEverything is false.
            throw new ArgumentException("Incorrect permission objects!", nameof(objects));
        }

        /// <returns>Строка вида "requisites/v1.6/users/{userId}/permissions/{objectType}"</returns>
        public static string Permissions(PermissionSubject subject, PermissionObjects objects)
            => PermissionSubject(subject) + "/permissions/" + PermissionObjects(objects).Replace(BasePath + RequisitesClientApiVersion, string.Empty);

        /// <returns>Строка вида "requisites/v1.6/users/{userId}/permissions"</returns>
        public static string PermissionsBySubject(PermissionSubject subject)
            => PermissionSubject(subject) + "/permissions";
    }
}
