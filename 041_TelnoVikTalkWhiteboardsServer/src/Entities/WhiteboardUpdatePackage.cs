/*
 * Record wrapping a dictionary of update groups keyed by whiteboard; the parameterless constructor
 * starts with an empty dictionary.
 */
using System.Collections.Generic;

using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Server.Entities
{
    public record WhiteboardUpdatePackage(Dictionary<WhiteboardKey, WhiteboardUpdateGroup> Groups)
    {
        public WhiteboardUpdatePackage()
            : this(new Dictionary<WhiteboardKey, WhiteboardUpdateGroup>())
        {
        }
    }
}
