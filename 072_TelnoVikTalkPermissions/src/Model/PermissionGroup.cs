/*
 * Registers a catalogue of permission groups as a side effect of initializing static readonly
 * fields. Each field calls PermissionDescriptionMap.AddPermissionGroup or
 * AddConstructorVisiblePermissionGroup with a key, a display name (null for the application.* and
 * messenger keys), a product tag, a boolean flag, an optional FeatureType, an optional domain
 * predicate (first factory only), then a params list. That list mixes single permissions, aliased
 * here from several modules, with groups declared earlier. The returned description is stored in
 * the field so callers and later fields can reference it. C# runs these initializers in textual
 * order before the first access to any static field, so a group may only list groups declared
 * above it.
 */
using JetBrains.Annotations;

using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Surveys;

using Permission = TelnoVik.Talk.Permissions.Model.Permission;
using RecordingsPermissions = TelnoVik.Talk.Recordings.Permissions.Permission;
using WhiteboardsPermissions = TelnoVik.Talk.Whiteboards.Permissions.Permission;
using PresentationsPermission = TelnoVik.Talk.Presentations.Permissions.Permission;

namespace TelnoVik.Talk.Permissions.Model;

/// <summary>
/// PublicAPI tells JetBrains code analysis that these members are consumed from outside, so fields
/// nothing in this assembly reads are not reported as unused.
/// </summary>
[PublicAPI]
public static class PermissionGroup
{
    /// <summary>
    /// Bottom tier of the actor chain, granting only RoomSettingsGet. The flag is false and both
    /// the feature slot and the domain-predicate slot are null, so registration is unconditional.
    /// </summary>
    public static readonly PermissionGroupDescription AnonymousActor = PermissionDescriptionMap.AddPermissionGroup(
        "anonymousActor",
        "Аноним",
        "talk",
        false,
        null,
        null,
        Permission.RoomSettingsGet);

    /// <summary>
    /// AnonymousActor is the first item, so this tier builds on the bare actor tier and adds room
    /// and conference controls. AnonymousActor must stay declared above: an initializer that reads
    /// a static field declared later sees null at that moment.
    /// </summary>
    public static readonly PermissionGroupDescription AnonymousUserActor = PermissionDescriptionMap.AddPermissionGroup(
        "anonymousUserActor",
        "Анонимный пользователь",
        "talk",
        false,
        null,
        null,
        AnonymousActor,
        Permission.RoomSettingsUpdate,
        Permission.RoomSessionHallsUpdate,
        Permission.RoomModeratorsAppend,
        Permission.RoomModeratorsRemove,
        Permission.RoomStatisticsReport,
        Permission.RoomSimultaneousTranslationRead,
        Permission.RoomSimultaneousTranslationWrite,
        Permission.RoomEndConference);

    /// <summary>
    /// Third tier of the chain. It lists AnonymousUserActor, which in turn lists AnonymousActor,
    /// then adds user, contact, call, calendar and banner permissions. RecordingsPermissions.Create
    /// comes from the recordings module through the alias at the top of the file.
    /// </summary>
    public static readonly PermissionGroupDescription RegisteredUserActor = PermissionDescriptionMap.AddPermissionGroup(
        "registeredUserActor",
        "Зарегистрированный пользователь",
        "talk",
        false,
        null,
        null,
        AnonymousUserActor,
        Permission.UserStatusUpdate,
        Permission.UserUpdate,
        Permission.UserContactsAdd,
        Permission.UserContactsRemove,
        Permission.UserContactsGet,
        Permission.Call,
        Permission.CallCancel,
        Permission.CallReject,
        Permission.CallsGet,
        Permission.UserNotification,
        RecordingsPermissions.Create,
        Permission.UserRead,
        Permission.CalendarRead,
        Permission.CalendarWrite,
        Permission.RoomWrite,
        Permission.BannersUserRead,
        Permission.ConferenceHistoryReportRead);

    /// <summary>
    /// First group here with the flag set to true and a FeatureType in the fifth slot
    /// (KioskAdministration). It has no domain predicate, and it holds the full kiosk read and
    /// write set, whereas Kiosk below holds only a read-oriented subset.
    /// </summary>
    public static readonly PermissionGroupDescription KioskAdmin = PermissionDescriptionMap.AddPermissionGroup(
        "kioskAdmin",
        "Права администратора киосков",
        "talk",
        true,
        FeatureType.KioskAdministration,
        null,
        Permission.KioskGadgetRead,
        Permission.KioskGadgetWrite,
        Permission.KioskReadSingle,
        Permission.KioskCalendarRead,
        Permission.KioskControlRead,
        Permission.KioskRead,
        Permission.KioskWrite,
        Permission.KioskBlock,
        Permission.KioskUnblock,
        Permission.KioskControlWrite,
        Permission.KioskEquipmemtCheck,
        Permission.KioskFeatureWrite,
        Permission.KioskFeatureRead,
        Permission.KioskNotificationUnitWrite
    );

