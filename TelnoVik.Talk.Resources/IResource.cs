/*
 * Read-only resource view that paging and access checks work through.
 */
namespace TelnoVik.Talk.Resources;

public interface IResource
{
    string Key { get; }
    string DomainId { get; }
    string Title { get; }
    DateTime CreatedDate { get; }

    bool IsAccessibleToUser(string userId);
}
