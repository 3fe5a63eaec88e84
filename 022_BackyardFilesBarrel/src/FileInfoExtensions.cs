/*
 * Exposes Barrel-specific media details on any FileInfo. When the instance is a BarrelFileInfo the
 * call is forwarded to it, and for every other FileInfo type each method returns null instead of
 * throwing.
 */
using Backyard.Barrel.Client;
using Backyard.Barrel.Integration;

namespace Backyard.Files.Barrel;

public static class FileInfoExtensions
{
    public static ImageResolution GetImageResolution(this FileInfo fileInfo)
    {
        return fileInfo is BarrelFileInfo barrelFileInfo
            ? barrelFileInfo.GetImageResolution()
            : null;
    }

    public static TranscodingInfo GetTranscodingInfo(this FileInfo fileInfo)
    {
        return fileInfo is BarrelFileInfo barrelFileInfo
            ? barrelFileInfo.GetTranscodingInfo()
            : null;
    }

    public static AudioProcessingInfo GetAudioProcessingInfo(this FileInfo fileInfo)
    {
        return fileInfo is BarrelFileInfo barrelFileInfo
            ? barrelFileInfo.GetAudioProcessingInfo()
            : null;
    }
}
