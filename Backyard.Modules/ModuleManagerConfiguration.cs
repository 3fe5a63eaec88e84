/*
 * Options for ModuleManager; DependencyVerification defaults to None, the enum's first value.
 */
namespace Backyard.Configuration;

public class ModuleManagerConfiguration
{
    public VerificationMode DependencyVerification { get; set; }
}

public enum VerificationMode
{
    None,
    Safe
}
