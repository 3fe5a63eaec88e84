/*
 * Checks that Transliterate writes into a span and returns the written length, here 18 characters
 * from a 17-character input.
 */
using Backyard.Extensions;

namespace Backyard.Extensions.Tests;

public class MemoryExtensionsTests
{
    [Fact]
    public void Transliterate_ReturnsWrittenLength()
    {
        Span<char> buffer = stackalloc char[64];

        var written = "Щука, новый объём".AsSpan().Transliterate(buffer);

        Assert.Equal("Shchuka, novy obem", buffer[..written].ToString());
    }
}
