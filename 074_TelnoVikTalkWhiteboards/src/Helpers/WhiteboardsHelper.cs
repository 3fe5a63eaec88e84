/*
 * Generates random keys with Nanoid over a 64-character URL-safe alphabet, 21 characters by
 * default.
 */
using NanoidDotNet;

namespace TelnoVik.Talk.Whiteboards.Helpers;

public static class WhiteboardsHelper
{
    public static string CreateKey(int size = 21)
    {
        return Nanoid.Generate("_-0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ", size);
    }
}
