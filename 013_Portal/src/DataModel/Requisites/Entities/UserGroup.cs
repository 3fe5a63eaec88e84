/*
 * User group built from an id and requisites, plus a security-flag check that works for any group.
 */
using System;
using Portal.Requisites;

namespace Portal.DataModel.Requisites.Entities
{
    public class UserGroup : Group
    {
        public UserGroup(Guid id, Portal.Requisites.Requisites requisites) : base(id, requisites)
        {
           
        }
    }
    
    internal static class UserGroupExtensions
    {
        public static bool IsSecured(this Group group)
        {
            // True only if 'base/secured' parses as true, in any letter case. A missing or
            // unparsable value gives false.
            return group.Requisites.TryGetValue("base/secured", out var isSecuredStr)
                   && bool.TryParse(isSecuredStr, out var isSecured) && isSecured;
        }
    }
}
