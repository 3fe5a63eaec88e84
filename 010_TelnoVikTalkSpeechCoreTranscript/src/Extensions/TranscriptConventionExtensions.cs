/*
 * Sets up MongoDB serialization for a whole entity namespace from a single entity type.
 * RegisterTranscriptConventions installs a convention pack filtered by namespace prefix, and
 * RegisterTranscriptEntityMaps auto-maps every class under that namespace that is still unmapped.
 * Conventions are applied when a class map is auto-mapped, so the pack has to be registered before
 * the maps are built; TryRegisterTranscriptMongoMap calls them in that order.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Conventions;
using TelnoVik.Talk.SpeechCore.Transcript.Conventions;

namespace TelnoVik.Talk.SpeechCore.Transcript.Extensions;

public static class TranscriptConventionExtensions
{
    public static void RegisterTranscriptConventions(this Type entityType)
    {
        var entityNamespace = entityType.Namespace;
        // One pack name per namespace; for RecordingPostProcessingTask this gives
        // SpeechCoreTranscriptConventions.TelnoVik.Talk.SpeechCore.Transcript.Entities.Records.
        var transcriptConventionPackName = $"SpeechCoreTranscriptConventions.{entityNamespace}";
        var conventionPack = new ConventionPack();
        conventionPack.Add(new MemberNameElementNameConvention());
        conventionPack.Add(new CSharpLegacyGuidConvention());
        // Because values are stored by name, renaming an enum member changes what is written,
        // while its explicit number never reaches the database.
        conventionPack.Add(new EnumRepresentationConvention(MongoDB.Bson.BsonType.String)); // Для всех enum сериализация будет в string
        // Fields in a stored document that match no member are dropped on read instead of failing
        // deserialization.
        conventionPack.Add(new IgnoreExtraElementsConvention(true));
        // Null and default-valued members are still written; for example, a null TranscribingMeta
        // is stored as BSON null.
        conventionPack.Add(new IgnoreIfNullConvention(false));
        conventionPack.Add(new IgnoreIfDefaultConvention(false));

        // The filter is a prefix match, so the pack also covers every namespace whose name begins
        // with the entity's.
        ConventionRegistry.Register(
            transcriptConventionPackName,
            conventionPack,
            type => type.Namespace != null && type.Namespace.StartsWith(entityNamespace));
    }

    public static void RegisterTranscriptEntityMaps(this Type entityType)
    {
        var entityNamespace = entityType.Namespace;
        // With no namespace there is nothing to scope the scan to, so nothing gets mapped.
        if (entityNamespace == null)
            return;

        // Scans the entity's whole assembly for classes that are not open generic definitions and
        // whose namespace begins with the entity's (ordinal comparison); abstract classes such as
        // ProcessingStep are included.
        foreach (var type in entityType.Assembly.GetTypes().Where(type => type is { IsClass: true, IsGenericTypeDefinition: false } && type.Namespace != null && type.Namespace.StartsWith(entityNamespace, StringComparison.Ordinal)))
        {
            // Skips types that are already mapped, such as TEntity from its config map or types
            // covered by an earlier call; registering a class map twice throws.
            if (BsonClassMap.IsClassMapRegistered(type))
                continue;

            var bsonClassMap = new BsonClassMap(type);
            bsonClassMap.AutoMap();
            BsonClassMap.RegisterClassMap(bsonClassMap);
        }
    }
}
