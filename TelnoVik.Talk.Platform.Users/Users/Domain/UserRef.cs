/*
 * Minimal reference to a user by id, created through Create.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

public class UserRef
{
    public string Id { get; set; } = null!;

    public static UserRef Create(string id) => new() { Id = id };
}
