/*
 * Builds a new S3Storage for each configuration it is given.
 */
namespace TelnoVik.Talk.S3;

public interface IS3StorageFactory
{
    IS3Storage Create(S3Configuration configuration);
}

public class S3StorageFactory : IS3StorageFactory
{
    public IS3Storage Create(S3Configuration configuration) => new S3Storage(configuration);
}
