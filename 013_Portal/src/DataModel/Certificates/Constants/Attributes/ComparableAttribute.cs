/*
 * Field marker: CreateFromType copies a tagged constant's value into ComparableRequisites.
 */
using System;

namespace Portal.DataModel.Certificates.Constants.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class ComparableAttribute : Attribute
    {
    }
}
