/*
 * Exception carrying the id of a domain that was not found.
 */
namespace TelnoVik.Talk.Platform.UserDomains.Exceptions;

public class DomainNotFoundException(string domainId) : Exception($"Пространство {domainId} не найдено")
{
    public string DomainId { get; } = domainId;
}
