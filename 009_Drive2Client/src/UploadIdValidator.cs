/*
 * Rejects null, empty or whitespace-only upload ids with an ArgumentException before any upload
 * request is built.
 */
using System;

namespace Drive2.Client
{
    internal static class UploadIdValidator
    {
        public static void Validate(string uploadId)
        {
            if (string.IsNullOrWhiteSpace(uploadId))
                throw new ArgumentException("Upload id can not be empty");
        }
    }
}
