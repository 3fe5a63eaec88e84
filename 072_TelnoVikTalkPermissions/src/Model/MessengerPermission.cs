/*
 * Declares each messenger permission as a static field whose initializer passes an id, a display
 * title and the product id "messenger" to
 * PermissionDescriptionMap.AddConstructorVisiblePermission. The returned descriptions are then
 * grouped into three fixed role sets and one sorted view of the whole product. Static field
 * initializers run in textual order when the class is first initialized, so each description
 * exists before the arrays that reference it and before the final query against the map. Six
 * descriptions are internal so other code in the assembly can reach them directly; the rest are
 * reachable only through the arrays.
 */
using System.Linq;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Model;

public static class MessengerPermission
{
    /// <summary>
    /// This description passes FeatureType.FederationsEnabled as a fourth argument, as do
    /// MessengerRoomCreateDmGuest and MessengerRoomEventStateInviteGuest. This one and the room
    /// guest invite also pass true as a fifth argument, while every other call uses the
    /// three-argument form. Among the role sets here, only AdminPermissions lists it.
    /// </summary>
    internal static readonly ConstructorVisiblePermissionDescription DomainGuestInvite =
        PermissionDescriptionMap.AddConstructorVisiblePermission("domain.guest.invite",
                                                                 "Приглашение гостей в пространство",
                                                                 "messenger",
                                                                 FeatureType.FederationsEnabled,
                                                                 true);

