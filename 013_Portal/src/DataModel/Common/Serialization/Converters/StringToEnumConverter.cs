using Newtonsoft.Json.Converters;

namespace Portal.DataModel.Common.Serialization.Converters
{
    /// <summary>
    /// Reads an enum from its name in any case (or its number) and writes it as its name.
    /// </summary>
    public class StringToEnumConverter : StringEnumConverter
    {
    }
}
