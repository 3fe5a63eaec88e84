/*
 * Declares the MongoDB class maps for domains, users, domain applications and personal access
 * tokens. Each map names its collection, stores enums as strings where needed, and lists the
 * indexes that the lookups by address, key, email, token and token hash rely on.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Options;
using MongoDB.Bson.Serialization.Serializers;
using MongoDB.Driver;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Storage;

public class UserDomainMap : MongoClassMap<UserDomain>
{
    public UserDomainMap()
    {
        ToCollection("domains");
        // The index on the Addresses array serves the address lookups in FindDomainId and
        // DomainsCache.
        IndexModels.Add(new CreateIndexModel<UserDomain>(Builders<UserDomain>.IndexKeys.Ascending(x => x.Addresses)));
    }
}

public class UserMap : MongoClassMap<User>
{
    public UserMap()
    {
        ToCollection("users");
        // UserType and UserStatus are stored by member name, so renaming a member leaves existing
        // documents with names that no longer deserialize.
        MapProperty(x => x.Type).SetSerializer(new EnumSerializer<UserType>(BsonType.String));
        MapProperty(x => x.Status).SetSerializer(new EnumSerializer<UserStatus>(BsonType.String));
        // Matches the DomainId and Key filter of UsersCache.GetByKey; the next index matches the
        // DomainId and Email filter of GetByEmails.
        IndexModels.Add(new CreateIndexModel<User>(Builders<User>.IndexKeys.Ascending(x => x.DomainId).Ascending(x => x.Key)));
        IndexModels.Add(new CreateIndexModel<User>(Builders<User>.IndexKeys.Ascending(x => x.DomainId).Ascending(x => x.Email)));
    }
}

public class DomainApplicationMap : MongoClassMap<DomainApplication>
{
    public DomainApplicationMap()
    {
        ToCollection("domain_applications");
        // Scopes becomes a subdocument whose field names are ScopeType names and whose values are
        // ScopeRestrictionType names. The document form needs string keys, hence the string key
        // serializer.
        MapProperty(x => x.Scopes).SetSerializer(
            new DictionaryInterfaceImplementerSerializer<Dictionary<ScopeType, ScopeRestrictionType>>(DictionaryRepresentation.Document,
                new EnumSerializer<ScopeType>(BsonType.String), new EnumSerializer<ScopeRestrictionType>(BsonType.String)));
        IndexModels.Add(new CreateIndexModel<DomainApplication>(Builders<DomainApplication>.IndexKeys.Ascending(x => x.DomainId).Ascending(x => x.Token)));
    }
}

public class PersonalAccessTokenMap : MongoClassMap<PersonalAccessToken>
{
    public PersonalAccessTokenMap()
    {
        ToCollection("personal_access_tokens");
        IndexModels.Add(new CreateIndexModel<PersonalAccessToken>(Builders<PersonalAccessToken>.IndexKeys.Ascending(x => x.DomainId).Ascending(x => x.TokenHash)));
    }
}
