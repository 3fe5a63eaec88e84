/*
 * Reads typed information out of the metadata of stored and storage items: transcoding, audio
 * processing and image resolution.
 */
namespace Backyard.Barrel.Client
{
    using Backyard.Barrel.Integration;

    public static class BarrelItemExtensions
    {
        public static TranscodingInfo GetTranscodingInfo(this BarrelStorageItem storageItem)
        {
            return storageItem.Metadata.GetTranscodingInfo();
        }

        public static TranscodingInfo GetTranscodingInfo(this BarrelStoredItem storedItem)
        {
            return storedItem.Metadata.GetTranscodingInfo();
        }

        /// <summary>
        /// Returns null for a null item or null metadata without calling into the metadata.
        /// </summary>
        public static AudioProcessingInfo GetAudioProcessingInfo(this BarrelStorageItem storageItem)
        {
            if (storageItem == null)
                return null;

            var meta = storageItem.Metadata;

            if (meta == null)
                return null;

            return meta.GetAudioProcessingInfo();
        }

        /// <summary>
        /// The null-conditional accesses pass null metadata for a null item, and ImageMetadata
        /// returns null for that.
        /// </summary>
        public static ImageResolution GetImageResolution(this BarrelStorageItem storageItem)
        {
            return ImageMetadata.GetImageResolution(storageItem?.Metadata, storageItem?.Path);
        }

        public static ImageResolution GetImageResolution(this BarrelStoredItem storageItem)
        {
            return ImageMetadata.GetImageResolution(storageItem?.Metadata, storageItem?.Path);
        }
    }
}
