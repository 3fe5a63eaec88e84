/*
 * Configures how stored feature-limit definitions are serialized, requiring a type discriminator
 * and registering the whiteboard subclass as a known type.
 */
using Backyard.Data.MongoDb;

using TelnoVik.Talk.Users.FeatureLimits.Entities;

namespace TelnoVik.Talk.Users.FeatureLimits.Configuration;

public class UserFeatureLimitDefinitionMap : MongoClassMap<UserFeatureLimitDefinition>
{
    public UserFeatureLimitDefinitionMap()
    {
        SetDiscriminatorIsRequired(true);

        AddKnownType(typeof(WhiteboardsUserFeatureLimitDefinition));
    }
}
