/*
 * Declares the text identifier of each permission as a constant and registers a description for
 * most of them with PermissionDescriptionMap, one registration per static readonly field
 * initializer. The constants hold only the identifier text. Each readonly field stores whatever
 * the map's registration call returns for its constant. Most registrations pass a null second
 * argument and the group text "talk"; a few instead pass "stream", a display text, a FeatureType
 * or a trailing true. Reading a constant alone never runs the registrations, because constants are
 * inlined into the caller; reading any readonly field runs the class's static initialization
 * first.
 */
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Model;

/// <summary>
/// Static class with no constructor and no methods, so its whole behavior is its field
/// initializers. With no explicit static constructor the type is marked beforefieldinit, so the
/// runtime may run the initializers at any point up to the first read of a readonly field, not
/// exactly then. Code that needs the map filled should read one of these fields first rather than
/// rely on when initialization happens.
/// </summary>
public static class Permission
{
    /// <summary>
    /// Each identifier is a const, so its text is copied into every calling assembly at compile
    /// time. Changing a value here updates the registration below but not callers that were already
    /// compiled until they are rebuilt. The text is passed unchanged as the first argument of the
    /// map's registration calls, so any comparison against it must match exactly, including letter
    /// case.
    /// </summary>
    public const string UserUnlockPermissionId = "user.unlock";
    public const string UserStatusUpdatePermissionId = "user.status.update";
    /// <summary>
    /// Identifiers in this group follow a dotted resource-then-action form: "user.contacts.get"
    /// splits into "user", "contacts" and "get". The three contacts entries differ only in their
    /// last segment.
    /// </summary>
    public const string UserContactsGetPermissionId = "user.contacts.get";
    public const string UserContactsAddPermissionId = "user.contacts.add";
    public const string UserContactsRemovePermissionId = "user.contacts.remove";
    /// <summary>
    /// "user.permissions.set" is a separate string from "user.roles.write" and "user.roles.read"
    /// further down. Nothing in this class links one identifier to another; each stands on its own.
    /// </summary>
    public const string UserPermissionsSetPermissionId = "user.permissions.set";
    public const string UserReadPermissionId = "user.read";
    public const string UserRemovePermissionId = "user.remove";
    public const string UserUpdatePermissionId = "user.update";

    /// <summary>
    /// The room identifiers mostly use the dotted form, but a camelCase segment such as
    /// "sessionHalls" or "simultaneousTranslation" must keep its case. Any comparison against these
    /// values is sensitive to case.
    /// </summary>
    public const string RoomSettingsGetPermissionId = "room.settings.get";
    public const string RoomSettingsUpdatePermissionId = "room.settings.update";
    public const string RoomSessionHallsUpdatePermissionId = "room.sessionHalls.update";
    public const string RoomSimultaneousTranslationReadPermissionId = "room.simultaneousTranslation.read";
    public const string RoomSimultaneousTranslationWritePermissionId = "room.simultaneousTranslation.write";
    public const string RoomStatisticsReportPermissionId = "room.statistics.report";
    public const string RoomModeratorsAppendPermissionId = "room.moderators.append";
    public const string RoomModeratorsRemovePermissionId = "room.moderators.remove";
    /// <summary>
    /// "room.write" is a shorter string than the specific room.settings or room.moderators
    /// identifiers. Nothing here makes it imply them; each is registered as its own entry.
    /// </summary>
    public const string RoomWritePermissionId = "room.write";
    public const string RoomEndConferencePermissionId = "room.conference.end";
    /// <summary>
    /// These two values break the dotted pattern: "roomConferenceCreate" and "controlRoomCamera"
    /// contain no dots. A prefix check for "room." matches "room.write" but neither of these; a
    /// check for "room" matches "roomConferenceCreate" but not "controlRoomCamera".
    /// </summary>
    public const string RoomCreateConferencePermissionId = "roomConferenceCreate";
    public const string RoomCameraControlPermissionId = "controlRoomCamera";

    /// <summary>
    /// The first segment is "call" for the first three values and "calls" for the last. A prefix
    /// check for "call." therefore matches "call.reject" but not "calls.get".
    /// </summary>
    public const string CallPermissionId = "call.call";
    public const string CallRejectPermissionId = "call.reject";
    public const string CallCancelPermissionId = "call.cancel";
    public const string CallsGetPermissionId = "calls.get";

    /// <summary>
    /// This value starts with "user." even though it is declared apart from the user group. Where a
    /// constant sits in the class has no effect on its value or on its registration.
    /// </summary>
    public const string UserNotificationPermissionId = "user.notify";

    /// <summary>
    /// Roles get separate read and write identifiers, so holding one says nothing about the other.
    /// </summary>
    public const string UserRolesWritePermissionId = "user.roles.write";
    public const string UserRolesReadPermissionId = "user.roles.read";

    /// <summary>
    /// These two constants end in Id rather than PermissionId. They play the same role: each is the
    /// first argument of a registration below.
    /// </summary>
    public const string BroadcastingTasksHeartbeatId = "broadcasting.tasks.heartbeat";
    public const string BroadcastingTasksStateChangeId = "broadcasting.tasks.state.change";

    /// <summary>
    /// Single segment with no dot, like the two room values above. Prefix checks on dotted forms
    /// never match it.
    /// </summary>
    public const string RemoteControlPermissionId = "remoteControl";

    /// <summary>
    /// The calendar values share the "calendar." prefix. The servers pair uses "get" and "modify"
    /// where the others use "read" and "write", and those constants also end in Id.
    /// </summary>
    public const string AuditLogGetPermissionId = "audit.log.get";
    public const string CalendarReadPermissionId = "calendar.read";
    public const string CalendarWritePermissionId = "calendar.write";
    public const string CalendarServersGetId = "calendar.servers.get";
    public const string CalendarServersModifyId = "calendar.servers.modify";

    /// <summary>
    /// Broadcasters have six actions, each its own identifier: get, add, update, start, stop and
    /// remove.
    /// </summary>
    public const string BroadcastersGetPermissionId = "broadcasters.get";
    public const string BroadcastersAddPermissionId = "broadcasters.add";
    public const string BroadcastersUpdatePermissionId = "broadcasters.update";
    public const string BroadcastersStartPermissionId = "broadcasters.start";
    public const string BroadcastersStopPermissionId = "broadcasters.stop";
    public const string BroadcastersRemovePermissionId = "broadcasters.remove";

    /// <summary>
    /// Three segments, "feedback", "param" and "update", registered like the other talk
    /// permissions.
    /// </summary>
    public const string FeedbackParamUpdatePermissionId = "feedback.param.update";

    /// <summary>
    /// "globalRegion" and "clusterRegion" (the next group) are different first segments. A check
    /// for one prefix never matches the other.
    /// </summary>
    public const string GlobalRegionAddPermissionId = "globalRegion.add";
    public const string GlobalRegionUpdatePermissionId = "globalRegion.update";
    public const string GlobalRegionRemovePermissionId = "globalRegion.remove";
    public const string GlobalRegionGetPermissionId = "globalRegion.get";

