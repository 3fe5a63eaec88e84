/*
 * Exception keeping a missing user's id; UpdateUser throws it.
 */
namespace TelnoVik.Talk.Platform.Users.Exception;

public class UserNotFoundException(string userId) : System.Exception($"Пользователь {userId} не найден")
{
    public string UserId { get; } = userId;
}
