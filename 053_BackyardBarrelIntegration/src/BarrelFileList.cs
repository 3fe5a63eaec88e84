/*
 * Holds an array of storage items, which is null until assigned.
 */
namespace Backyard.Barrel.Integration
{
    public class BarrelFileList
    {
        public BarrelStorageItem[] StorageItems { get; set; }
    }
}
