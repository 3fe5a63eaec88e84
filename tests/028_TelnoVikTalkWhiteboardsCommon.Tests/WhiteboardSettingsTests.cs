/*
 * Binds WhiteboardConfiguration from in-memory configuration through AddWhiteboardSettings and
 * checks how values under Whiteboards:Host combine with those directly under Whiteboards.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Whiteboards.Common.Configuration;
using TelnoVik.Talk.Whiteboards.Common.Extensions;

namespace TelnoVik.Talk.Whiteboards.Common.Tests;

public class WhiteboardSettingsTests
{
    private static WhiteboardConfiguration Read(Dictionary<string, string?> values)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(values).Build();
        return new ServiceCollection().AddWhiteboardSettings(configuration).BuildServiceProvider().GetRequiredService<WhiteboardConfiguration>();
    }

    [Fact]
    public void Host_subsection_overrides_the_section_values()
    {
        // SoftElementsPerBoardLimit is 10 in the section and 20 in Host, and the bound value is
        // 20; ServiceUrl comes from the section, and AllowUnauthorizedAccess set to true there
        // still reads false.
        var settings = Read(new()
        {
            ["Whiteboards:ServiceUrl"] = "http://127.0.0.1:5000",
            ["Whiteboards:SoftElementsPerBoardLimit"] = "10",
            ["Whiteboards:AllowUnauthorizedAccess"] = "true",
            ["Whiteboards:Host:SoftElementsPerBoardLimit"] = "20",
        });

        Assert.Equal(new Uri("http://127.0.0.1:5000"), settings.ServiceUrl);
        Assert.Equal(20, settings.SoftElementsPerBoardLimit);
        Assert.False(settings.AllowUnauthorizedAccess);
    }
}
