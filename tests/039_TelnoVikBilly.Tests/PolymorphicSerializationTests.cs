/*
 * Builds small class hierarchies for the two ways the polymorphic converters choose a subtype. One
 * is a PolymorphicSubtype map on a settable enum property; the other is a PolymorphicDiscriminator
 * on an abstract property that each subclass overrides. The tests run these through both the
 * Newtonsoft converter and the System.Text.Json converter factory. A round trip must return the
 * concrete subtype and serialize back to the same JSON. Unmapped discriminators must throw, or
 * read as null when IgnoreUnknownTypes(true) is set.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using TelnoVik.Billy.Core.Serialization.CustomSerialization;

namespace TelnoVik.Billy.Tests;

public enum ShapeKind
{
    Circle = 1,
    Square = 2,
}

public abstract class Shape
{
    /// <summary>
    /// The value of Kind picks the type to create: Circle gives Circle and Square gives Square.
    /// </summary>
    [PolymorphicSubtype(ShapeKind.Circle, typeof(Circle))]
    [PolymorphicSubtype(ShapeKind.Square, typeof(Square))]
    public ShapeKind Kind { get; set; }
}

public class Circle : Shape
{
    public double Radius { get; set; }
}

public class Square : Shape
{
    public double Side { get; set; }
}

public abstract class PaymentMethod
{
    /// <summary>
    /// The discriminator value comes from each subclass's override, 1 for Card and 2 for Invoice,
    /// and JSON "Code" is matched against those values.
    /// </summary>
    [PolymorphicDiscriminator]
    public abstract int Code { get; }
}

public class Card : PaymentMethod
{
    public override int Code => 1;
    public string Number { get; set; } = "";
}

public class Invoice : PaymentMethod
{
    public override int Code => 2;
    public string Inn { get; set; } = "";
}

public abstract class Pet
{
    /// <summary>
    /// Because unknown types are ignored, a missing or unmatched Kind must read as null instead of
    /// throwing.
    /// </summary>
    [PolymorphicDiscriminator, IgnoreUnknownTypes(true)]
    public abstract ShapeKind Kind { get; }
}

public abstract class Fee
{
    [PolymorphicDiscriminator, IgnoreUnknownTypes(true)]
    public abstract int Code { get; }
}

public class Figure
{
    /// <summary>
    /// This map points back to Figure itself, and the settings ignore unknown types.
    /// </summary>
    [PolymorphicSubtype(ShapeKind.Circle, typeof(Figure)), IgnoreUnknownTypes(true)]
    public ShapeKind Kind { get; set; }
}

public class PolymorphicSerializationTests
{
    /// <summary>
    /// Each case pairs a concrete value with the base type it is read back as.
    /// </summary>
    public static TheoryData<object, Type> Values => new()
    {
        { new Square { Kind = ShapeKind.Square, Side = 3 }, typeof(Shape) },
        { new Invoice { Inn = "7701" }, typeof(PaymentMethod) },
    };

    [Theory]
    [MemberData(nameof(Values))]
    public void Json_read_as_the_base_type_comes_back_as_its_subtype(object value, Type baseType)
    {
        var json = JsonConvert.SerializeObject(value);

        var back = JsonConvert.DeserializeObject(json, baseType, new PolymorphicJsonConverter());

        Assert.IsType(value.GetType(), back);
        // Getting identical JSON back shows that no property was lost or added on the way, for
        // example Square keeps both Kind and Side.
        Assert.Equal(json, JsonConvert.SerializeObject(back));
    }

    [Theory]
    [MemberData(nameof(Values))]
    public void System_text_json_read_as_the_base_type_comes_back_as_its_subtype(object value, Type baseType)
    {
        var options = new System.Text.Json.JsonSerializerOptions { Converters = { new PolymorphicJsonConverterFactory() } };
        var json = System.Text.Json.JsonSerializer.Serialize(value, baseType, options);

        var back = System.Text.Json.JsonSerializer.Deserialize(json, baseType, options);

        Assert.IsType(value.GetType(), back);
        Assert.Equal(json, System.Text.Json.JsonSerializer.Serialize(back, baseType, options));
    }

    [Fact]
    public void Unmapped_discriminator_is_a_serialization_error()
    {
        // Code 9 matches neither Card (1) nor Invoice (2), and PaymentMethod does not ignore
        // unknown types, so reading it must fail.
        Assert.Throws<SerializationException>(() => JsonConvert.DeserializeObject<PaymentMethod>("{\"Code\":9}", new PolymorphicJsonConverter()));
    }

    /// <summary>
    /// "Triangle" is not a ShapeKind member. "{}" has no discriminator at all.
    /// </summary>
    [Theory]
    [InlineData(typeof(Pet), "{}")]
    [InlineData(typeof(Pet), "{\"Kind\":\"Triangle\"}")]
    [InlineData(typeof(Fee), "{}")]
    [InlineData(typeof(Figure), "{}")]
    [InlineData(typeof(Figure), "{\"Kind\":\"Triangle\"}")]
    public void Missing_or_unknown_discriminator_reads_as_null_when_unknown_types_are_ignored(Type baseType, string json)
    {
        var options = new System.Text.Json.JsonSerializerOptions { Converters = { new PolymorphicJsonConverterFactory() } };

        Assert.Null(System.Text.Json.JsonSerializer.Deserialize(json, baseType, options));
    }
}
