/*
 * Keeps one process-wide registry of permission descriptions, keyed by product id and permission
 * id, which the Add* factory methods fill. Each factory builds the matching kind of description,
 * sets its visibility, feature and domain options, and registers it through Add. It then returns
 * the description, so the result can be passed as a sub-permission of a group created later.
 * Registering the same product and id twice throws. Lookups read the same dictionary, either by
 * exact key or by scanning all values.
 */
using System.Diagnostics.CodeAnalysis;

using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public static class PermissionDescriptionMap
{
    public static IEnumerable<PermissionDescription> AllTalkPermissions => GetPermissionsByProductId("talk");

    public static IEnumerable<PermissionDescription> GetPermissionsByProductId(string productId)
    {
        // Evaluated lazily over the live dictionary, so each enumeration sees everything
        // registered up to that moment; registering while enumerating throws, as with any
        // Dictionary.
        return Map.Values.Where(p => p.ProductId == productId);
    }

    public static PermissionDescription AddPermission(string id, string? title = null, string productId = "talk", params PermissionDescription[] subPermissions)
    {
        // Only the sub-permission ids are kept, not the objects; the description is never
        // constructor-visible and has no feature, so its IsEnabledInDomain returns true.
        var res = new PermissionDescription(productId, id, title!, constructorVisible : false, subPermissions.Select(p => p.PermissionId).ToArray());
        Add(productId, id, res);
        return res;
    }

    public static PermissionDescription AddPermission(string id, string title, FeatureType featureType, bool clientVisible = false, string productId = "talk")
    {
        var res = new PermissionDescription(productId, id, title, constructorVisible : false)
        {
            ClientVisible = clientVisible,
            Feature = featureType,
        };
        Add(productId, id, res);
        return res;
    }

    /// <summary>
    /// Only factory that accepts a domain checker; the group is enabled in a domain only when both
    /// the checker and the optional feature allow it.
    /// </summary>
    public static PermissionGroupDescription AddPermissionGroup(string id, string? title = null, string productId = "talk",
                                                                bool clientVisible = false, FeatureType? featureType = null, Func<UserDomain, bool>? domainChecker = null,
                                                                params PermissionDescription[] subPermissions)
    {
        var res = new PermissionGroupDescription(productId, id, title!, subPermissions)
        {
            ClientVisible = clientVisible,
            Feature = featureType,
            DomainChecker = domainChecker,
        };
        Add(productId, id, res);
        return res;
    }

    public static ConstructorVisiblePermissionDescription AddConstructorVisiblePermission(string id,
                                                                                          string title,
                                                                                          string productId = "talk",
                                                                                          FeatureType? featureType = null,
                                                                                          bool clientVisible = false)
    {
        // The constructor-visible flag set here is what IsConstructorVisible later relies on.
        var res = new ConstructorVisiblePermissionDescription(productId, id, title)
        {
            ClientVisible = clientVisible,
            Feature = featureType,
        };
        Add(productId, id, res);
        return res;
    }

    public static ConstructorVisiblePermissionGroupDescription AddConstructorVisiblePermissionGroup(string id, string title,
                                                                                                    string productId = "talk",
                                                                                                    bool clientVisible = false,
                                                                                                    FeatureType? featureType = null,
                                                                                                    params PermissionDescription[] subPermissions)
    {
        var res = new ConstructorVisiblePermissionGroupDescription(productId, id, title, subPermissions)
        {
            ClientVisible = clientVisible,
            Feature = featureType,
        };
        Add(productId, id, res);
        return res;
    }

    public static bool TryGet(string productId, string permissionId, [MaybeNullWhen(false)] out PermissionDescription talkPermissionDescription)
    {
        // The key is a fresh plain PermissionRef and matches the keys stored by Add through
        // PermissionRef's value equality.
        return Map.TryGetValue(new PermissionRef(productId, permissionId), out talkPermissionDescription);
    }

    public static bool IsConstructorVisible(string productId, string permissionId)
    {
        // Linear scan: an id counts as visible if a constructor-visible description of the same
        // product has that id or lists it among its sub-permission ids. Example: a
        // constructor-visible group "g" with subs "a" and "b" makes ("talk", "a") visible even if
        // "a" itself was added through AddPermission.
        return Map.Values.Any(d => d is {ConstructorVisible : true} && d.ProductId == productId && (d.PermissionId == permissionId || d.SubPermissionIds.Contains(permissionId)));
    }

    private static void Add(string productId, string permissionId, PermissionDescription permissionDescription)
    {
        // Keys are built as plain PermissionRef instead of the description itself, because
        // PermissionRef equality also compares runtime types and a derived key would never match
        // TryGet; a duplicate pair throws InvalidOperationException.
        if (!Map.TryAdd(new PermissionRef(productId, permissionId), permissionDescription))
            throw new InvalidOperationException("Дублирующийся ид разрешения - " + permissionId);
    }

    /// <summary>
    /// Shared by every method; the static initialiser runs before the field is first accessed, so
    /// the position at the end of the class does not matter.
    /// </summary>
    private static readonly Dictionary<PermissionRef, PermissionDescription> Map = [];
}
