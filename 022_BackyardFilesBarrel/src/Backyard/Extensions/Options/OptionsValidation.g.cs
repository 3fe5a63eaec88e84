#pragma warning disable
namespace Backyard.Extensions.Options
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using Microsoft.Extensions.Options;
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Backyard.Extensions.Options", "3.0.0.0")]
    internal sealed class ConfigureOptionsAttribute : System.Attribute
    {
        public ConfigureOptionsAttribute(System.Type type)
        {
        }
        public string ConfigureMethodName { get; set; }
        public System.Type ValidatorType { get; set; }
        public GetOptionsGenerationMode GetOptionsGenerationMode { get; set; }
    }
    [System.Flags]
    internal enum GetOptionsGenerationMode
    {
        None = 0,
        Default = 1,
        Snapshot = 2,
        Monitor = 4
    }
}

#pragma warning restore