    /// <summary>
    /// The sixth argument is a domain predicate. It yields false whenever
    /// EnvironmentSettings.IsOnPrem() returns true. Otherwise it yields true when the domain is the
    /// root domain or has the second flag set. For example, a root domain in an on-prem environment
    /// gives (true || …) &amp;&amp; false = false. MessengerSupportAdmin and Support repeat this
    /// exact lambda, so a change here must be copied into them.
    /// </summary>
    public static readonly PermissionGroupDescription SupportAdmin = PermissionDescriptionMap.AddPermissionGroup(
        "supportAdmin",
        "Права администратора технической поддержки",
        "talk",
        true,
        null,
        domain => (domain.IsRootDomain || domain.IsKonturDomain) && !EnvironmentSettings.IsOnPrem(),
        Permission.DomainRead,
        Permission.DomainRestore,
        Permission.DomainWrite,
        Permission.DomainAddressAdd,
        Permission.DomainAddressUpdate,
        Permission.DomainAddressRemove,
        Permission.DomainAuthConfigGet,
        Permission.DomainAuthConfigSet,
        Permission.DomainFeatureActivate,
        Permission.DomainStatisticsOnline,
        Permission.UsersStatisticsRead,
        Permission.RecordingsStatisticsRead,
        Permission.OnlineStatisticsRead,
        Permission.WhiteboardsStatisticsRead,
        Permission.WhiteboardsLicensesReadPermission,
        Permission.WhiteboardsLicensesWritePermission,
        Permission.TariffExpirationDateGet,
        Permission.CalendarServersGet,
        Permission.CalendarServersModify,
        Permission.OnPremsGet,
        Permission.OnPremsAdd,
        Permission.OnPremsUpdate,
        Permission.OnPremsRemove,
        Permission.OnPremsRestore,
        Permission.OnPremsLicenseKeyGenerate,
        Permission.SupportRoleWrite,
        Permission.SupportUserStatusWrite,
        Permission.SupportUserKeyWrite,
        Permission.SupportDomainGet,
        Permission.SupportDomainAddressesSearch,
        Permission.SupportRoomGet,
        Permission.SupportRecordingRestore,
        Permission.SupportEmailRestrictWrite,
        Permission.UserSupportSearch,
        Permission.MediaServersClusterUpdate,
        Permission.MediaServersClusterRemove,
        Permission.SupportBillingAccountAdd,
        Permission.SupportDomainAddressUpdate,
        Permission.DomainAddressGet,
        Permission.BannersRead,
        Permission.BannersWrite,
        Permission.SupportStatisticsUsersRead,
        Permission.SupportStatisticsWhiteboardsRead,
        Permission.SupportStatisticsDeepfakeDetectionRead,
        Permission.DeepFakeDetectionStatisticsRead,
        Permission.SipCallsRead);

    /// <summary>
    /// Uses the same domain predicate as SupportAdmin and Support. It grants only a small set:
    /// domain read, unlimited domain creation and the messenger subscription permission described
    /// by the inline comment.
    /// </summary>
    public static readonly PermissionGroupDescription MessengerSupportAdmin = PermissionDescriptionMap.AddPermissionGroup(
        "messengerSupportAdmin",
        "Права системного администратора чатов",
        "talk",
        true,
        null,
        domain => (domain.IsRootDomain || domain.IsKonturDomain) && !EnvironmentSettings.IsOnPrem(),
        Permission.DomainRead,
        Permission.DomainCreateUnlimited,
        // Управление подписками в приложении "Чаты"
        Permission.MessengerSubscriptionsWrite
    );

    /// <summary>
    /// Read-oriented counterpart of SupportAdmin, with the same predicate. Almost every entry also
    /// appears in SupportAdmin's list; the write, restore, add, remove and key-generation
    /// permissions are absent. It does not list SupportAdmin as an item, so the two lists are
    /// maintained separately.
    /// </summary>
    public static readonly PermissionGroupDescription Support = PermissionDescriptionMap.AddPermissionGroup(
        "support",
        "Права сотрудника технической поддержки",
        "talk",
        true,
        null,
        domain => (domain.IsRootDomain || domain.IsKonturDomain) && !EnvironmentSettings.IsOnPrem(),
        Permission.DomainRead,
        Permission.DomainAuthConfigGet,
        Permission.DomainStatisticsOnline,
        Permission.UsersStatisticsRead,
        Permission.RecordingsStatisticsRead,
        Permission.OnlineStatisticsRead,
        Permission.WhiteboardsStatisticsRead,
        Permission.TariffExpirationDateGet,
        Permission.CalendarServersGet,
        Permission.OnPremsGet,
        Permission.SupportDomainGet,
        Permission.SupportDomainAddressesSearch,
        Permission.SupportRoomGet,
        Permission.UserSupportSearch,
        Permission.DomainAddressGet,
        Permission.SupportStatisticsUsersRead,
        Permission.SupportStatisticsWhiteboardsRead,
        Permission.SupportStatisticsDeepfakeDetectionRead,
        Permission.DeepFakeDetectionStatisticsRead,
        Permission.SipCallsRead
    );

