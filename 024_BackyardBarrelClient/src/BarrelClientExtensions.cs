/*
 * Adds image helpers on top of IBarrelClient: crop parameters become upload metadata, and
 * thumbnails are requested by appending a size query to the file path.
 */
namespace Backyard.Barrel.Client
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Backyard.Barrel.Integration;

    public static class BarrelClientExtensions
    {
        public static async Task<BarrelUploadResult> UploadImageAndCropAsync(
            this IBarrelClient client,
            Stream stream,
            string filePath,
            string fileName,
            Rect rect,
            IDictionary<string, string> metadata = null,
            bool overwrite = false)
        {
            if (rect == null)
                throw new ArgumentNullException(nameof(rect));

            // When metadata is supplied, the crop keys are added to the caller's own dictionary;
            // if a Dictionary already holds one of them, Add throws ArgumentException.
            var content = metadata ?? new Dictionary<string, string>();

            content.Add("cropTop", rect.Top.ToString());
            content.Add("cropLeft", rect.Left.ToString());
            content.Add("cropHeight", rect.Height.ToString());
            content.Add("cropWidth", rect.Width.ToString());

            return await client.UploadFileAsync(stream, filePath, fileName, content, overwrite);
        }
        
        public static Task<BarrelStorageItem> GetImageThumbnailAsync(this IBarrelClient client, string filePath, string thumbnailName)
        {
            // The query is appended before NormalizeFilePath runs, so "img/a.png" with "small"
            // requests .../img/a.png?size=small.
            return client.GetFileAsync(filePath + "?size=" + thumbnailName);
        }

        public static Task<BarrelDownloadResult> DownloadImageThumbnailAsync(this IBarrelClient client, string filePath, string thumbnailName)
        {
            return client.DownloadFileAsync(filePath + "?size=" + thumbnailName);
        }
    }
}
