/*
 * Marks an enum field with its HTTP status code, which ErrorStatusExtension.GetHttpResponseCode
 * reads back.
 */
using System;

namespace Portal.Common
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HttpResponseCodeAttribute : Attribute
    {
        public HttpResponseCodeAttribute(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
