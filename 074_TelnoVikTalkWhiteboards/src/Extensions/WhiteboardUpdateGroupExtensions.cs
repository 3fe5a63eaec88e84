/*
 * Flattens the properties of every given element into one list in element order, casts each to the
 * base property type, and wraps the list with the domain and board ids as an update group.
 */
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Extensions;

public static class WhiteboardUpdateGroupExtensions
{
    public static WhiteboardUpdateGroup ToUpdateGroup(this IEnumerable<WhiteboardElement> elements, string domainId, string boardId)
    {
        var properties = elements
                         .SelectMany(element => element.Properties.Values)
                         .Cast<WhiteboardPropertyBase>()
                         .ToList();
        return new(domainId, boardId, properties);
    }
}
