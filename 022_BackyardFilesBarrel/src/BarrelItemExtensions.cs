/*
 * Wraps either Barrel item kind in a BarrelFileInfo, so its media details stay reachable.
 */
using Backyard.Barrel.Integration;

namespace Backyard.Files.Barrel;

internal static class BarrelItemExtensions
{
    internal static FileInfo ToFileInfo(this BarrelStorageItem item)
    {
        return new BarrelFileInfo(item);
    }

    internal static FileInfo ToFileInfo(this BarrelStoredItem item)
    {
        return new BarrelFileInfo(item);
    }
}
