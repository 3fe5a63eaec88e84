// ReSharper disable InconsistentNaming

namespace Talk.Platform.Common;

public class Owner
{
    private Owner(string ownerId, OwnerType ownerType)
    {
        Id = ownerId;
        Type = ownerType;
    }

    public string Id { get; private set; }

    public OwnerType Type { get; private set; }

    /// <summary>
    /// The constructor is private, so this is the only way to build an Owner; the id and type are
    /// stored as given.
    /// </summary>
    public static Owner Create(string userId, OwnerType ownerType)
    {
        return new Owner(userId, ownerType);
    }
}
