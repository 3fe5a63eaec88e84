/*
 * Reads image size from the imageWidth and imageHeight metadata entries.
 */
namespace Backyard.Barrel.Client
{
    using System;
    using System.Collections.Generic;

    internal static class ImageMetadata
    {
        internal static ImageResolution GetImageResolution(IDictionary<string, string> metadata, string path)
        {
            // Returns null unless both keys exist; if either value is not an integer, such as
            // "12px", an InvalidOperationException names the file and both values.
            if (metadata != null && metadata.TryGetValue("imageWidth", out var width) && metadata.TryGetValue("imageHeight", out var height))
            {
                if (!int.TryParse(width, out var w) || !int.TryParse(height, out var h))
                    throw new InvalidOperationException($"In file {path} incorrect image size metadata (height: {height}, width: {width})");
                return new ImageResolution(w, h);
            }

            return null;
        }
    }
}