    /// <summary>
    /// First group built with AddConstructorVisiblePermissionGroup. That factory has no predicate
    /// slot, so permissions follow directly after the FeatureType slot, here null. It returns the
    /// ConstructorVisiblePermissionGroupDescription subtype.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainAndUsersInfo = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainAndUsersInfo",
        "Просмотр настроек пр-ва и информации о пользователях",
        "talk",
        true,
        null,
        Permission.DomainReadSingle,
        Permission.DomainAddressGet,
        Permission.DomainEmailRestrictRead,
        Permission.UsersGroupsRead);

    /// <summary>
    /// Lists ReadDomainAndUsersInfo as an item, the Read/Write pairing that most
    /// constructor-visible groups below follow. The Write group names its Read group and then adds
    /// the modifying permissions.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainAndUsersInfo = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainAndUsersInfo",
        "Конфигурация пр-ва и управление пользователями",
        "talk",
        true,
        null,
        ReadDomainAndUsersInfo,
        Permission.DomainWrite,
        Permission.DomainAddressUpdate,
        Permission.UserPermissionsSet,
        Permission.DomainEmailRestrictWrite,
        Permission.UserRemove,
        Permission.UserUnlock,
        Permission.UsersGroupsWrite);

    /// <summary>
    /// Single-permission group; WriteDomainRoles lists it as an item.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainRoles = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainRoles",
        "Просмотр ролей",
        "talk",
        true,
        null,
        Permission.UserRolesRead);

    /// <summary>
    /// Pairs with ReadDomainRoles and adds UserRolesWrite.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainRoles = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainRoles",
        "Управление ролями",
        "talk",
        true,
        null,
        ReadDomainRoles,
        Permission.UserRolesWrite);

    /// <summary>
    /// Besides feature and cluster-region reads, it includes CalendarServersGet, which the Support
    /// and SupportAdmin groups also grant.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainFeatures = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainFeatures",
        "Просмотр опций пространства",
        "talk",
        true,
        null,
        Permission.DomainFeatureRead,
        Permission.DomainFeatureUsersRead,
        Permission.ClusterRegionRead,
        Permission.CalendarServersGet);

    /// <summary>
    /// Lists ReadDomainFeatures and adds the matching writes. These include CalendarServersModify,
    /// plus branding, OIDC claim and default-room updates that have no read counterpart in
    /// ReadDomainFeatures.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainFeatures = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainFeatures",
        "Изменение опций пространства",
        "talk",
        true,
        null,
        ReadDomainFeatures,
        Permission.DomainFeatureUsersWrite,
        Permission.DomainFeatureUpdate,
        Permission.DomainBrandingUpdate,
        Permission.ClusterRegionWrite,
        Permission.DomainOidcClaimWrite,
        Permission.CalendarServersModify,
        Permission.DomainDefaultRoomUpdate);

    /// <summary>
    /// WriteApiKeys lists this group, and InternalClientActor lists WriteApiKeys, so this group is
    /// reachable from both.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadApiKeys = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readApiKeys",
        "Просмотр Api ключей",
        "talk",
        true,
        null,
        Permission.DomainApplicationsRead);

    /// <summary>
    /// Pairs with ReadApiKeys. InternalClientActor lists this group as an item, so it must stay
    /// declared above that field.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteApiKeys = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeApiKeys",
        "Изменение Api ключей",
        "talk",
        true,
        null,
        ReadApiKeys,
        Permission.DomainApplicationsWrite);

    /// <summary>
    /// Registered with nothing after the FeatureType slot, so it carries no permissions of its own.
    /// WriteBillingInfo still lists it as an item.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadBillingInfo = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readBillingInfo",
        "Просмотр информации о тарифе",
        "talk",
        true,
        null);

    /// <summary>
    /// Lists ReadBillingInfo, whose own list is empty, and adds the billing activation and
    /// account-add permissions.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteBillingInfo = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeBillingInfo",
        "Активация тарифа",
        "talk",
        true,
        null,
        ReadBillingInfo,
        Permission.BillingActivate,
        Permission.BillingAccountAdd);

    /// <summary>
    /// Statistics reads with no Write counterpart in this file. UsersStatisticsRead is also granted
    /// by Support, SupportAdmin and ApplicationOnlineStatsRead.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadUsersStatistics = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readUsersStatistics",
        "Просмотр статистики по пользователям и конференциям",
        "talk",
        true,
        null,
        Permission.UsersStatisticsRead,
        Permission.DomainStatisticsReport,
        Permission.DomainStatisticsTotal,
        Permission.MetricStatisticsRead);

    /// <summary>
    /// Same single permission that Support and SupportAdmin also carry, exposed here as a
    /// constructor-visible group.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadSipCalls = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readSipCalls",
        "Просмотр SIP-звонков и дампов",
        "talk",
        true,
        null,
        Permission.SipCallsRead);

    /// <summary>
    /// Grants two statistic reads; WriteDomainConferences lists it as an item.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainConferences = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainConferences",
        "Просмотр списка идущих конференций",
        "talk",
        true,
        null,
        Permission.ContextRoomStatisticRead,
        Permission.OnlineStatisticsRead);

    /// <summary>
    /// Unlike the other Write groups, its Read group comes last in the params list, after the four
    /// room permissions. It is still declared above, which is what the initializer order needs.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainConferences = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainConferences",
        "Управление конференциями",
        "talk",
        true,
        null,
        Permission.RoomModeratorsAppend,
        Permission.RoomSimultaneousTranslationWrite,
        Permission.RoomStatisticsReport,
        Permission.RoomModeratorsRemove,
        ReadDomainConferences);

    /// <summary>
    /// Mixes a core statistics permission with two permissions from the recordings module.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainRecordings = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainRecordings",
        "Просмотр списка записей",
        "talk",
        true,
        null,
        Permission.RecordingsStatisticsRead,
        RecordingsPermissions.DomainRecordingsGet,
        RecordingsPermissions.Read);

    /// <summary>
    /// Lists ReadDomainRecordings and adds domain write, update and remove from the recordings
    /// module.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainRecordings = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainRecordings",
        "Управление записями",
        "talk",
        true,
        null,
        ReadDomainRecordings,
        RecordingsPermissions.DomainRecordingsWrite,
        RecordingsPermissions.Update,
        RecordingsPermissions.Remove);

    /// <summary>
    /// Mixes WhiteboardsStatisticsRead from the core set with two whiteboard-module permissions.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainWhiteboards = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainWhiteboards",
        "Просмотр списка досок",
        "talk",
        true,
        null,
        Permission.WhiteboardsStatisticsRead,
        WhiteboardsPermissions.DomainWhiteboardsGet,
        WhiteboardsPermissions.AccessRead);

    /// <summary>
    /// Lists ReadDomainWhiteboards. It then adds whiteboard Read alongside delete, metadata, access
    /// and access-request permissions, so the read-level whiteboard permission sits only in this
    /// Write group.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainWhiteboards = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainWhiteboards",
        "Управление досками",
        "talk",
        true,
        null,
        ReadDomainWhiteboards,
        WhiteboardsPermissions.Read,
        WhiteboardsPermissions.Delete,
        WhiteboardsPermissions.MetaInformationEdit,
        WhiteboardsPermissions.AccessEdit,
        WhiteboardsPermissions.AccessEditOwner,
        WhiteboardsPermissions.AccessRequestRead,
        WhiteboardsPermissions.AccessRequestEdit);

    /// <summary>
    /// Holds the same whiteboard-license read permission that SupportAdmin also grants.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadLicenses = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readLicenses",
        "Просмотр персональных лицензий",
        "talk",
        true,
        null,
        Permission.WhiteboardsLicensesReadPermission);

    /// <summary>
    /// Lists ReadLicenses and adds the license write permission.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteLicenses = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeLicenses",
        "Управление персональными лицензиями",
        "talk",
        true,
        null,
        ReadLicenses,
        Permission.WhiteboardsLicensesWritePermission);

    /// <summary>
    /// Single presentations-module permission, read through the PresentationsPermission alias.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainPresentations = PermissionDescriptionMap
                                                                                                  .AddConstructorVisiblePermissionGroup(
                                                                                                      "readDomainPresentations",
                                                                                                      "Просмотр списка презентаций",
                                                                                                      "talk",
                                                                                                      true,
                                                                                                      null,
                                                                                                      PresentationsPermission.DomainPresentationsRead);

    /// <summary>
    /// Lists ReadDomainPresentations and adds the write permission.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainPresentations = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainPresentations",
        "Управление презентациями",
        "talk",
        true,
        null,
        ReadDomainPresentations,
        PresentationsPermission.DomainPresentationsWrite);

    /// <summary>
    /// No alias is imported for the federations module. Federations.Permissions.Permission is
    /// resolved through the enclosing TelnoVik.Talk namespaces.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainFederations = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readDomainFederations",
        "Просмотр федераций",
        "talk",
        true,
        null,
        Federations.Permissions.Permission.DomainFederationsRead);

    /// <summary>
    /// Lists ReadDomainFederations and adds the domain federations write permission.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainFederations = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainFederations",
        "Управление федерациями",
        "talk",
        true,
        null,
        ReadDomainFederations,
        Federations.Permissions.Permission.DomainFederationsWrite);

    /// <summary>
    /// Standalone group with no Read counterpart. ApplicationActiveRecordingControl grants the same
    /// ControlActive permission under an application key.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ControlActiveRecordings = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "controlActiveRecordings",
        "Работа с записью в комнате",
        "talk",
        true,
        null,
        RecordingsPermissions.ControlActive
    );

    /// <summary>
    /// Write-only group with no Read counterpart.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteDomainPersonalDataPolicy = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeDomainPersonalDataPolicy",
        "Изменение политики обработки персональных данных",
        "talk",
        true,
        null,
        Permission.DomainPersonalDataPolicyWrite
    );

    /// <summary>
    /// Built with AddPermissionGroup rather than the constructor-visible factory, with the flag
    /// true and no feature or predicate. RootAdmin, declared right after it, lists it as an item.
    /// </summary>
    public static readonly PermissionGroupDescription ReadServerInfo =
        PermissionDescriptionMap.AddPermissionGroup("readServerInfo",
                                                    "Права на чтение серверов",
                                                    "talk",
                                                    true,
                                                    null,
                                                    null,
                                                    Permission.BroadcastersGet,
                                                    Permission.MediaServersClusterRead,
                                                    Permission.MediaServersGet,
                                                    Permission.GlobalRegionGet);

    /// <summary>
    /// The flag is false and there is no domain predicate. It lists ReadServerInfo and adds
    /// broadcaster, media server, domain, on-prem, support and global-region permissions. Many
    /// entries duplicate SupportAdmin's list, but neither group references the other.
    /// </summary>
    public static readonly PermissionGroupDescription RootAdmin = PermissionDescriptionMap.AddPermissionGroup(
        "rootAdmin",
        "Права корневого администратора",
        "talk",
        false,
        null,
        null,
        ReadServerInfo,
        Permission.DomainFeatureActivate,
        Permission.BroadcastersAdd,
        Permission.BroadcastersUpdate,
        Permission.BroadcastersStart,
        Permission.BroadcastersStop,
        Permission.BroadcastersRemove,
        Permission.DomainAuthConfigGet,
        Permission.DomainAuthConfigSet,
        Permission.MediaServersClusterAdd,
        Permission.MediaServersStop,
        Permission.MediaServersStart,
        Permission.MediaServersAdd,
        Permission.MediaServersRemove,
        Permission.DomainRead,
        Permission.DomainWrite,
        Permission.DomainRestore,
        Permission.DomainAddressAdd,
        Permission.DomainAddressUpdate,
        Permission.DomainAddressRemove,
        Permission.OnPremsGet,
        Permission.OnPremsAdd,
        Permission.OnPremsUpdate,
        Permission.OnPremsRemove,
        Permission.OnPremsRestore,
        Permission.OnPremsLicenseKeyGenerate,
        Permission.SupportRoleWrite,
        Permission.SupportUserStatusWrite,
        Permission.SupportUserKeyWrite,
        Permission.SupportDomainGet,
        Permission.SupportDomainAddressesSearch,
        Permission.SupportDomainAddressUpdate,
        Permission.SupportRoomGet,
        Permission.SupportRecordingRestore,
        Permission.SupportEmailRestrictWrite,
        Permission.UserSupportSearch,
        Permission.GlobalRegionAdd,
        Permission.GlobalRegionUpdate,
        Permission.GlobalRegionRemove,
        Permission.FeedbackParamUpdate,
        Permission.BannersRead,
        Permission.BannersWrite,
        Permission.SupportStatisticsUsersRead,
        Permission.SupportStatisticsWhiteboardsRead);

    /// <summary>
    /// Only five arguments are passed, so the predicate and permission list take their defaults.
    /// The group's only content here is its key, name and the StreamEvents feature slot.
    /// </summary>
    public static readonly PermissionGroupDescription StreamEventOrganizer = PermissionDescriptionMap.AddPermissionGroup(
        "streamEventOrganizer",
        "Права организатора мероприятий",
        "talk",
        true,
        FeatureType.StreamEvents
    );

    /// <summary>
    /// The flag is false and nothing is in the feature slot. It holds five kiosk reads and the
    /// equipment check, all of which KioskAdmin also contains.
    /// </summary>
    public static readonly PermissionGroupDescription Kiosk = PermissionDescriptionMap.AddPermissionGroup(
        "kiosk",
        "Права киоска",
        "talk",
        false,
        null,
        null,
        Permission.KioskGadgetRead,
        Permission.KioskReadSingle,
        Permission.KioskCalendarRead,
        Permission.KioskControlRead,
        Permission.KioskEquipmemtCheck);

    /// <summary>
    /// Broad group with the flag false. It covers broadcasters, media servers, dial, SIP, room,
    /// recording and domain permissions, and it lists WriteApiKeys as an item, which itself lists
    /// ReadApiKeys. Its key "internalClient" differs from the field name.
    /// </summary>
    public static readonly PermissionGroupDescription InternalClientActor = PermissionDescriptionMap.AddPermissionGroup(
        "internalClient",
        "Внутренний клиент",
        "talk",
        false,
        null,
        null,
        Permission.RoomStatisticsReport,
        RecordingsPermissions.Create,
        Permission.DomainFeatureActivate,
        Permission.BroadcastersGet,
        Permission.BroadcastersAdd,
        Permission.BroadcastersUpdate,
        Permission.BroadcastersStart,
        Permission.BroadcastersStop,
        Permission.BroadcastersRemove,
        Permission.DomainAuthConfigGet,
        Permission.DomainAuthConfigSet,
        Permission.MediaServersClusterRead,
        Permission.MediaServersClusterAdd,
        Permission.MediaServersClusterUpdate,
        Permission.MediaServersClusterRemove,
        Permission.MediaServersGet,
        Permission.MediaServersStop,
        Permission.MediaServersStart,
        Permission.MediaServersAdd,
        Permission.MediaServersRemove,
        Permission.DialValidate,
        Permission.DialConnect,
        RecordingsPermissions.Update,
        Permission.BroadcastingTasksHeartbeat,
        Permission.BroadcastingTasksStateChange,
        Permission.SipRead,
        Permission.RoomStreamStop,
        Permission.RoomStreamProlongate,
        Permission.CorpTelephony,
        WriteApiKeys,
        Permission.RoomSettingsUpdate,
        Permission.RoomSettingsGet,
        RecordingsPermissions.Read,
        Permission.DomainReadSingle,
        Permission.RoomCreateConference,
        Permission.DomainRead);

    /// <summary>
    /// Feature-gated by DeepFakeDetection in the fifth slot. It grants read and write, which
    /// DeepFakeDetectionRead and DeepFakeDetectionWrite below split into separate application keys.
    /// </summary>
    public static readonly PermissionGroupDescription DeepFakeDetection = PermissionDescriptionMap.AddPermissionGroup(
        "deepFakeDetection",
        "Права сотрудника, который может осуществлять детекцию дипфейков",
        "talk",
        true,
        FeatureType.DeepFakeDetection,
        null,
        Permission.DeepFakeDetectionRead,
        Permission.DeepFakeDetectionWrite);

    /// <summary>
    /// The only constructor-visible group here that fills the FeatureType slot. It ties the
    /// statistics permission to the DeepFakeDetection feature.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDeepFakeDetectionStatistics = PermissionDescriptionMap
                                                                                                          .AddConstructorVisiblePermissionGroup(
                                                                                                              "readDeepFakeDetectionStatistics",
                                                                                                              "Просмотр статистики по детекции дипфейков",
                                                                                                              "talk",
                                                                                                              true,
                                                                                                              FeatureType.DeepFakeDetection,
                                                                                                              Permission.DeepFakeDetectionStatisticsRead);

    /// <summary>
    /// Same KioskAdministration feature slot as KioskAdmin, but it grants only the reload and
    /// wallpaper cache-clear permissions, which KioskAdmin does not list.
    /// </summary>
    public static readonly PermissionGroupDescription KioskService = PermissionDescriptionMap.AddPermissionGroup(
        "kioskService",
        "Права сотрудника, обслуживающего киоски",
        "talk",
        true,
        FeatureType.KioskAdministration,
        null,
        Permission.KioskForceReload,
        Permission.KioskWallpapersClearCache);

    /// <summary>
    /// The predicate requires both features to be enabled in the domain d. Because &amp;&amp;
    /// short-circuits, the Kapital check only runs after IntegratedKapital reports true. Example:
    /// IntegratedKapital off yields false without the second call.
    /// </summary>
    public static readonly PermissionGroupDescription StreamRecognitionControl = PermissionDescriptionMap.AddPermissionGroup(
        "streamRecognitionControl",
        "Права сотрудника, который может управлять потоковым распознаванием на встрече",
        "talk",
        true,
        null,
        d => FeatureIdentifier.IsEnabledInDomain(FeatureType.IntegratedKapital, d) && FeatureIdentifier.IsEnabledInDomain(FeatureType.Kapital, d),
        Permission.StreamRecognitionControl);

    /// <summary>
    /// Unlike most constructor-visible groups above, the flag is false. SurveysPermissions comes
    /// from the imported TelnoVik.Talk.Surveys namespace.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadDomainSurveys = PermissionDescriptionMap
                                                                                            .AddConstructorVisiblePermissionGroup(
                                                                                                "readDomainSurveys",
                                                                                                "Просмотр опросов в пространстве",
                                                                                                "talk",
                                                                                                false,
                                                                                                null,
                                                                                                SurveysPermissions.DomainRead
                                                                                            );

    /// <summary>
    /// Combined read/write group: it lists ReadDomainSurveys and adds DomainWrite, with the same
    /// false flag.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadWriteDomainSurveys = PermissionDescriptionMap
                                                                                                 .AddConstructorVisiblePermissionGroup(
                                                                                                     "readWriteDomainSurveys",
                                                                                                     "Просмотр и изменение опросов в пространстве",
                                                                                                     "talk",
                                                                                                     false,
                                                                                                     null,
                                                                                                     ReadDomainSurveys,
                                                                                                     SurveysPermissions.DomainWrite
                                                                                                 );

    /// <summary>
    /// Constructor-visible with the flag false. The key spells VCS in upper case while the field
    /// uses Vcs.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription ReadExternalVcs = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "readExternalVCS",
        "Просмотр списка внешних ВКС в пространстве",
        "talk",
        false,
        null,
        Permission.ExternalVcsRead
    );

    /// <summary>
    /// Lists ReadExternalVcs and adds ExternalVcsWrite.
    /// </summary>
    public static readonly ConstructorVisiblePermissionGroupDescription WriteExternalVcs = PermissionDescriptionMap.AddConstructorVisiblePermissionGroup(
        "writeExternalVCS",
        "Управление списком внешних ВКС в пространстве",
        "talk",
        false,
        null,
        ReadExternalVcs,
        Permission.ExternalVcsWrite
    );

    /// <summary>
    /// Start of the application.* groups. Each passes default, which is null for the name argument,
    /// uses the flag false and usually no feature or predicate. Read and Write groups here do not
    /// list each other, so each grants only its own permissions.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationProfilesRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.profiles.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.UserRead,
        Permission.DomainFeatureUsersRead
    );

    /// <summary>
    /// Does not list ApplicationProfilesRead. It grants user and feature-user writes plus
    /// UserTokensWrite, which no other group in this file lists.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationProfilesWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.profiles.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.UserPermissionsSet,
        Permission.UserRemove,
        Permission.UserUpdate,
        Permission.DomainFeatureUsersWrite,
        Permission.UserTokensWrite
    );

    /// <summary>
    /// Single calendar read permission; RegisteredUserActor also grants CalendarRead.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationCalendarRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.сalendar.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.CalendarRead);

    /// <summary>
    /// Single calendar write permission, also part of RegisteredUserActor.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationCalendarWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.сalendar.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.CalendarWrite);

    /// <summary>
    /// Same permission as in ReadDomainFeatures, exposed under an application key.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationCalendarControlRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.calendar-control.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.CalendarServersGet);

    /// <summary>
    /// Same permission as in WriteDomainFeatures, exposed under an application key.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationCalendarControlWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.calendar-control.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.CalendarServersModify);

    /// <summary>
    /// Collects report, audit log, conference history and client telemetry reads. AuditLogGet,
    /// DomainConferenceHistoryRead and ClientsTelemetryGet appear in no other group here.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationReportingRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.reporting.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.DomainStatisticsReport,
        Permission.RoomStatisticsReport,
        Permission.AuditLogGet,
        Permission.ConferenceHistoryReportRead,
        Permission.DomainConferenceHistoryRead,
        Permission.ClientsTelemetryGet);

    /// <summary>
    /// Only the four leading arguments are passed, so the feature, predicate and permission list
    /// take their defaults and the group lists no permissions.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationReportingWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.reporting.write",
        default,
        "talk",
        false);

    /// <summary>
    /// Grants the media server cluster read together with MediaServersClusterUpdate.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRoutingRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.routing.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.MediaServersClusterRead,
        Permission.MediaServersClusterUpdate);

    /// <summary>
    /// Registered with four arguments only and no permissions.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRoutingWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.routing.write",
        default,
        "talk",
        false);

    /// <summary>
    /// Kiosk reads plus KioskNotificationUnitWrite and KioskGadgetRead, all of which KioskAdmin
    /// also grants.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationKioskRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.kiosk.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.KioskReadSingle,
        Permission.KioskCalendarRead,
        Permission.KioskControlRead,
        Permission.KioskRead,
        Permission.KioskNotificationUnitWrite,
        Permission.KioskGadgetRead);

    /// <summary>
    /// Kiosk writes plus the equipment check. The permission name is used as spelled in the
    /// Permission model.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationKioskWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.kiosk.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.KioskWrite,
        Permission.KioskBlock,
        Permission.KioskUnblock,
        Permission.KioskControlWrite,
        Permission.KioskEquipmemtCheck);

    /// <summary>
    /// Same two recordings-module reads as ReadDomainRecordings, without its statistics permission.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRecordingRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.recording.read",
        default,
        "talk",
        false,
        null,
        null,
        RecordingsPermissions.DomainRecordingsGet,
        RecordingsPermissions.Read);

    /// <summary>
    /// Same three recordings-module writes as WriteDomainRecordings, without nesting a Read group.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRecordingWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.recording.write",
        default,
        "talk",
        false,
        null,
        null,
        RecordingsPermissions.Remove,
        RecordingsPermissions.Update,
        RecordingsPermissions.DomainRecordingsWrite);

    /// <summary>
    /// Grants ReadActive, which no other group in this file lists.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationActiveRecordingRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.recording.active.read",
        default,
        "talk",
        false,
        null,
        null,
        RecordingsPermissions.ReadActive);

    /// <summary>
    /// Same ControlActive permission as ControlActiveRecordings, under an application key.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationActiveRecordingControl = PermissionDescriptionMap.AddPermissionGroup(
        "application.recording.active.control",
        default,
        "talk",
        false,
        null,
        null,
        RecordingsPermissions.ControlActive);

    /// <summary>
    /// Room settings read plus UserNotification, both of which RegisteredUserActor also grants
    /// through its chain.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRoomsRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.rooms.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.RoomSettingsGet,
        Permission.UserNotification);

    /// <summary>
    /// Room management and call permissions; most also appear in the anonymous and registered actor
    /// tiers, and RoomCreateConference in InternalClientActor.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRoomsWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.rooms.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.RoomSettingsUpdate,
        Permission.RoomModeratorsAppend,
        Permission.RoomModeratorsRemove,
        Permission.Call,
        Permission.CallCancel,
        Permission.RoomWrite,
        Permission.RoomEndConference,
        Permission.RoomCreateConference,
        Permission.RoomSessionHallsUpdate);

    /// <summary>
    /// Statistics reads across domains, users, recordings, whiteboards and kiosks. It also includes
    /// the presentations-module read and the deepfake statistics read.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationOnlineStatsRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.onlineStats.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.DomainStatisticsOnline,
        Permission.UsersStatisticsRead,
        Permission.RecordingsStatisticsRead,
        Permission.OnlineStatisticsRead,
        Permission.WhiteboardsStatisticsRead,
        Permission.TariffExpirationDateGet,
        Permission.DomainStatisticsTotal,
        Permission.DomainStatsOnline,
        Permission.DomainStatsKiosks,
        PresentationsPermission.DomainPresentationsRead,
        Permission.DeepFakeDetectionStatisticsRead);

    /// <summary>
    /// Grants only the presentations-module write permission.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationOnlineStatsWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.onlineStats.write",
        default,
        "talk",
        false,
        null,
        null,
        PresentationsPermission.DomainPresentationsWrite);

    /// <summary>
    /// Same single permission as ReadApiKeys, under an application key.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationApplicationsRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.applications.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.DomainApplicationsRead);

    /// <summary>
    /// Registered with four arguments only and no permissions.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationApplicationsWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.applications.write",
        default,
        "talk",
        false);

    /// <summary>
    /// Same permission as ReadDomainRoles.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRolesRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.roles.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.UserRolesRead);

    /// <summary>
    /// Same permission as WriteDomainRoles, without nesting the read group.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationRolesWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.roles.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.UserRolesWrite);

    /// <summary>
    /// Product tag is "stream" rather than "talk", as with the other application.stream.* keys
    /// below.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationSpectatorRegistrationRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.stream.spectatorRegistration.read",
        default,
        "stream",
        false,
        null,
        null,
        Permission.StreamSpectatorRegistrationRead);

    /// <summary>
    /// The key ends in ".read" but the field name has no Read suffix. It grants CorpTelephony,
    /// which InternalClientActor also holds.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationCorpTelephony = PermissionDescriptionMap.AddPermissionGroup(
        "application.corpTelephony.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.CorpTelephony);

    /// <summary>
    /// "stream" product counterpart of the spectator registration read group.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationSpectatorRegistrationWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.stream.spectatorRegistration.write",
        default,
        "stream",
        false,
        null,
        null,
        Permission.StreamSpectatorRegistrationWrite);

    /// <summary>
    /// Global federations read, as opposed to the domain-level permission in ReadDomainFederations.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationFederationsRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.federations.read",
        default,
        "talk",
        false,
        null,
        null,
        Federations.Permissions.Permission.FederationsRead);

    /// <summary>
    /// The key uses a capital "Write", unlike the other application keys; keys are passed to the
    /// map exactly as written.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationFederationsWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.federations.Write",
        default,
        "talk",
        false,
        null,
        null,
        Federations.Permissions.Permission.FederationsWrite);

    /// <summary>
    /// Grants DomainRedirectUpdate, which no other group here lists.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationDomainRedirectWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.domain.redirect.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.DomainRedirectUpdate);

    /// <summary>
    /// Registered with four arguments only and no permissions.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationDomainRedirectRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.domain.redirect.read",
        default,
        "talk",
        false);

    /// <summary>
    /// Stream events read under the "stream" product tag.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationStreamEventsRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.stream.streamEvents.read",
        default,
        "stream",
        false,
        null,
        null,
        Permission.StreamEventsRead);

    /// <summary>
    /// Stream events write under the "stream" product tag.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationStreamEventsWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.stream.streamEvents.write",
        default,
        "stream",
        false,
        null,
        null,
        Permission.StreamEventsWrite);

    /// <summary>
    /// The field name drops the Application prefix used by its neighbours, though the key is
    /// application.deepFakeDetection.read. It grants one half of the DeepFakeDetection group.
    /// </summary>
    public static readonly PermissionGroupDescription DeepFakeDetectionRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.deepFakeDetection.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.DeepFakeDetectionRead);

    /// <summary>
    /// Write half of the DeepFakeDetection group, named without the Application prefix.
    /// </summary>
    public static readonly PermissionGroupDescription DeepFakeDetectionWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.deepFakeDetection.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.DeepFakeDetectionWrite);

    /// <summary>
    /// Unlike most application groups, it fills the feature slot with FeatureType.Survey.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationSurveyRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.survey.read",
        default,
        "talk",
        false,
        FeatureType.Survey,
        null,
        SurveysPermissions.DomainRead
    );

    /// <summary>
    /// Feature-gated by Survey, like the read group, and grants the surveys domain write.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationSurveyWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.survey.write",
        default,
        "talk",
        false,
        FeatureType.Survey,
        null,
        SurveysPermissions.DomainWrite
    );

    /// <summary>
    /// Single webhooks read permission, found in no other group here.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationWebhooksRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.webhooks.read",
        default,
        "talk",
        false,
        null,
        null,
        Permission.WebhooksRead);

    /// <summary>
    /// Single webhooks write permission.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationWebhooksWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.webhooks.write",
        default,
        "talk",
        false,
        null,
        null,
        Permission.WebhooksWrite);

    /// <summary>
    /// Messenger groups pass an explicit null name, the "messenger" product tag and
    /// MessengerFeature in the feature slot. Their permissions come from MessengerPermission rather
    /// than the aliased Permission model.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationMessengerStatsRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.messenger.stats.read",
        null,
        "messenger",
        false,
        FeatureType.MessengerFeature,
        null,
        MessengerPermission.MessengerStats
    );

    /// <summary>
    /// Same messenger pattern, granting the license read permission.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationMessengerLicenseRead = PermissionDescriptionMap.AddPermissionGroup(
        "application.messenger.license.read",
        null,
        "messenger",
        false,
        FeatureType.MessengerFeature,
        null,
        MessengerPermission.MessengerLicenseRead
    );

    /// <summary>
    /// Same messenger pattern, granting the license write permission. It does not list the read
    /// group.
    /// </summary>
    public static readonly PermissionGroupDescription ApplicationMessengerLicenseWrite = PermissionDescriptionMap.AddPermissionGroup(
        "application.messenger.license.write",
        null,
        "messenger",
        false,
        FeatureType.MessengerFeature,
        null,
        MessengerPermission.MessengerLicenseWrite
    );
}
