/*
 * Exposes a board id; ExcludeFromTopology keeps MassTransit from creating broker topology for this
 * interface.
 */
using MassTransit;

namespace TelnoVik.Talk.Whiteboards.Models;

[ExcludeFromTopology]
public interface IBoardId
{
    string BoardId { get; }
}
