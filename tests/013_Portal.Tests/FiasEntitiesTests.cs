/*
 * Checks that AddressObject, HouseInfo and GarHouseInfo read Ifnsfl from the "ifnsfl" field
 * through the Portal JSON serializer, and not from the neighbouring "ifnsul".
 */
using Portal.DataModel.Fias.Entitites;

namespace Portal.Tests;

public class FiasEntitiesTests
{
    [Fact]
    public void Individual_tax_office_code_is_read_from_its_field()
    {
        const string json = "{\"ifnsfl\":\"7701\",\"ifnsul\":\"7702\"}";

        Assert.Equal("7701", Portal.Common.JsonSerializer.Instance.Deserialize<AddressObject>(json).Ifnsfl);
        Assert.Equal("7701", Portal.Common.JsonSerializer.Instance.Deserialize<HouseInfo>(json).Ifnsfl);
        Assert.Equal("7701", Portal.Common.JsonSerializer.Instance.Deserialize<GarHouseInfo>(json).Ifnsfl);
    }
}
