/*
 * Read-only entity key; the covariant TKey lets an IHasPrimaryKey<string> be used as an
 * IHasPrimaryKey<object>.
 */
namespace Backyard.Data;

public interface IHasPrimaryKey<out TKey>
{
    TKey Id { get; }
}
