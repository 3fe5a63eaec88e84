/*
 * Declares the built-in user roles as static PredefinedUserRole instances. Each role has a role
 * id, a display name, an optional description, an API visibility flag and a list of permissions or
 * permission groups. Most roles also carry a DomainChecker predicate over UserDomain, built from
 * feature flags, the root-domain flag or the on-premises setting, and two of them are marked
 * Calculated. Every role is indexed by its RoleId in a private dictionary, which backs both the
 * All enumeration and TryGet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Model;

public static class PredefinedUserRoles
{
    /// <summary>
    /// Role id constants that other code can reference. The three default roles below use inline
    /// literal ids and have no constant here.
    /// </summary>
    public const string AdminRoleId = "admin";
    public const string RootAdminRoleId = "rootAdmin";
    public const string KioskAdminRoleId = "kioskAdmin";
    public const string SupportAdminRoleId = "supportAdmin";
    public const string MessengerSupportAdminRoleId = "messengerSupportAdmin";
    public const string SupportRoleId = "support";
    public const string StreamEventOrganizerRoleId = "streamEventOrganizer";
    public const string KioskRoleId = "kiosk";
    public const string DeepFakeDetectionRoleId = "deepFakeDetection";
    public const string StreamRecognitionRoleId = "streamRecognition";
    public const string KioskServiceRoleId = "kioskService";

    /// <summary>
    /// Baseline set: recording control, remote control, conference creation, camera control,
    /// removing own recordings and external recording upload. Hidden from the API.
    /// </summary>
    public static readonly PredefinedUserRole DefaultUser = new(
        roleId: "default",
        name: "Пользователь",
        description: null,
        showInApi: false,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.ControlActiveRecordings,
            Permission.RemoteControl,
            Permission.RoomCreateConference,
            Permission.RoomCameraControl,
            Recordings.Permissions.Permission.RemoveOwn,
            Permission.RecordingsExternalUpload,
        });

    /// <summary>
    /// Same permissions as DefaultUser except RecordingsExternalUpload. Also hidden from the API.
    /// </summary>
    public static readonly PredefinedUserRole DefaultAnonymousUser = new(
        roleId: "defaultAnonymousUser",
        name: "Анонимный пользователь",
        description: null,
        showInApi: false,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.ControlActiveRecordings,
            Permission.RemoteControl,
            Permission.RoomCreateConference,
            Permission.RoomCameraControl,
            Recordings.Permissions.Permission.RemoveOwn,
        });

    /// <summary>
    /// Grants no permissions. Its only condition is the DomainChecker, which is true when the
    /// Assistant feature is enabled in the domain.
    /// </summary>
    public static readonly PredefinedUserRole DefaultGuest = new(
        roleId: "defaultGuest",
        name: "Гость",
        description: null,
        showInApi: false,
        permissions: Array.Empty<PermissionDescription>())
    {
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.Assistant, d),
    };

    /// <summary>
    /// The broadest domain-level role. It includes the StreamEventOrganizer and KioskAdmin groups,
    /// which is how it covers the two roles its description names. It also adds write access to
    /// domain settings, roles, features, API keys, billing, recordings, conferences and more.
    /// Adding a permission here does not add it to those narrower roles.
    /// </summary>
    public static readonly PredefinedUserRole Admin = new(
        roleId: AdminRoleId,
        name: "Администратор пространства",
        description:
        "Настраивает пространство под задачи организации. Выдает доступы пользователям, управляет API-ключами, отслеживает статистику и информацию о тарифе.\r\n" +
        "Одновременно получает доступ к ролям «Организатор мероприятий» и «Администратор переговорных».",
        showInApi: true,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.StreamEventOrganizer,
            PermissionGroup.KioskAdmin,
            PermissionGroup.WriteDomainAndUsersInfo,
            PermissionGroup.WriteDomainRoles,
            PermissionGroup.WriteDomainFeatures,
            PermissionGroup.WriteApiKeys,
            PermissionGroup.WriteBillingInfo,
            PermissionGroup.ReadUsersStatistics,
            PermissionGroup.WriteDomainRecordings,
            PermissionGroup.WriteDomainConferences,
            PermissionGroup.WriteDomainWhiteboards,
            PermissionGroup.WriteDomainFederations,
            PermissionGroup.WriteDomainPresentations,
            PermissionGroup.ControlActiveRecordings,
            Permission.RoomCameraControl,
            Permission.MediaServersClusterUpdate,
            Permission.MediaServersClusterRemove,
            Permission.TariffExpirationDateGet,
            Permission.OnPremRead,
            Permission.OnPremWrite,
            Permission.DomainNotify,
            Recordings.Permissions.Permission.RemoveOwn,
            PermissionGroup.ReadDeepFakeDetectionStatistics,
            PermissionGroup.ReadWriteDomainSurveys,
            PermissionGroup.WriteExternalVcs,
            PermissionGroup.ReadSipCalls,
            Permission.DomainStatsOnline,
            Permission.DomainStatisticsOnline,
            Permission.RoomCreateConference,
            PermissionGroup.WriteLicenses,
            Permission.DomainQualification,
            Permission.DomainNotificationWrite,
            PermissionGroup.WriteDomainPersonalDataPolicy,
            Permission.DomainGuestInvite,
            Permission.BannersUserDismiss,
        });

    /// <summary>
    /// Holds only the RootAdmin permission group and is hidden from the API.
    /// </summary>
    public static readonly PredefinedUserRole RootAdmin = new(
        roleId: RootAdminRoleId,
        name: "Корневой администратор",
        description: null,
        showInApi: false,
        permissions: new PermissionGroupDescription[]
        {
            PermissionGroup.RootAdmin,
        })
    {
        // Calculated is set here and on Kiosk only. The checker limits this role to the root
        // domain.
        Calculated = true,
        DomainChecker = d => d.IsRootDomain,
    };

    /// <summary>
    /// Kiosk administration group plus conference creation, shown in the API.
    /// </summary>
    public static readonly PredefinedUserRole KioskAdmin = new(
        roleId: KioskAdminRoleId,
        name: "Администратор переговорных",
        description: "Активирует киоски и настраивает их через панель администратора. Отслеживает состояние оборудования в переговорных, решает проблемы пользователей.",
        showInApi: true,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.KioskAdmin,
            Permission.RoomCreateConference,
        })
    {
        // True only when the Kiosks feature is enabled in the domain. Kiosk uses the same test,
        // and KioskService adds a root-domain requirement to it.
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.Kiosks, d),
    };

    /// <summary>
    /// A single SupportAdmin permission group, shown in the API.
    /// </summary>
    public static readonly PredefinedUserRole SupportAdmin = new(
        roleId: SupportAdminRoleId,
        name: "Администратор технической поддержки",
        description: "Управляет всеми пространствами пользователей Толка. Активирует лицензии, настраивает тарифы, находит данные для решения инцидентов.",
        showInApi: true,
        permissions: new PermissionGroupDescription[]
        {
            PermissionGroup.SupportAdmin,
        })
    {
        // True only for root or IsKonturDomain domains, and never when EnvironmentSettings reports
        // an on-premises installation. MessengerSupportAdmin and Support repeat this expression
        // inline rather than sharing it.
        DomainChecker = d => (d.IsRootDomain || d.IsKonturDomain) && !EnvironmentSettings.IsOnPrem(),
    };

    /// <summary>
    /// A single MessengerSupportAdmin group, shown in the API.
    /// </summary>
    public static readonly PredefinedUserRole MessengerSupportAdmin = new(
        roleId: MessengerSupportAdminRoleId,
        name: "Cистемный администратор чатов",
        description: "Позволяет создавать неограниченное количество пространств и управлять подписками продукта messenger",
        showInApi: true,
        permissions: new PermissionGroupDescription[]
        {
            PermissionGroup.MessengerSupportAdmin,
        })
    {
        // Same condition as SupportAdmin: a root or IsKonturDomain domain, and not on-premises.
        DomainChecker = d => (d.IsRootDomain || d.IsKonturDomain) && !EnvironmentSettings.IsOnPrem(),
    };

    /// <summary>
    /// A single Support group, shown in the API.
    /// </summary>
    public static readonly PredefinedUserRole Support = new(
        roleId: SupportRoleId,
        name: "Сотрудник технической поддержки",
        description: "Просматривает пространства пользователей Толка. Находит данные для решения инцидентов.",
        showInApi: true,
        permissions: new PermissionGroupDescription[]
        {
            PermissionGroup.Support,
        })
    {
        // For example, a root domain on an on-premises installation gets false, because the
        // negated on-premises test must also hold.
        DomainChecker = d => (d.IsRootDomain || d.IsKonturDomain) && !EnvironmentSettings.IsOnPrem(),
    };

    /// <summary>
    /// Stream event organizer group plus conference creation. Admin contains the same group.
    /// </summary>
    public static readonly PredefinedUserRole StreamEventOrganizer = new(
        roleId: StreamEventOrganizerRoleId,
        name: "Организатор мероприятий",
        description: "Создает мероприятия, бронирует время в календаре и настраивает параметры события.",
        showInApi: true,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.StreamEventOrganizer,
            Permission.RoomCreateConference,
        })
    {
        // Depends only on the StreamEventManager feature.
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.StreamEventManager, d),
    };

    /// <summary>
    /// Kiosk group plus conference creation, hidden from the API.
    /// </summary>
    public static readonly PredefinedUserRole Kiosk = new(
        roleId: KioskRoleId,
        name: "Киоск",
        description: null,
        showInApi: false,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.Kiosk,
            Permission.RoomCreateConference,
        })
    {
        // This role is Calculated, as RootAdmin is. Its checker needs the Kiosks feature, the same
        // test KioskAdmin uses.
        Calculated = true,
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.Kiosks, d),
    };

    /// <summary>
    /// Deep fake detection group plus conference creation.
    /// </summary>
    public static readonly PredefinedUserRole DeepFakeDetection = new(
        roleId: DeepFakeDetectionRoleId,
        name: "Сотрудник с правами детекции дипфейков",
        description: "Может загружать видео для детекции дипфейков и получать по ним отчеты",
        showInApi: true,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.DeepFakeDetection,
            Permission.RoomCreateConference,
        })
    {
        // Requires the DeepFakeDetection feature.
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.DeepFakeDetection, d),
    };

    /// <summary>
    /// Stream recognition control group plus conference creation.
    /// </summary>
    public static readonly PredefinedUserRole StreamRecognition = new(
        roleId: StreamRecognitionRoleId,
        name: "Сотрудник с управлением транскрипцией на встрече",
        description: "Может запускать и останавливать потоковое распознавание речи на встрече, настраивать видимость транскрипции другим участникам.",
        showInApi: true,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.StreamRecognitionControl,
            Permission.RoomCreateConference,
        })
    {
        // Both the RealtimeRecognition and RealtimeRecognitionControl features must be enabled.
        // With only one of them, the predicate is false.
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.RealtimeRecognition, d) &&
                             FeatureIdentifier.IsEnabledInDomain(FeatureType.RealtimeRecognitionControl, d),
    };

    /// <summary>
    /// Combines the KioskAdmin and KioskService groups with conference creation, hidden from the
    /// API.
    /// </summary>
    public static readonly PredefinedUserRole KioskService = new(
        roleId: KioskServiceRoleId,
        name: "Обслуживающий киосков",
        description: null,
        showInApi: false,
        permissions: new PermissionDescription[]
        {
            PermissionGroup.KioskAdmin,
            Permission.RoomCreateConference,
            PermissionGroup.KioskService,
        })
    {
        // Stricter than KioskAdmin: besides the Kiosks feature, the domain must be the root
        // domain.
        DomainChecker = d => FeatureIdentifier.IsEnabledInDomain(FeatureType.Kiosks, d) && d.IsRootDomain
    };

    /// <summary>
    /// Static readonly fields initialize in textual order, so this map must stay below every role
    /// field. Placed above them, each RoleId read would hit a null field and the type initializer
    /// would throw. The indexer-style initializer overwrites a repeated key instead of throwing, so
    /// two roles sharing a RoleId would leave only the later one. Keys use the default
    /// case-sensitive string comparison.
    /// </summary>
    private static readonly IDictionary<string, PredefinedUserRole> Map = new Dictionary<string, PredefinedUserRole>
    {
        [DefaultUser.RoleId] = DefaultUser,
        [DefaultAnonymousUser.RoleId] = DefaultAnonymousUser,
        [DefaultGuest.RoleId] = DefaultGuest,
        [Admin.RoleId] = Admin,
        [RootAdmin.RoleId] = RootAdmin,
        [KioskAdmin.RoleId] = KioskAdmin,
        [SupportAdmin.RoleId] = SupportAdmin,
        [MessengerSupportAdmin.RoleId] = MessengerSupportAdmin,
        [StreamEventOrganizer.RoleId] = StreamEventOrganizer,
        [Kiosk.RoleId] = Kiosk,
        [Support.RoleId] = Support,
        [DeepFakeDetection.RoleId] = DeepFakeDetection,
        [StreamRecognition.RoleId] = StreamRecognition,
        [KioskService.RoleId] = KioskService
    };

    /// <summary>
    /// Exposes the dictionary's value collection, one entry per key, 14 roles in all. Dictionary
    /// does not guarantee the enumeration order.
    /// </summary>
    public static IEnumerable<PredefinedUserRole> All { get; } = Map.Values;

    /// <summary>
    /// Exact, case-sensitive lookup by role id. An unknown id returns false with a null role, while
    /// a null roleId makes Dictionary.TryGetValue throw ArgumentNullException.
    /// </summary>
    public static bool TryGet(string roleId, [MaybeNullWhen(false)] out PredefinedUserRole predefinedRole)
    {
        return Map.TryGetValue(roleId, out predefinedRole);
    }
}
