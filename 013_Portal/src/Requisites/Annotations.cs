/*
 * Defines the "analyzed/" name builder and a set of data-free marker attributes that
 * AttributeUsage limits to fields. AuxiliaryRequisites uses several of them to tag each
 * requisite-name constant with the entity kinds it belongs to. Create only joins strings, so
 * "base/name" becomes "analyzed/base/name".
 */
using System;

namespace Portal.Requisites
{
    internal static class AnalyzedFieldNamesFactory
    {
        private const string AnalyzedPrefix = "analyzed/";
        
        public static string Create(string originalName)
        {
            // Concatenating with a null originalName gives just "analyzed/", because C# treats
            // null as empty in string concatenation.
            return AnalyzedPrefix + originalName;
        }
    }

    /// <summary>
    /// Each attribute carries no values; only its presence on a field matters, and only fields can
    /// take it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CollectionAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class IndividualOrganizationRequisite : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class LegalOrganizationRequisite : Attribute{}

    [AttributeUsage(AttributeTargets.Field)]
    internal class OrganizationAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class OrganizationGroupAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class RepresentativeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class ServicesAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SessionAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SessionTypeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class UniqueRequisiteAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class UserAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    internal class UserGroupAttribute : Attribute { }    
}
