/*
 * Sends notifications about whiteboard access and licensing to a given collection of users within
 * a domain. The access methods also take the board and the issuing or requesting user. The license
 * methods take either a count of undistributed licenses or the users whose licenses were revoked.
 * The upgrade offer needs only the domain and the recipients.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Services;

public interface IWhiteboardEmailNotificationService
{
    Task NotifyGrantAccess(UserDomain domain, Whiteboard whiteboard, UserInfo issuer, IReadOnlyCollection<User> usersForNotification);
    Task NotifyLinkAccessChanged(UserDomain domain, Whiteboard whiteboard, UserInfo issuer, IReadOnlyCollection<User> usersForNotification);
    Task NotifyAccessRequested(UserDomain domain, Whiteboard whiteboard, UserInfo requester, IReadOnlyCollection<User> usersForNotification);
    Task NotifyAccessRequestRejected(UserDomain domain, Whiteboard whiteboard, UserInfo issuer, IReadOnlyCollection<User> usersForNotification);
    Task NotifyLicensesNotDistributed(UserDomain domain, int undistributedLicenseCount, IReadOnlyCollection<User> usersForNotification);
    Task NotifyLicensesRevoked(UserDomain domain, IEnumerable<User> revokedLicenseUsers, IReadOnlyCollection<User> usersForNotification);
    Task SendUpgradeOffer(UserDomain domain, IReadOnlyCollection<User> usersForNotification);
}
