using System.CodeDom.Compiler;

namespace Backyard.Extensions.Options;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
[GeneratedCode("Backyard.Extensions.Options", "3.0.0.0")]
internal sealed class ConfigureOptionsAttribute : Attribute
{
    public ConfigureOptionsAttribute(Type type)
    {
    }

    public string?                  ConfigureMethodName { get; set; }

    public GetOptionsGenerationMode GetOptionsGenerationMode { get; set; }

    public Type?                    ValidatorType { get; set; }
}
