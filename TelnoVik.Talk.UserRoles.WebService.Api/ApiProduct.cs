/*
 * A product id and its title, both declared non-null.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiProduct
{
    public string ProductId { get; init; } = null!;
    public string Title { get; init; } = null!;
}
