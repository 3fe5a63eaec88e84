/*
 * Compares two link access settings by scope in the order None < Domain < Global, treating a null
 * old link as None. A null new link is never wider or narrower than the old one.
 */
using System;
using TelnoVik.Talk.Resources.Access.LinkAccess;

namespace TelnoVik.Talk.Resources.Access.Extensions;

public static class ResourceLinkAccessExtensions
{
    public static bool ScopeWiderThan(this ResourceLinkAccess? newLink, ResourceLinkAccess? oldLink)
    {
        // ResourceLinkAccess is a record, so == compares Scope by value, and equal settings count
        // as neither wider nor narrower.
        if (newLink == null ||
            oldLink == newLink)
            return false;

        oldLink ??= new ResourceLinkAccess(ResourceLinkAccessScope.None);
        // Old Domain and new Global gives true, while old Domain and new None gives false. An
        // undefined old scope throws.
        return oldLink.Scope switch
               {
                   ResourceLinkAccessScope.None   => newLink.Scope != ResourceLinkAccessScope.None,
                   ResourceLinkAccessScope.Domain => newLink.Scope == ResourceLinkAccessScope.Global,
                   ResourceLinkAccessScope.Global => false,
                   _                              => throw new ArgumentOutOfRangeException(nameof(oldLink), oldLink.Scope, "Неизвестный тип ссылки"),
               };
    }

    public static bool ScopeNarrowerThan(this ResourceLinkAccess? newLink, ResourceLinkAccess? oldLink)
    {
        if (newLink == null ||
            oldLink == newLink)
            return false;

        oldLink ??= new ResourceLinkAccess(ResourceLinkAccessScope.None);
        // Old Global and new Domain gives true, while a None or null old link can never be
        // narrowed.
        return oldLink.Scope switch
               {
                   ResourceLinkAccessScope.None   => false,
                   ResourceLinkAccessScope.Domain => newLink.Scope == ResourceLinkAccessScope.None,
                   ResourceLinkAccessScope.Global => newLink.Scope != ResourceLinkAccessScope.Global,
                   _                              => throw new ArgumentOutOfRangeException(nameof(oldLink), oldLink.Scope, "Неизвестный тип ссылки"),
               };
    }
}
