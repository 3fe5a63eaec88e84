/*
 * Rejects a null, empty or whitespace-only content type by throwing ArgumentException.
 */
using System;

namespace Drive2.Client
{
    internal static class ContentTypeValidator
    {
        public static void Validate(string contentType)
        {
            if (string.IsNullOrWhiteSpace(contentType))
                throw new ArgumentException("Content type can not be empty");
        }
    }
}
