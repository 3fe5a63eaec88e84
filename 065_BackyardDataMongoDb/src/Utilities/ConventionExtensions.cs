/*
 * Registers a shared MongoDB convention pack (camel-case element names, default values omitted,
 * unknown elements ignored) once for each type, scoped to that type's assembly.
 */
using MongoDB.Bson.Serialization.Conventions;

namespace Backyard.Data.MongoDb.Utilities;

internal static class ConventionExtensions
{
	private static readonly HashSet<Type> RegisteredConventionsForAssembly = [];
	private static readonly Lock Lock = new();
	private static readonly Lazy<ConventionPack> ConventionPack = new(CreateConvention);

	// https://mongodb.github.io/mongo-csharp-driver/2.11/reference/bson/conventions/
	public static void RegisterConvention(this Type type)
	{
		// Lock-free fast path; the Add under the lock settles races where two threads pass this
		// check together.
		if (RegisteredConventionsForAssembly.Contains(type))
		{
			return;
		}

		using Lock.Scope _ = Lock.EnterScope();
		if (!RegisteredConventionsForAssembly.Add(type))
		{
			return;
		}

		// The filter applies the pack to every type declared in the same assembly as the given
		// type.
		ConventionRegistry.Register( $"backyard-mongodb-{type.Assembly}", ConventionPack.Value, t => t.Assembly == type.Assembly);
	}

	private static ConventionPack CreateConvention()
	{
		var pack = new ConventionPack();

		pack.Add(new CamelCaseElementNameConvention());
		pack.Add(new IgnoreIfDefaultConvention(true));
		pack.Add(new IgnoreExtraElementsConvention(true));

		return pack;
	}
}
