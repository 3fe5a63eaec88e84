/*
 * Shared domain and room fields for poll messages, excluded from MassTransit topology.
 */
using MassTransit;

namespace TelnoVik.Talk.Polls.Events;

[ExcludeFromTopology]
public interface IPollEvent
{
    string DomainId { get; set; }
    string RoomName { get; set; }
}
