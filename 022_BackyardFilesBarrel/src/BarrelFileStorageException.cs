/*
 * Raised when an image-and-crop upload returns no response or items.
 */
namespace Backyard.Files.Barrel;

internal class BarrelFileStorageException : Exception
{
    public BarrelFileStorageException(string message) : base(message)
    {
    }
}