    public const string ClusterRegionReadPermissionId = "clusterRegion.read";
    public const string ClusterRegionWritePermissionId = "clusterRegion.write";

    /// <summary>
    /// "mediaServers.cluster.*" and the plain "mediaServers.*" group below share the
    /// "mediaServers." prefix. So a check on that prefix covers both "mediaServers.cluster.read"
    /// and "mediaServers.get", while "mediaServers.cluster." covers only the first group.
    /// </summary>
    public const string MediaServersClusterReadPermissionId = "mediaServers.cluster.read";
    public const string MediaServersClusterAddPermissionId = "mediaServers.cluster.add";
    public const string MediaServersClusterUpdatePermissionId = "mediaServers.cluster.update";
    public const string MediaServersClusterRemovePermissionId = "mediaServers.cluster.remove";

    public const string MediaServersGetPermissionId = "mediaServers.get";
    public const string MediaServersStartPermissionId = "mediaServers.start";
    public const string MediaServersStopPermissionId = "mediaServers.stop";
    public const string MediaServersAddPermissionId = "mediaServers.add";
    public const string MediaServersRemovePermissionId = "mediaServers.remove";

    /// <summary>
    /// Singular "onPrem" and plural "onPrems" are different first segments. "onPrem.read" does not
    /// start with "onPrems.", but the undotted prefix "onPrem" matches both "onPrem.read" and
    /// "onPrems.get".
    /// </summary>
    public const string OnPremReadPermissionId = "onPrem.read";
    public const string OnPremWritePermissionId = "onPrem.write";

    public const string OnPremsGetPermissionId = "onPrems.get";
    public const string OnPremsAddPermissionId = "onPrems.add";
    public const string OnPremsUpdatePermissionId = "onPrems.update";
    public const string OnPremsRemovePermissionId = "onPrems.remove";
    public const string OnPremsRestorePermissionId = "onPrems.restore";
    /// <summary>
    /// Three segments with a camelCase middle, "licenseKey". It belongs to the onPrems group by
    /// prefix only.
    /// </summary>
    public const string OnPremsLicenseKeyGeneratePermissionId = "onPrems.licenseKey.generate";

    /// <summary>
    /// "billing.account.add" is a different string from "support.billing.account.add" in the
    /// support section. Each is registered separately.
    /// </summary>
    public const string BillingActivatePermissionId = "billing.activate";
    public const string BillingAccountAddPermissionId = "billing.account.add";

    /// <summary>
    /// Begins with "context.", a first segment used by no other value in this class.
    /// </summary>
    public const string ContextRoomStatisticReadPermissionId = "context.roomStatistic.read";

    /// <summary>
    /// The kiosk group is the largest set sharing one prefix. It mixes dotted subresources (gadget,
    /// calendar, equipment, feature, notificationUnit, control) with camelCase actions directly
    /// after "kiosk.".
    /// </summary>
    public const string KioskGadgetReadPermissionId = "kiosk.gadget.read";
    public const string KioskGadgetWritePermissionId = "kiosk.gadget.write";
    /// <summary>
    /// "kiosk.read" is a leading substring of "kiosk.readSingle". A StartsWith check with
    /// "kiosk.read" therefore matches both values, while an exact comparison tells them apart.
    /// </summary>
    public const string KioskReadSinglePermissionId = "kiosk.readSingle";
    public const string KioskReadPermissionId = "kiosk.read";
    public const string KioskWritePermissionId = "kiosk.write";
    public const string KioskBlockPermissionId = "kiosk.block";
    public const string KioskUnblockPermissionId = "kiosk.unblock";
    public const string KioskCalendarReadPermissionId = "kiosk.calendar.read";
    /// <summary>
    /// The constant and field names are used as written here. The identifier text reads
    /// "kiosk.equipment.check".
    /// </summary>
    public const string KioskEquipmemtCheckPermissionId = "kiosk.equipment.check";

    public const string KioskFeatureReadPermissionId = "kiosk.feature.read";
    public const string KioskFeatureWritePermissionId = "kiosk.feature.write";
    public const string KioskNotificationUnitWritePermissionId = "kiosk.notificationUnit.write";
    public const string KioskControlReadPermissionId = "kiosk.control.read";
    public const string KioskControlWritePermissionId = "kiosk.control.write";
    /// <summary>
    /// Both values put a camelCase action straight after "kiosk." with no further segment.
    /// </summary>
    public const string KioskForceReloadPermissionId = "kiosk.forceReload";
    public const string KioskWallpapersClearCachePermissionId = "kiosk.wallpapersClearCache";

    /// <summary>
    /// Dial identifiers: validate and connect are separate permissions.
    /// </summary>
    public const string DialValidatePermissionId = "dial.validate";
    public const string DialConnectPermissionId = "dial.connect";

    /// <summary>
    /// "sip" and "sipCalls" are different first segments. The undotted prefix "sip" matches both,
    /// while "sip." matches only "sip.read".
    /// </summary>
    public const string SipReadPermissionId = "sip.read";
    public const string SipCallsReadPermissionId = "sipCalls.read";

    /// <summary>
    /// "roomStream" is its own first segment. "roomStream.stop" does not start with "room.", so it
    /// falls outside any check on the room prefix.
    /// </summary>
    public const string RoomStreamStopPermissionId = "roomStream.stop";
    public const string RoomStreamProlongatePermissionId = "roomStream.prolongate";

    /// <summary>
    /// The last segment is the literal text "all". Nothing in this class expands this identifier
    /// into other permissions; it is registered as a single entry.
    /// </summary>
    public const string CorpTelephonyPermissionId = "corpTelephony.all";

    /// <summary>
    /// These statistics values put the resource first ("users.statistics.read"). The domain section
    /// uses "domain.statistics.*" and the support section "support.statistics.*", so the three
    /// forms share no common prefix.
    /// </summary>
    public const string UsersStatisticsReadPermissionId = "users.statistics.read";
    public const string RecordingsStatisticsReadPermissionId = "recordings.statistics.read";
    public const string OnlineStatisticsReadPermissionId = "online.statistics.read";
    public const string MetricStatisticsReadPermissionId = "metric.statistics.read";
    public const string WhiteboardsStatisticsReadPermissionId = "whiteboards.statistics.read";

    /// <summary>
    /// Read and write identifiers for whiteboard licenses. They are separate from
    /// "whiteboards.statistics.read" above except for the shared "whiteboards." prefix.
    /// </summary>
    public const string WhiteboardsLicensesReadPermissionId = "whiteboards.licenses.read";
    public const string WhiteboardsLicensesWritePermissionId = "whiteboards.licenses.write";

    /// <summary>
    /// The constant name mentions an expiration date, but the registered text is
    /// "tariff.expiration.get". The text is what the map receives.
    /// </summary>
    public const string TariffExpirationDateGetPermissionId = "tariff.expiration.get";

