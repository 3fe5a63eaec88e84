/*
 * Marker attribute for properties with no data, as on the password field of the password
 * authentication request.
 */
using System;

namespace Portal.Client.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class BodyAttribute : Attribute
    {
    }
}
