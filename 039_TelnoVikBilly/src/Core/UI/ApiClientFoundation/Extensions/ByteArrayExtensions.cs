/*
 * Adds an extension that decodes a byte array as UTF-8 text.
 */
namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Extensions
{
    internal static class ByteArrayExtensions
    {
        public static string ToUtf8String(this byte[] bytes)
        {
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
