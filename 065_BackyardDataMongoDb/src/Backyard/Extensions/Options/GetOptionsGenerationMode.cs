namespace Backyard.Extensions.Options;

/// <summary>
/// Determines if the <see cref="IOptions{T}"/>, <see cref="IOptionsSnapshot{T}"/> or <see cref="IOptionsMonitor{T}"/> should be created.
/// </summary>
[Flags]
internal enum GetOptionsGenerationMode
{
    /// <summary>
    /// Creates none of the specified above interfaces.
    /// </summary>
    None = 0,

    /// <summary>
    /// Instructs method, which generates options, to create <see cref="IOptions{T}"/>.
    /// </summary>
    Default = 1,

    /// <summary>
    /// Instructs method, which generates options, to create <see cref="IOptionsSnapshot{T}"/>.
    /// </summary>
    Snapshot = 2,

    /// <summary>
    /// Instructs method creates <see cref="IOptionsMonitor{T}"/>.
    /// </summary>
    Monitor = 4
}