    /// <summary>
    /// "banners.user.*" and "banners.*" share the "banners." prefix. So "banners.read" and
    /// "banners.user.read" are distinct values, and a prefix check on "banners." covers all four.
    /// </summary>
    public const string BannersUserReadPermissionId = "banners.user.read";
    public const string BannersUserDismissPermissionId = "banners.user.dismiss";
    public const string BannersReadPermissionId = "banners.read";
    public const string BannersWritePermissionId = "banners.write";

    public const string ConferenceHistoryReportReadPermissionId = "conferenceHistory.report.read";

    /// <summary>
    /// These four "stream." identifiers are the ones registered below with the group "stream"
    /// instead of "talk".
    /// </summary>
    public const string StreamSpectatorRegistrationWritePermissionId = "stream.spectatorRegistration.write";
    public const string StreamSpectatorRegistrationReadPermissionId = "stream.spectatorRegistration.read";
    public const string StreamEventsReadPermissionId = "stream.streamEvents.read";
    public const string StreamEventsWritePermissionId = "stream.streamEvents.write";

    /// <summary>
    /// The statistics entry here starts with "deepFakeDetection.". The support section has its own
    /// "support.statistics.deepFakeDetection.read", a separate value.
    /// </summary>
    public const string DeepFakeDetectionReadPermissionId = "deepFakeDetection.read";
    public const string DeepFakeDetectionWritePermissionId = "deepFakeDetection.write";
    public const string DeepFakeDetectionStatisticsReadPermissionId = "deepFakeDetection.statistics.read";

    public const string ClientsTelemetryGetPermissionId = "clients.telemetry.get";

    /// <summary>
    /// Webhooks and external VCS each have a separate read and write pair.
    /// </summary>
    public const string WebhooksReadPermissionId = "webhooks.read";
    public const string WebhooksWritePermissionId = "webhooks.write";

    public const string ExternalVcsReadPermissionId = "externalVcs.read";
    public const string ExternalVcsWritePermissionId = "externalVcs.write";

    /// <summary>
    /// Only a write identifier is declared for user tokens.
    /// </summary>
    public const string UserTokensWritePermissionId = "user.tokens.write";

    /// <summary>
    /// Registered below with AddConstructorVisiblePermission and a FeatureType, unlike the plain
    /// entries around it.
    /// </summary>
    public const string RecordingsExternalUploadPermissionId = "recordings.externalUpload";

    /// <summary>
    /// Starts with "domain." but is declared before the domain section. Placement does not affect
    /// the value, and its registration below also uses the constructor-visible call.
    /// </summary>
    public const string DomainGuestInvitePermissionId = "domain.guest.invite";

    /// <summary>
    /// Verb-first, undotted values ("readUsersGroups"), unlike the dotted pattern. Their
    /// registrations below use the five-argument AddPermission overload.
    /// </summary>
    public const string UsersGroupsReadPermissionId = "readUsersGroups";
    public const string UsersGroupsWritePermissionId = "writeUsersGroups";

    public const string StreamRecognitionControlPermissionId = "streamRecognition.control";

    // domain specific permissions
    public const string DomainReadPermissionId = "domain.read";
    /// <summary>
    /// "domain.restore" and "onPrems.restore" are unrelated strings; only the last segment matches.
    /// </summary>
    public const string DomainRestorePermissionId = "domain.restore";
    /// <summary>
    /// Like the kiosk pair, "domain.read" is a leading substring of "domain.readSingle". A prefix
    /// check on "domain.read" matches both values.
    /// </summary>
    public const string DomainReadSinglePermissionId = "domain.readSingle";
    public const string DomainWritePermissionId = "domain.write";
    /// <summary>
    /// The feature identifiers nest one level deeper for users ("domain.feature.users.read"), so
    /// "domain.feature." is a common prefix of all five.
    /// </summary>
    public const string DomainFeatureReadPermissionId = "domain.feature.read";
    public const string DomainFeatureUpdatePermissionId = "domain.feature.update";
    public const string DomainFeatureActivatePermissionId = "domain.feature.activate";
    public const string DomainFeatureUsersReadPermissionId = "domain.feature.users.read";
    public const string DomainFeatureUsersWritePermissionId = "domain.feature.users.write";

    public const string DomainEmailRestrictReadPermissionId = "domain.emailRestrict.read";
    public const string DomainEmailRestrictWritePermissionId = "domain.emailRestrict.write";

    /// <summary>
    /// Getting and setting the domain authentication configuration are separate identifiers.
    /// </summary>
    public const string DomainAuthConfigGetPermissionId = "domain.authConfig.get";
    public const string DomainAuthConfigSetPermissionId = "domain.authConfig.set";

    /// <summary>
    /// Address identifiers cover add, get, update and remove as four separate values.
    /// </summary>
    public const string DomainAddressAddPermissionId = "domain.address.add";
    public const string DomainAddressGetPermissionId = "domain.address.get";
    public const string DomainAddressUpdatePermissionId = "domain.address.update";
    public const string DomainAddressRemovePermissionId = "domain.address.remove";

    public const string DomainBrandingUpdatePermissionId = "domain.branding.update";

    public const string DomainStatisticsReportPermissionId = "domain.statistics.report";
    /// <summary>
    /// "domain.statistics.online" and "domain.stats.online" are different strings, registered as
    /// two separate entries. Neither is treated as an alias of the other anywhere in this class.
    /// </summary>
    public const string DomainStatisticsOnlinePermissionId = "domain.statistics.online";

    public const string DomainStatsOnlinePermissionId = "domain.stats.online";

    /// <summary>
    /// Uses the shorter "stats" segment, like "domain.stats.online", unlike the "statistics" values
    /// around it.
    /// </summary>
    public const string DomainStatsKiosksPermissionId = "domain.stats.kiosks";

    public const string DomainStatisticsTotalPermissionId = "domain.statistics.total";

    public const string DomainApplicationsReadPermissionId = "domain.applications.read";
    public const string DomainApplicationsWritePermissionId = "domain.applications.write";

    public const string DomainOidcClaimWritePermissionId = "domain.oidcClaim.write";

    public const string DomainNotifyPermissionId = "domain.notify";

    /// <summary>
    /// The constant name says Qualification, while the registered text ends in ".answer".
    /// Comparisons must use the text.
    /// </summary>
    public const string DomainQualificationPermissionId = "domain.qualification.answer";

    public const string DomainNotificationWritePermissionId = "domain.notification.write";

    /// <summary>
    /// Ends in Id rather than PermissionId, like the broadcasting and calendar-server constants.
    /// The text has four segments.
    /// </summary>
    public const string DomainDefaultRoomUpdateId = "domain.default.room.update";

    public const string DomainConferenceHistoryReadPermissionId = "domain.conferenceHistory.read";

    public const string DomainRedirectUpdatePermissionId = "domain.redirect.update";

    public const string DomainPersonalDataPolicyWritePermissionId = "domain.personalDataPolicy.write";

