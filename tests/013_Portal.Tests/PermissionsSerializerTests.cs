/*
 * Round-trips a ServiceInfo through its binary form and checks that a record cut short by 4 bytes
 * makes TryDeserialize return false with a null result. The position reset is needed because
 * reading starts where writing left off.
 */
using Portal.DataModel.Permissions;
using Vostok.Logging.Abstractions;

namespace Portal.Tests;

public class PermissionsSerializerTests
{
    private static readonly ServiceInfo Permission = new(Guid.NewGuid(), "12", 638000000000000000, 638400000000000000, ServiceInfoFlag.Enabled, "trial");

    [Fact]
    public void Binary_record_reads_back_as_the_same_permission()
    {
        var stream = new MemoryStream();
        Permission.Serialize(stream);
        stream.Position = 0;

        Assert.Equal(Permission, ServiceInfo.Deserialize(stream));
    }

    [Fact]
    public void Truncated_record_is_rejected()
    {
        var stream = new MemoryStream();
        Permission.Serialize(stream);
        var truncated = new MemoryStream(stream.ToArray()[..^4]);

        Assert.False(ServiceInfo.TryDeserialize(truncated, new SilentLog(), out var result));
        Assert.Null(result);
    }
}
