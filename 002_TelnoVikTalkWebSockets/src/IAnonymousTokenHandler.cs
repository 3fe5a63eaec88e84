using System.Threading.Tasks;

namespace TelnoVik.Talk.WebSockets;

/// <summary>
/// Renames anonymous users identified by a token key.
/// </summary>
public interface IAnonymousTokenHandler
{
    /// <summary>
    /// Смена имени анонимного пользователя
    /// </summary>
    Task ChangeAnonymousName(string domainId, string tokenKey, string newName);
}