    /// <summary>
    /// "domain.create.unlimited" is one identifier. The word "unlimited" carries no meaning inside
    /// this class.
    /// </summary>
    public const string DomainCreateUnlimitedPermissionId = "domain.create.unlimited";

    // support specific permissions
    public const string SupportRoleWritePermissionId = "support.role.write";
    /// <summary>
    /// The support values all start with "support." except the user search entry, whose text starts
    /// with "user.".
    /// </summary>
    public const string SupportUserStatusWritePermissionId = "support.userStatus.write";
    public const string SupportUserKeyWritePermissionId = "support.userKey.write";

    public const string SupportDomainGetPermissionId = "support.domain.get";
    public const string SupportDomainAddressesSearchPermissionId = "support.domainAddresses.search";
    public const string SupportDomainAddressUpdatePermissionId = "support.domainAddress.update";

    public const string SupportRoomGetPermissionId = "support.room.get";

    public const string SupportRecordingRestorePermissionId = "support.recording.restore";

    public const string SupportEmailRestrictWritePermissionId = "support.emailRestrict.write";

    /// <summary>
    /// Separate from "billing.account.add". Both identifiers exist, each with its own registration.
    /// </summary>
    public const string SupportBillingAccountAddPermissionId = "support.billing.account.add";

    /// <summary>
    /// Declared among the support values, but its text begins "user.support." and so falls under
    /// the "user." prefix, not "support.".
    /// </summary>
    public const string UserSupportSearchPermissionId = "user.support.search";

    public const string SupportStatisticsUsersReadPermissionId = "support.statistics.users.read";
    public const string SupportStatisticsWhiteboardsReadPermissionId = "support.statistics.whiteboards.read";
    /// <summary>
    /// Mixed case inside the text ("deepFakeDetection") must be matched exactly. The constant name
    /// spells the segment differently, but only the text is registered.
    /// </summary>
    public const string SupportStatisticsDeepfakeDetectionReadPermissionId = "support.statistics.deepFakeDetection.read";

    /// <summary>
    /// The constant name has no Support in it, but the text starts with "support.", so it sits
    /// under the support prefix.
    /// </summary>
    public const string MessengerSubscriptionsWritePermissionId = "support.messengerSubscriptions.write";

