/*
 * Gives the IFileStorage for a named storage, so callers choose one by name.
 */
namespace Backyard.Files;

public interface IFileStorageFactory
{
    IFileStorage GetStorage(string storageName);
}