    /// <summary>
    /// A private field like this is still needed even where nothing else reads it: its initializer
    /// makes the Add call, so deleting the field also drops the entry that AllMessengerPermissions
    /// later reads back by product id.
    /// </summary>
    private static readonly ConstructorVisiblePermissionDescription MessengerRoomCreateDm =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.create.dm",
                                                                 "Создание личного чата",
                                                                 "messenger");

    /// <summary>
    /// This description is not part of any role set in this class; here it appears only in
    /// AllMessengerPermissions.
    /// </summary>
    internal static readonly ConstructorVisiblePermissionDescription MessengerRoomCreateDmGuest =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.create.dm.guest",
                                                                 "Создание личного чата с гостем",
                                                                 "messenger",
                                                                 FeatureType.FederationsEnabled);

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomCreateChannel =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.create.channel",
                                                                 "Создание канала",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomCreateChat =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.create.chat",
                                                                 "Создание группового чата",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventCreate =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.event.create",
                                                                 "Отправка сообщений",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventEdit =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.event.edit",
                                                                 "Редактирование сообщений",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventDelete =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.event.delete",
                                                                 "Удаление сообщений",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateInvite =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.invite",
                                                                 "Приглашение участников",
                                                                 "messenger");

    /// <summary>
    /// Unlike the direct-chat guest permission, this one is included in DefaultUserPermissions, so
    /// default users get it even though it carries the feature argument.
    /// </summary>
    internal static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateInviteGuest =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.inviteGuest",
                                                                 "Приглашение гостей в комнаты",
                                                                 "messenger",
                                                                 FeatureType.FederationsEnabled,
                                                                 true);

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateJoin =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.join",
                                                                 "Вступление в комнату",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateLeave =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.leave",
                                                                 "Выход из комнаты",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateKick =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.kick",
                                                                 "Исключение участников",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateTopic =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.topic",
                                                                 "Изменение темы комнаты",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerRoomEventStateAvatar =
        PermissionDescriptionMap.AddConstructorVisiblePermission("room.eventState.avatar",
                                                                 "Изменение аватара комнаты",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerMediaUpload =
        PermissionDescriptionMap.AddConstructorVisiblePermission("media.upload", "Загрузка файлов", "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerMediaDownload =
        PermissionDescriptionMap.AddConstructorVisiblePermission("media.download", "Скачивание файлов", "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerBotCreate =
        PermissionDescriptionMap.AddConstructorVisiblePermission("bot.create", "Создание ботов", "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerBotDelete =
        PermissionDescriptionMap.AddConstructorVisiblePermission("bot.delete", "Удаление ботов", "messenger");

    /// <summary>
    /// The three search permissions go to default users only; neither guests nor AdminPermissions
    /// include them.
    /// </summary>
    private static readonly ConstructorVisiblePermissionDescription MessengerSearchUsers =
        PermissionDescriptionMap.AddConstructorVisiblePermission("search.users",
                                                                 "Поиск пользователей",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerSearchBots =
        PermissionDescriptionMap.AddConstructorVisiblePermission("search.bots", "Поиск ботов", "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerSearchPublicRoom =
        PermissionDescriptionMap.AddConstructorVisiblePermission("search.publicRoom",
                                                                 "Поиск публичных комнат",
                                                                 "messenger");

    /// <summary>
    /// Stats and the two license descriptions are internal and, among the sets here, appear only in
    /// AdminPermissions.
    /// </summary>
    internal static readonly ConstructorVisiblePermissionDescription MessengerStats =
        PermissionDescriptionMap.AddConstructorVisiblePermission("stats", "Просмотр статистики", "messenger");

    internal static readonly ConstructorVisiblePermissionDescription MessengerLicenseRead =
        PermissionDescriptionMap.AddConstructorVisiblePermission("license.read",
                                                                 "Просмотр лицензий",
                                                                 "messenger");

    internal static readonly ConstructorVisiblePermissionDescription MessengerLicenseWrite =
        PermissionDescriptionMap.AddConstructorVisiblePermission("license.write",
                                                                 "Изменение лицензий",
                                                                 "messenger");

    /// <summary>
    /// The four messenger.* ids marked legacy parallel newer ids: media.upload, room.event.delete,
    /// bot.create and room.event.edit. They are listed in both DefaultUserPermissions and
    /// AdminPermissions, but only the user set also holds the newer counterparts.
    /// </summary>
    private static readonly ConstructorVisiblePermissionDescription MessengerUploadFiles =
        PermissionDescriptionMap.AddConstructorVisiblePermission("messenger.uploadFiles",
                                                                 "Загрузка файлов (legacy)",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerDeleteMessages =
        PermissionDescriptionMap.AddConstructorVisiblePermission("messenger.deleteMessages",
                                                                 "Удаление сообщений (legacy)",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerCreateBots =
        PermissionDescriptionMap.AddConstructorVisiblePermission("messenger.createBots",
                                                                 "Создание ботов (legacy)",
                                                                 "messenger");

    private static readonly ConstructorVisiblePermissionDescription MessengerEditMessages =
        PermissionDescriptionMap.AddConstructorVisiblePermission("messenger.editMessages",
                                                                 "Редактирование сообщений (legacy)",
                                                                 "messenger");

    /// <summary>
    /// This array must stay below every field it lists, because its initializer reads those fields
    /// when this line runs and a field declared later would still be null, leaving a null element.
    /// It holds 24 of the 29 descriptions, leaving out the stats and license ones,
    /// DomainGuestInvite and MessengerRoomCreateDmGuest.
    /// </summary>
    public static readonly PermissionDescription[] DefaultUserPermissions =
    {
        MessengerRoomCreateDm,
        MessengerRoomCreateChannel,
        MessengerRoomCreateChat,
        MessengerRoomEventCreate,
        MessengerRoomEventEdit,
        MessengerRoomEventDelete,
        MessengerRoomEventStateInvite,
        MessengerRoomEventStateInviteGuest,
        MessengerRoomEventStateJoin,
        MessengerRoomEventStateLeave,
        MessengerRoomEventStateKick,
        MessengerRoomEventStateTopic,
        MessengerRoomEventStateAvatar,
        MessengerMediaUpload,
        MessengerMediaDownload,
        MessengerBotCreate,
        MessengerBotDelete,
        MessengerSearchUsers,
        MessengerSearchBots,
        MessengerSearchPublicRoom,
        MessengerUploadFiles,
        MessengerDeleteMessages,
        MessengerCreateBots,
        MessengerEditMessages
    };

    /// <summary>
    /// This set holds 8 entries: stats, the two license descriptions, the space-level guest invite
    /// and the four legacy ids. It shares only the legacy ids with DefaultUserPermissions, so a
    /// role given just this set lacks the room, media, bot and search permissions.
    /// </summary>
    public static readonly PermissionDescription[] AdminPermissions =
    {
        MessengerStats,
        MessengerLicenseRead,
        MessengerLicenseWrite,
        DomainGuestInvite,
        MessengerEditMessages,
        MessengerCreateBots,
        MessengerDeleteMessages,
        MessengerUploadFiles
    };

    /// <summary>
    /// All five entries also appear in DefaultUserPermissions: sending, editing and deleting
    /// messages, plus file download and upload. Guests get no legacy ids and no room creation,
    /// membership or search permissions.
    /// </summary>
    public static readonly PermissionDescription[] DefaultGuestPermissions =
    {
        MessengerRoomEventCreate,
        MessengerRoomEventEdit,
        MessengerRoomEventDelete,
        MessengerMediaDownload,
        MessengerMediaUpload
    };

    /// <summary>
    /// This field is declared after every Add call, and static initialization runs those calls
    /// first in textual order. OrderBy is deferred, so the sort is redone on each enumeration with
    /// the default string comparer, which is culture-sensitive. It is stable and sorts by
    /// permission id, for example putting media.download before media.upload and media.upload
    /// before messenger.createBots.
    /// </summary>
    public static readonly IOrderedEnumerable<PermissionDescription> AllMessengerPermissions =
        PermissionDescriptionMap.GetPermissionsByProductId("messenger")
                                .OrderBy(x => x.PermissionId);
}
