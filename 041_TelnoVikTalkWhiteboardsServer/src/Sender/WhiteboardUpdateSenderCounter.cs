/*
 * Names the counters for received and sent update groups and for updates.
 */
namespace TelnoVik.Talk.Whiteboards.Server.Sender;

internal enum WhiteboardUpdateSenderCounter
{
    ReceivedUpdateGroups,
    SentUpdateGroups,
    Updates,
}