    /// <summary>
    /// Registrations start here. Initializers run in the order they are written, so the map
    /// receives these calls top to bottom. This overload takes the identifier, a null second
    /// argument and the group text. If any call throws, static initialization fails: every later
    /// read of any readonly field in this class raises TypeInitializationException, not only the
    /// failing one. The constants stay readable because they are inlined.
    /// </summary>
    public static readonly PermissionDescription UserUnlock = PermissionDescriptionMap.AddPermission(UserUnlockPermissionId, null, "talk");
    public static readonly PermissionDescription UserStatusUpdate = PermissionDescriptionMap.AddPermission(UserStatusUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription UserContactsGet = PermissionDescriptionMap.AddPermission(UserContactsGetPermissionId, null, "talk");
    public static readonly PermissionDescription UserContactsAdd = PermissionDescriptionMap.AddPermission(UserContactsAddPermissionId, null, "talk");
    public static readonly PermissionDescription UserContactsRemove = PermissionDescriptionMap.AddPermission(UserContactsRemovePermissionId, null, "talk");
    public static readonly PermissionDescription UserPermissionsSet = PermissionDescriptionMap.AddPermission(UserPermissionsSetPermissionId, null, "talk");
    /// <summary>
    /// Each field passes its matching constant rather than repeating the text, so editing a
    /// constant's value changes the text registered here too.
    /// </summary>
    public static readonly PermissionDescription UserRead = PermissionDescriptionMap.AddPermission(UserReadPermissionId, null, "talk");
    public static readonly PermissionDescription UserRemove = PermissionDescriptionMap.AddPermission(UserRemovePermissionId, null, "talk");
    public static readonly PermissionDescription UserUpdate = PermissionDescriptionMap.AddPermission(UserUpdatePermissionId, null, "talk");

    /// <summary>
    /// Room registrations use the same three-argument call as the user group until the two
    /// constructor-visible entries below.
    /// </summary>
    public static readonly PermissionDescription RoomSettingsGet = PermissionDescriptionMap.AddPermission(RoomSettingsGetPermissionId, null, "talk");
    public static readonly PermissionDescription RoomSettingsUpdate = PermissionDescriptionMap.AddPermission(RoomSettingsUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription RoomSessionHallsUpdate = PermissionDescriptionMap.AddPermission(RoomSessionHallsUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription RoomSimultaneousTranslationRead = PermissionDescriptionMap.AddPermission(RoomSimultaneousTranslationReadPermissionId, null, "talk");
    public static readonly PermissionDescription RoomSimultaneousTranslationWrite = PermissionDescriptionMap.AddPermission(RoomSimultaneousTranslationWritePermissionId, null, "talk");
    public static readonly PermissionDescription RoomStatisticsReport = PermissionDescriptionMap.AddPermission(RoomStatisticsReportPermissionId, null, "talk");
    public static readonly PermissionDescription RoomModeratorsAppend = PermissionDescriptionMap.AddPermission(RoomModeratorsAppendPermissionId, null, "talk");
    public static readonly PermissionDescription RoomModeratorsRemove = PermissionDescriptionMap.AddPermission(RoomModeratorsRemovePermissionId, null, "talk");
    public static readonly PermissionDescription RoomWrite = PermissionDescriptionMap.AddPermission(RoomWritePermissionId, null, "talk");
    public static readonly PermissionDescription RoomEndConference = PermissionDescriptionMap.AddPermission(RoomEndConferencePermissionId, null, "talk");
    /// <summary>
    /// AddConstructorVisiblePermission takes the identifier, a non-null display text, the group, a
    /// fourth slot (a FeatureType in the recordings entry, null here) and true. The result is
    /// stored as PermissionDescription, so it must be assignable to that type. Members belonging
    /// only to the constructor-visible type then need a cast, unlike the fields declared with that
    /// type.
    /// </summary>
    public static readonly PermissionDescription RoomCreateConference = PermissionDescriptionMap.AddConstructorVisiblePermission(RoomCreateConferencePermissionId, "Право на создание конференций", "talk", null, true);
    /// <summary>
    /// Same call shape as the line above: display text, "talk", null in the FeatureType slot, then
    /// true.
    /// </summary>
    public static readonly PermissionDescription RoomCameraControl = PermissionDescriptionMap.AddConstructorVisiblePermission(RoomCameraControlPermissionId, "Включение камеры в комнате", "talk", null, true);

    /// <summary>
    /// Call registrations use the plain three-argument form with a null second argument.
    /// </summary>
    public static readonly PermissionDescription Call = PermissionDescriptionMap.AddPermission(CallPermissionId, null, "talk");
    public static readonly PermissionDescription CallReject = PermissionDescriptionMap.AddPermission(CallRejectPermissionId, null, "talk");
    public static readonly PermissionDescription CallCancel = PermissionDescriptionMap.AddPermission(CallCancelPermissionId, null, "talk");
    public static readonly PermissionDescription CallsGet = PermissionDescriptionMap.AddPermission(CallsGetPermissionId, null, "talk");

    public static readonly PermissionDescription UserNotification = PermissionDescriptionMap.AddPermission(UserNotificationPermissionId, null, "talk");

    /// <summary>
    /// Read and write roles are registered separately, each with its own description object.
    /// </summary>
    public static readonly PermissionDescription UserRolesWrite = PermissionDescriptionMap.AddPermission(UserRolesWritePermissionId, null, "talk");
    public static readonly PermissionDescription UserRolesRead = PermissionDescriptionMap.AddPermission(UserRolesReadPermissionId, null, "talk");

    /// <summary>
    /// Registered with constants that end in Id. The call shape is the same as the others.
    /// </summary>
    public static readonly PermissionDescription BroadcastingTasksHeartbeat = PermissionDescriptionMap.AddPermission(BroadcastingTasksHeartbeatId, null, "talk");
    public static readonly PermissionDescription BroadcastingTasksStateChange = PermissionDescriptionMap.AddPermission(BroadcastingTasksStateChangeId, null, "talk");

    /// <summary>
    /// The third constructor-visible registration stored as the base PermissionDescription type,
    /// with null in the FeatureType slot.
    /// </summary>
    public static readonly PermissionDescription RemoteControl = PermissionDescriptionMap.AddConstructorVisiblePermission(RemoteControlPermissionId, "Удалённое управление", "talk", null, true);

    /// <summary>
    /// Audit log and calendar registrations: plain entries under the "talk" group.
    /// </summary>
    public static readonly PermissionDescription AuditLogGet = PermissionDescriptionMap.AddPermission(AuditLogGetPermissionId, null, "talk");
    public static readonly PermissionDescription CalendarRead = PermissionDescriptionMap.AddPermission(CalendarReadPermissionId, null, "talk");
    public static readonly PermissionDescription CalendarWrite = PermissionDescriptionMap.AddPermission(CalendarWritePermissionId, null, "talk");
    public static readonly PermissionDescription CalendarServersGet = PermissionDescriptionMap.AddPermission(CalendarServersGetId, null, "talk");
    public static readonly PermissionDescription CalendarServersModify = PermissionDescriptionMap.AddPermission(CalendarServersModifyId, null, "talk");

    /// <summary>
    /// The six broadcasters actions each get their own description object.
    /// </summary>
    public static readonly PermissionDescription BroadcastersGet = PermissionDescriptionMap.AddPermission(BroadcastersGetPermissionId, null, "talk");
    public static readonly PermissionDescription BroadcastersAdd = PermissionDescriptionMap.AddPermission(BroadcastersAddPermissionId, null, "talk");
    public static readonly PermissionDescription BroadcastersUpdate = PermissionDescriptionMap.AddPermission(BroadcastersUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription BroadcastersStart = PermissionDescriptionMap.AddPermission(BroadcastersStartPermissionId, null, "talk");
    public static readonly PermissionDescription BroadcastersStop = PermissionDescriptionMap.AddPermission(BroadcastersStopPermissionId, null, "talk");
    public static readonly PermissionDescription BroadcastersRemove = PermissionDescriptionMap.AddPermission(BroadcastersRemovePermissionId, null, "talk");

    public static readonly PermissionDescription FeedbackParamUpdate = PermissionDescriptionMap.AddPermission(FeedbackParamUpdatePermissionId, null, "talk");

    /// <summary>
    /// Region registrations: global regions first, then cluster regions.
    /// </summary>
    public static readonly PermissionDescription GlobalRegionAdd = PermissionDescriptionMap.AddPermission(GlobalRegionAddPermissionId, null, "talk");
    public static readonly PermissionDescription GlobalRegionUpdate = PermissionDescriptionMap.AddPermission(GlobalRegionUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription GlobalRegionRemove = PermissionDescriptionMap.AddPermission(GlobalRegionRemovePermissionId, null, "talk");
    public static readonly PermissionDescription GlobalRegionGet = PermissionDescriptionMap.AddPermission(GlobalRegionGetPermissionId, null, "talk");

    public static readonly PermissionDescription ClusterRegionRead = PermissionDescriptionMap.AddPermission(ClusterRegionReadPermissionId, null, "talk");
    public static readonly PermissionDescription ClusterRegionWrite = PermissionDescriptionMap.AddPermission(ClusterRegionWritePermissionId, null, "talk");

    /// <summary>
    /// Media server registrations follow the constants' grouping, with the cluster entries before
    /// the plain ones.
    /// </summary>
    public static readonly PermissionDescription MediaServersClusterRead = PermissionDescriptionMap.AddPermission(MediaServersClusterReadPermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersClusterAdd = PermissionDescriptionMap.AddPermission(MediaServersClusterAddPermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersClusterUpdate = PermissionDescriptionMap.AddPermission(MediaServersClusterUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersClusterRemove = PermissionDescriptionMap.AddPermission(MediaServersClusterRemovePermissionId, null, "talk");

    public static readonly PermissionDescription MediaServersGet = PermissionDescriptionMap.AddPermission(MediaServersGetPermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersStart = PermissionDescriptionMap.AddPermission(MediaServersStartPermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersStop = PermissionDescriptionMap.AddPermission(MediaServersStopPermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersAdd = PermissionDescriptionMap.AddPermission(MediaServersAddPermissionId, null, "talk");
    public static readonly PermissionDescription MediaServersRemove = PermissionDescriptionMap.AddPermission(MediaServersRemovePermissionId, null, "talk");

    /// <summary>
    /// Singular onPrem entries are registered before the plural onPrems entries. Each call passes
    /// its own constant.
    /// </summary>
    public static readonly PermissionDescription OnPremRead = PermissionDescriptionMap.AddPermission(OnPremReadPermissionId, null, "talk");
    public static readonly PermissionDescription OnPremWrite = PermissionDescriptionMap.AddPermission(OnPremWritePermissionId, null, "talk");

    public static readonly PermissionDescription OnPremsGet = PermissionDescriptionMap.AddPermission(OnPremsGetPermissionId, null, "talk");
    public static readonly PermissionDescription OnPremsAdd = PermissionDescriptionMap.AddPermission(OnPremsAddPermissionId, null, "talk");
    public static readonly PermissionDescription OnPremsUpdate = PermissionDescriptionMap.AddPermission(OnPremsUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription OnPremsRemove = PermissionDescriptionMap.AddPermission(OnPremsRemovePermissionId, null, "talk");
    public static readonly PermissionDescription OnPremsRestore = PermissionDescriptionMap.AddPermission(OnPremsRestorePermissionId, null, "talk");
    public static readonly PermissionDescription OnPremsLicenseKeyGenerate = PermissionDescriptionMap.AddPermission(OnPremsLicenseKeyGeneratePermissionId, null, "talk");

    /// <summary>
    /// Billing registrations use the plain three-argument call.
    /// </summary>
    public static readonly PermissionDescription BillingActivate = PermissionDescriptionMap.AddPermission(BillingActivatePermissionId, null, "talk");
    public static readonly PermissionDescription BillingAccountAdd = PermissionDescriptionMap.AddPermission(BillingAccountAddPermissionId, null, "talk");

    public static readonly PermissionDescription ContextRoomStatisticRead = PermissionDescriptionMap.AddPermission(ContextRoomStatisticReadPermissionId, null, "talk");

    /// <summary>
    /// Kiosk registrations follow the constants' declaration order one for one.
    /// </summary>
    public static readonly PermissionDescription KioskGadgetRead = PermissionDescriptionMap.AddPermission(KioskGadgetReadPermissionId, null, "talk");
    public static readonly PermissionDescription KioskGadgetWrite = PermissionDescriptionMap.AddPermission(KioskGadgetWritePermissionId, null, "talk");
    public static readonly PermissionDescription KioskReadSingle = PermissionDescriptionMap.AddPermission(KioskReadSinglePermissionId, null, "talk");
    public static readonly PermissionDescription KioskRead = PermissionDescriptionMap.AddPermission(KioskReadPermissionId, null, "talk");
    public static readonly PermissionDescription KioskWrite = PermissionDescriptionMap.AddPermission(KioskWritePermissionId, null, "talk");
    public static readonly PermissionDescription KioskBlock = PermissionDescriptionMap.AddPermission(KioskBlockPermissionId, null, "talk");
    public static readonly PermissionDescription KioskUnblock = PermissionDescriptionMap.AddPermission(KioskUnblockPermissionId, null, "talk");
    public static readonly PermissionDescription KioskCalendarRead = PermissionDescriptionMap.AddPermission(KioskCalendarReadPermissionId, null, "talk");
    public static readonly PermissionDescription KioskEquipmemtCheck = PermissionDescriptionMap.AddPermission(KioskEquipmemtCheckPermissionId, null, "talk");

    public static readonly PermissionDescription KioskFeatureRead = PermissionDescriptionMap.AddPermission(KioskFeatureReadPermissionId, null, "talk");
    public static readonly PermissionDescription KioskFeatureWrite = PermissionDescriptionMap.AddPermission(KioskFeatureWritePermissionId, null, "talk");
    public static readonly PermissionDescription KioskNotificationUnitWrite = PermissionDescriptionMap.AddPermission(KioskNotificationUnitWritePermissionId, null, "talk");
    public static readonly PermissionDescription KioskControlRead = PermissionDescriptionMap.AddPermission(KioskControlReadPermissionId, null, "talk");
    public static readonly PermissionDescription KioskControlWrite = PermissionDescriptionMap.AddPermission(KioskControlWritePermissionId, null, "talk");
    public static readonly PermissionDescription KioskForceReload = PermissionDescriptionMap.AddPermission(KioskForceReloadPermissionId, null, "talk");
    public static readonly PermissionDescription KioskWallpapersClearCache = PermissionDescriptionMap.AddPermission(KioskWallpapersClearCachePermissionId, null, "talk");

    /// <summary>
    /// Dial and SIP registrations use the same "talk" group as their neighbours.
    /// </summary>
    public static readonly PermissionDescription DialValidate = PermissionDescriptionMap.AddPermission(DialValidatePermissionId, null, "talk");
    public static readonly PermissionDescription DialConnect = PermissionDescriptionMap.AddPermission(DialConnectPermissionId, null, "talk");

    public static readonly PermissionDescription SipRead = PermissionDescriptionMap.AddPermission(SipReadPermissionId, null, "talk");
    public static readonly PermissionDescription SipCallsRead = PermissionDescriptionMap.AddPermission(SipCallsReadPermissionId, null, "talk");

    public static readonly PermissionDescription RoomStreamStop = PermissionDescriptionMap.AddPermission(RoomStreamStopPermissionId, null, "talk");
    public static readonly PermissionDescription RoomStreamProlongate = PermissionDescriptionMap.AddPermission(RoomStreamProlongatePermissionId, null, "talk");

    public static readonly PermissionDescription CorpTelephony = PermissionDescriptionMap.AddPermission(CorpTelephonyPermissionId, null, "talk");

    /// <summary>
    /// The statistics registrations are plain entries with null as the second argument.
    /// </summary>
    public static readonly PermissionDescription UsersStatisticsRead = PermissionDescriptionMap.AddPermission(UsersStatisticsReadPermissionId, null, "talk");
    public static readonly PermissionDescription RecordingsStatisticsRead = PermissionDescriptionMap.AddPermission(RecordingsStatisticsReadPermissionId, null, "talk");
    public static readonly PermissionDescription OnlineStatisticsRead = PermissionDescriptionMap.AddPermission(OnlineStatisticsReadPermissionId, null, "talk");
    public static readonly PermissionDescription MetricStatisticsRead = PermissionDescriptionMap.AddPermission(MetricStatisticsReadPermissionId, null, "talk");
    public static readonly PermissionDescription WhiteboardsStatisticsRead = PermissionDescriptionMap.AddPermission(WhiteboardsStatisticsReadPermissionId, null, "talk");

    /// <summary>
    /// These field names end in Permission, unlike the fields around them; code refers to them by
    /// these exact names.
    /// </summary>
    public static readonly PermissionDescription WhiteboardsLicensesReadPermission = PermissionDescriptionMap.AddPermission(WhiteboardsLicensesReadPermissionId, null, "talk");
    public static readonly PermissionDescription WhiteboardsLicensesWritePermission = PermissionDescriptionMap.AddPermission(WhiteboardsLicensesWritePermissionId, null, "talk");

    public static readonly PermissionDescription TariffExpirationDateGet = PermissionDescriptionMap.AddPermission(TariffExpirationDateGetPermissionId, null, "talk");

    /// <summary>
    /// Banner registrations: user-level entries first, then the general read and write pair.
    /// </summary>
    public static readonly PermissionDescription BannersUserRead = PermissionDescriptionMap.AddPermission(BannersUserReadPermissionId, null, "talk");
    public static readonly PermissionDescription BannersUserDismiss = PermissionDescriptionMap.AddPermission(BannersUserDismissPermissionId, null, "talk");
    public static readonly PermissionDescription BannersRead = PermissionDescriptionMap.AddPermission(BannersReadPermissionId, null, "talk");
    public static readonly PermissionDescription BannersWrite = PermissionDescriptionMap.AddPermission(BannersWritePermissionId, null, "talk");

    public static readonly PermissionDescription ConferenceHistoryReportRead = PermissionDescriptionMap.AddPermission(ConferenceHistoryReportReadPermissionId, null, "talk");

    /// <summary>
    /// These four are the only registrations in this class with the group "stream"; every other
    /// call passes "talk". Changing the group text here changes only the third argument sent to the
    /// map.
    /// </summary>
    public static readonly PermissionDescription StreamSpectatorRegistrationWrite = PermissionDescriptionMap.AddPermission(StreamSpectatorRegistrationWritePermissionId, null, "stream");
    public static readonly PermissionDescription StreamSpectatorRegistrationRead = PermissionDescriptionMap.AddPermission(StreamSpectatorRegistrationReadPermissionId, null, "stream");
    public static readonly PermissionDescription StreamEventsRead = PermissionDescriptionMap.AddPermission(StreamEventsReadPermissionId, null, "stream");
    public static readonly PermissionDescription StreamEventsWrite = PermissionDescriptionMap.AddPermission(StreamEventsWritePermissionId, null, "stream");

    /// <summary>
    /// Deepfake detection registrations are plain talk entries.
    /// </summary>
    public static readonly PermissionDescription DeepFakeDetectionRead = PermissionDescriptionMap.AddPermission(DeepFakeDetectionReadPermissionId, null, "talk");
    public static readonly PermissionDescription DeepFakeDetectionWrite = PermissionDescriptionMap.AddPermission(DeepFakeDetectionWritePermissionId, null, "talk");
    public static readonly PermissionDescription DeepFakeDetectionStatisticsRead = PermissionDescriptionMap.AddPermission(DeepFakeDetectionStatisticsReadPermissionId, null, "talk");

    public static readonly PermissionDescription ClientsTelemetryGet = PermissionDescriptionMap.AddPermission(ClientsTelemetryGetPermissionId, null, "talk");

    /// <summary>
    /// Webhooks, external VCS and user tokens follow the plain three-argument pattern.
    /// </summary>
    public static readonly PermissionDescription WebhooksRead = PermissionDescriptionMap.AddPermission(WebhooksReadPermissionId, null, "talk");
    public static readonly PermissionDescription WebhooksWrite = PermissionDescriptionMap.AddPermission(WebhooksWritePermissionId, null, "talk");

    public static readonly PermissionDescription ExternalVcsRead = PermissionDescriptionMap.AddPermission(ExternalVcsReadPermissionId, null, "talk");
    public static readonly PermissionDescription ExternalVcsWrite = PermissionDescriptionMap.AddPermission(ExternalVcsWritePermissionId, null, "talk");

    public static readonly PermissionDescription UserTokensWrite = PermissionDescriptionMap.AddPermission(UserTokensWritePermissionId, null, "talk");

    /// <summary>
    /// Unlike the earlier constructor-visible entries, this field is declared as
    /// ConstructorVisiblePermissionDescription, so the returned object's own members are reachable
    /// without a cast. The fourth argument is FeatureType.RecordingsExternalUpload instead of null.
    /// </summary>
    public static readonly ConstructorVisiblePermissionDescription RecordingsExternalUpload = PermissionDescriptionMap.AddConstructorVisiblePermission(RecordingsExternalUploadPermissionId, "Загрузка внешних файлов", "talk", FeatureType.RecordingsExternalUpload, true);

    /// <summary>
    /// Same shape as the line above, with FeatureType.DomainGuestInvite in the fourth slot and the
    /// field typed as the constructor-visible description.
    /// </summary>
    public static readonly ConstructorVisiblePermissionDescription DomainGuestInvite = PermissionDescriptionMap.AddConstructorVisiblePermission(DomainGuestInvitePermissionId, "Приглашение гостей в пространство", "talk", FeatureType.DomainGuestInvite, true);

    /// <summary>
    /// This five-argument AddPermission overload takes the identifier, a display text,
    /// FeatureType.UsersGroups, true and then the group. Here the group is last, whereas the
    /// constructor-visible call puts it third. Both users-groups entries pass the same FeatureType.
    /// </summary>
    public static readonly PermissionDescription UsersGroupsRead = PermissionDescriptionMap.AddPermission(UsersGroupsReadPermissionId, "Просмотр информации о группах пользователей", FeatureType.UsersGroups, true, "talk");
    /// <summary>
    /// Same overload and FeatureType as the read entry, with a different identifier and display
    /// text.
    /// </summary>
    public static readonly PermissionDescription UsersGroupsWrite = PermissionDescriptionMap.AddPermission(UsersGroupsWritePermissionId, "Создание и редактирование групп пользователей", FeatureType.UsersGroups, true, "talk");

    /// <summary>
    /// Back to the plain three-argument form.
    /// </summary>
    public static readonly PermissionDescription StreamRecognitionControl = PermissionDescriptionMap.AddPermission(StreamRecognitionControlPermissionId, null, "talk");

    // domain specific permissions
    public static readonly PermissionDescription DomainRead = PermissionDescriptionMap.AddPermission(DomainReadPermissionId, null, "talk");
    /// <summary>
    /// The domain registrations use the plain call throughout, each passing its matching constant.
    /// </summary>
    public static readonly PermissionDescription DomainRestore = PermissionDescriptionMap.AddPermission(DomainRestorePermissionId, null, "talk");
    public static readonly PermissionDescription DomainReadSingle = PermissionDescriptionMap.AddPermission(DomainReadSinglePermissionId, null, "talk");
    public static readonly PermissionDescription DomainWrite = PermissionDescriptionMap.AddPermission(DomainWritePermissionId, null, "talk");
    public static readonly PermissionDescription DomainFeatureRead = PermissionDescriptionMap.AddPermission(DomainFeatureReadPermissionId, null, "talk");
    public static readonly PermissionDescription DomainFeatureUpdate = PermissionDescriptionMap.AddPermission(DomainFeatureUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription DomainFeatureActivate = PermissionDescriptionMap.AddPermission(DomainFeatureActivatePermissionId, null, "talk");
    public static readonly PermissionDescription DomainFeatureUsersRead = PermissionDescriptionMap.AddPermission(DomainFeatureUsersReadPermissionId, null, "talk");
    public static readonly PermissionDescription DomainFeatureUsersWrite = PermissionDescriptionMap.AddPermission(DomainFeatureUsersWritePermissionId, null, "talk");

    public static readonly PermissionDescription DomainEmailRestrictRead = PermissionDescriptionMap.AddPermission(DomainEmailRestrictReadPermissionId, null, "talk");
    public static readonly PermissionDescription DomainEmailRestrictWrite = PermissionDescriptionMap.AddPermission(DomainEmailRestrictWritePermissionId, null, "talk");

    public static readonly PermissionDescription DomainAuthConfigGet = PermissionDescriptionMap.AddPermission(DomainAuthConfigGetPermissionId, null, "talk");
    public static readonly PermissionDescription DomainAuthConfigSet = PermissionDescriptionMap.AddPermission(DomainAuthConfigSetPermissionId, null, "talk");

    public static readonly PermissionDescription DomainAddressAdd = PermissionDescriptionMap.AddPermission(DomainAddressAddPermissionId, null, "talk");
    public static readonly PermissionDescription DomainAddressGet = PermissionDescriptionMap.AddPermission(DomainAddressGetPermissionId, null, "talk");
    public static readonly PermissionDescription DomainAddressUpdate = PermissionDescriptionMap.AddPermission(DomainAddressUpdatePermissionId, null, "talk");
    public static readonly PermissionDescription DomainAddressRemove = PermissionDescriptionMap.AddPermission(DomainAddressRemovePermissionId, null, "talk");

    public static readonly PermissionDescription DomainBrandingUpdate = PermissionDescriptionMap.AddPermission(DomainBrandingUpdatePermissionId, null, "talk");

    public static readonly PermissionDescription DomainStatisticsReport = PermissionDescriptionMap.AddPermission(DomainStatisticsReportPermissionId, null, "talk");
    /// <summary>
    /// Two registrations with similar names and different texts, "domain.statistics.online" and
    /// "domain.stats.online". Each is its own entry in the map.
    /// </summary>
    public static readonly PermissionDescription DomainStatisticsOnline = PermissionDescriptionMap.AddPermission(DomainStatisticsOnlinePermissionId, null, "talk");
    public static readonly PermissionDescription DomainStatsOnline = PermissionDescriptionMap.AddPermission(DomainStatsOnlinePermissionId, null, "talk");
    public static readonly PermissionDescription DomainStatsKiosks = PermissionDescriptionMap.AddPermission(DomainStatsKiosksPermissionId, null, "talk");
    public static readonly PermissionDescription DomainStatisticsTotal = PermissionDescriptionMap.AddPermission(DomainStatisticsTotalPermissionId, null, "talk");

    public static readonly PermissionDescription DomainApplicationsRead = PermissionDescriptionMap.AddPermission(DomainApplicationsReadPermissionId, null, "talk");
    public static readonly PermissionDescription DomainApplicationsWrite = PermissionDescriptionMap.AddPermission(DomainApplicationsWritePermissionId, null, "talk");

    public static readonly PermissionDescription DomainOidcClaimWrite = PermissionDescriptionMap.AddPermission(DomainOidcClaimWritePermissionId, null, "talk");

    public static readonly PermissionDescription DomainNotify = PermissionDescriptionMap.AddPermission(DomainNotifyPermissionId, null, "talk");

    /// <summary>
    /// The field is named Qualification; its constant's text ends in ".answer".
    /// </summary>
    public static readonly PermissionDescription DomainQualification = PermissionDescriptionMap.AddPermission(DomainQualificationPermissionId, null, "talk");

    public static readonly PermissionDescription DomainNotificationWrite = PermissionDescriptionMap.AddPermission(DomainNotificationWritePermissionId, null, "talk");

    /// <summary>
    /// Takes the constant whose name ends in Id; the call is otherwise the same as its neighbours.
    /// </summary>
    public static readonly PermissionDescription DomainDefaultRoomUpdate = PermissionDescriptionMap.AddPermission(DomainDefaultRoomUpdateId, null, "talk");

    public static readonly PermissionDescription DomainConferenceHistoryRead = PermissionDescriptionMap.AddPermission(DomainConferenceHistoryReadPermissionId, null, "talk");

    public static readonly PermissionDescription DomainRedirectUpdate = PermissionDescriptionMap.AddPermission(DomainRedirectUpdatePermissionId, null, "talk");

    public static readonly PermissionDescription DomainPersonalDataPolicyWrite = PermissionDescriptionMap.AddPermission(DomainPersonalDataPolicyWritePermissionId, null, "talk");

    /// <summary>
    /// The last domain registration, written in the same plain form as the others.
    /// </summary>
    public static readonly PermissionDescription DomainCreateUnlimited = PermissionDescriptionMap.AddPermission(DomainCreateUnlimitedPermissionId, null, "talk");

    // support specific permissions
    public static readonly PermissionDescription SupportRoleWrite = PermissionDescriptionMap.AddPermission(SupportRoleWritePermissionId, null, "talk");
    /// <summary>
    /// The support registrations follow the order of the support constants above.
    /// </summary>
    public static readonly PermissionDescription SupportUserStatusWrite = PermissionDescriptionMap.AddPermission(SupportUserStatusWritePermissionId, null, "talk");
    public static readonly PermissionDescription SupportUserKeyWrite = PermissionDescriptionMap.AddPermission(SupportUserKeyWritePermissionId, null, "talk");

    public static readonly PermissionDescription SupportDomainGet = PermissionDescriptionMap.AddPermission(SupportDomainGetPermissionId, null, "talk");
    public static readonly PermissionDescription SupportDomainAddressesSearch = PermissionDescriptionMap.AddPermission(SupportDomainAddressesSearchPermissionId, null, "talk");
    public static readonly PermissionDescription SupportDomainAddressUpdate = PermissionDescriptionMap.AddPermission(SupportDomainAddressUpdatePermissionId, null, "talk");

    public static readonly PermissionDescription SupportRoomGet = PermissionDescriptionMap.AddPermission(SupportRoomGetPermissionId, null, "talk");

    public static readonly PermissionDescription SupportRecordingRestore = PermissionDescriptionMap.AddPermission(SupportRecordingRestorePermissionId, null, "talk");

    /// <summary>
    /// Separate from DomainEmailRestrictWrite: two identifiers, two registrations.
    /// </summary>
    public static readonly PermissionDescription SupportEmailRestrictWrite = PermissionDescriptionMap.AddPermission(SupportEmailRestrictWritePermissionId, null, "talk");

    /// <summary>
    /// Registered separately from BillingAccountAdd even though the two texts share
    /// "billing.account.add" as a suffix.
    /// </summary>
    public static readonly PermissionDescription SupportBillingAccountAdd = PermissionDescriptionMap.AddPermission(SupportBillingAccountAddPermissionId, null, "talk");

    /// <summary>
    /// Its text starts with "user." even though it is registered among the support entries.
    /// </summary>
    public static readonly PermissionDescription UserSupportSearch = PermissionDescriptionMap.AddPermission(UserSupportSearchPermissionId, null, "talk");

    /// <summary>
    /// Each of the three support statistics reads is its own registration, distinct from the
    /// non-support statistics entries.
    /// </summary>
    public static readonly PermissionDescription SupportStatisticsUsersRead = PermissionDescriptionMap.AddPermission(SupportStatisticsUsersReadPermissionId, null, "talk");
    public static readonly PermissionDescription SupportStatisticsWhiteboardsRead = PermissionDescriptionMap.AddPermission(SupportStatisticsWhiteboardsReadPermissionId, null, "talk");
    public static readonly PermissionDescription SupportStatisticsDeepfakeDetectionRead = PermissionDescriptionMap.AddPermission(SupportStatisticsDeepfakeDetectionReadPermissionId, null, "talk");

    /// <summary>
    /// The last initializer runs last. Once it finishes, every registration call written in this
    /// class has been made.
    /// </summary>
    public static readonly PermissionDescription MessengerSubscriptionsWrite = PermissionDescriptionMap.AddPermission(MessengerSubscriptionsWritePermissionId, null, "talk");
}
