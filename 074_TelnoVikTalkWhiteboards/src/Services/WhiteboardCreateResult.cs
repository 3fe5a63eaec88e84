/*
 * Pairs a created whiteboard with its BlockageOccured flag.
 */
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Services;

public record WhiteboardCreateResult(Whiteboard Whiteboard,
                                     bool BlockageOccured);
