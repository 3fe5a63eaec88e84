/*
 * Link storage contract: a plain lookup by domain and source, plus find-or-insert.
 */
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.ExternalMessengerLinks.Entities;

public interface IExternalMessengerLinkRepository : IExtendedRepository<ExternalMessengerLink>
{
    Task<ExternalMessengerLink> Get(string domainId, ExternalMessengerSource source, CancellationToken cancellationToken = default);
    /// <summary>
    /// An existing link is returned unchanged; messengerRoomId is used only when creating.
    /// </summary>
    Task<ExternalMessengerLink> GetOrCreate(string domainId, ExternalMessengerSource source, string messengerRoomId);
}
