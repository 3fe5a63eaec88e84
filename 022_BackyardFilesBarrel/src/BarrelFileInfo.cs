/*
 * Adapts either of two Barrel item kinds to the shared FileInfo type while keeping the source item
 * for media details. Each constructor fills exactly one of the two fields, so the null check on
 * _storageItem picks the source. Resolution comes from whichever item was given, while transcoding
 * and audio details come only from storage items, with empty results otherwise.
 */
using Backyard.Barrel.Client;
using Backyard.Barrel.Integration;

namespace Backyard.Files.Barrel;

internal class BarrelFileInfo : FileInfo
{
    private readonly BarrelStoredItem _storedItem;
    private readonly BarrelStorageItem _storageItem;

    public BarrelFileInfo(BarrelStorageItem storageItem) : base(
        storageItem.Path,
        storageItem.ContentType,
        storageItem.Size,
        storageItem.CreatedDate,
        storageItem.Metadata
    )
    {
        _storageItem = storageItem;
    }


    public BarrelFileInfo(BarrelStoredItem storedItem) : base(
        storedItem.Path,
        storedItem.ContentType,
        storedItem.Size,
        storedItem.CreatedDate,
        storedItem.Metadata
    )
    {
        _storedItem = storedItem;
    }

    public ImageResolution GetImageResolution()
    {
        return _storageItem == null
            ? _storedItem.GetImageResolution()
            : _storageItem.GetImageResolution();
    }

    public TranscodingInfo GetTranscodingInfo()
    {
        return _storageItem == null
            ? TranscodingInfo.Empty
            : _storageItem.GetTranscodingInfo();
    }

    public AudioProcessingInfo GetAudioProcessingInfo()
    {
        return _storageItem == null
            ? new()
            : _storageItem.GetAudioProcessingInfo();
    }
}
