/*
 * Tests IFocusClient against the node process that FocusStandIn starts once for the whole class.
 * Each test builds its own container pointed at that port. A known tax number yields parsed
 * requisites, an unknown one yields null, and a wrong api key makes the call throw.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Focus.Client;
using TelnoVik.Talk.Focus.Extensions;

namespace TelnoVik.Talk.Focus.Tests;

public class FocusClientTests(FocusStandIn standIn) : IClassFixture<FocusStandIn>
{
    private IFocusClient Client(string apiKey = FocusStandIn.ApiKey)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Focus:ApiUrl"] = $"http://127.0.0.1:{standIn.Port}/",
            ["Focus:ApiKey"] = apiKey,
        }).Build();
        var services = new ServiceCollection().AddLogging().AddHttpClient().AddFocusSettings(configuration);
        new FocusModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IFocusClient>();
    }

    [Fact]
    public async Task Requisites_of_a_company_are_found_by_its_tax_number()
    {
        var requisites = await Client().GetRequisitesByInn("6663003127");

        Assert.Equal("1026605606620", requisites.Ogrn);
        Assert.Equal("667101001", requisites.Ul.Kpp);
        Assert.Equal("Екатеринбург", requisites.Ul.LegalAddress.ParsedAddressRF.City.TopoValue);
    }

    [Fact]
    public async Task Unknown_tax_number_gives_null()
    {
        Assert.Null(await Client().GetRequisitesByInn("7700000000"));
    }

    [Fact]
    public async Task Refused_call_throws()
    {
        // ThrowsAsync checks the exact type, so the client has to throw System.Exception itself
        // and not a subclass.
        await Assert.ThrowsAsync<Exception>(() => Client("wrong-key").GetRequisitesByInn("6663003127"));
    }
}
