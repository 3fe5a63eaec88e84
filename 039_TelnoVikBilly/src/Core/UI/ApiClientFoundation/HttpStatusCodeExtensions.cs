/*
 * Treats a status as success when its numeric value lies from 200 through 299.
 */
using System.Net;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation
{
    internal static class HttpStatusCodeExtensions
    {
        public static bool IsSuccess(this HttpStatusCode httpCode)
        {
            return (int)httpCode >= 200 && (int)httpCode < 300;
        }
    }
}
