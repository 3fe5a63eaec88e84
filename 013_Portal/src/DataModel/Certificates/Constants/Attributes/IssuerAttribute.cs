/*
 * Field marker: CreateFromType copies a tagged constant's value into IssuersRequisites.
 */
using System;

namespace Portal.DataModel.Certificates.Constants.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class IssuerAttribute : Attribute
    {
    }
}
