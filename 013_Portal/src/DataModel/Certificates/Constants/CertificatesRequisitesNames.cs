/*
 * Builds categorized lists of requisite keys by reflecting over a constants class. The constructor
 * creates the lists empty. CreateFromType adds each public const string on the first type to
 * AllRequisites and to the list for each marker attribute it carries. If a second type is given,
 * it then appends that type's constants to ExtensionsRequisites and AllRequisites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Portal.DataModel.Certificates.Constants.Attributes;

namespace Portal.DataModel.Certificates.Constants
{
    public class CertificatesRequisitesNames
    {
        public CertificatesRequisitesNames()
        {
            AllRequisites = new List<string>();
            SubjectRequisites = new List<string>();
            IssuersRequisites = new List<string>();
            ComparableRequisites = new List<string>();
            RequiredRequisites = new List<string>();
            ExtensionsRequisites = new List<string>();
        }

        public List<string> AllRequisites { get; }

        public List<string> SubjectRequisites { get; }

        public List<string> IssuersRequisites { get; }

        public List<string> ComparableRequisites { get; }

        public List<string> RequiredRequisites { get; }

        public List<string> ExtensionsRequisites { get; }

        public static CertificatesRequisitesNames CreateFromType(Type type, Type typeForExtensions = null)
        {
            // Type.GetFields() with no flags returns only public fields, and the filters keep
            // static literal strings, that is, public consts. This leaves out private prefixes and
            // static readonly fields such as ExtensionsRequisites.
            var requisitesClassFields = type.GetFields()
                                            .Where(field => field.FieldType == typeof(string))
                                            .Where(field => field.IsPublic)
                                            .Where(field => field.IsStatic)
                                            .Where(field => field.IsLiteral);
            var res = new CertificatesRequisitesNames();
            foreach (var field in requisitesClassFields)
            {
                var attributes = field.GetCustomAttributes();
                var value = field.GetValue(null).ToString();
                res.AllRequisites.Add(value);
                foreach (var attribute in attributes)
                {
                    // Each attribute is matched on its own, so a field marked both Required and
                    // Comparable goes into both lists, while Obsolete and other attributes fall
                    // through. Two fields with the same value each add a copy.
                    switch (attribute)
                    {
                        case SubjectAttribute _:
                            res.SubjectRequisites.Add(value);
                            break;
                        case IssuerAttribute _:
                            res.IssuersRequisites.Add(value);
                            break;
                        case ComparableAttribute _:
                            res.ComparableRequisites.Add(value);
                            break;
                        case RequiredAttribute _:
                            res.RequiredRequisites.Add(value);
                            break;
                    }
                }
            }

            if (typeForExtensions != null)
            {
                // GetFields on the outer type does not return nested-class fields, hence this
                // separate pass. It ignores attributes and appends after the main fields.
                var extensionFields = typeForExtensions.GetFields()
                                                       .Where(field => field.FieldType == typeof(string))
                                                       .Where(field => field.IsPublic)
                                                       .Where(field => field.IsStatic)
                                                       .Where(field => field.IsLiteral);
                foreach (var field in extensionFields)
                {
                    var value = field.GetValue(null).ToString();
                    res.ExtensionsRequisites.Add(value);
                    res.AllRequisites.Add(value);
                }
            }

            return res;
        }
    }
}
