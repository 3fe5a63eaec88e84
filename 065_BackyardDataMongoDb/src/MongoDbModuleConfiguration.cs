namespace Backyard.Data.MongoDb;

/// <summary>
///   Represents the global MongoDB provider configuration options.
/// </summary>
public class MongoDbModuleConfiguration
{
	/// <summary>
	///   Gets or sets a value indicating whether to remove extra indices from the MongoDB collections that are not defined
	///   in the code.
	/// </summary>
	public bool RemoveExtraIndices { get; set; }
}
