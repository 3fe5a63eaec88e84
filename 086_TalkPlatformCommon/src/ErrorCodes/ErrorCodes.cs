/*
 * Shared catalogue of error codes, grouped by feature area in nested static classes. Each entry is
 * a static readonly ErrorCode created from a string literal through an implicit conversion from
 * string. Callers refer to the fields by group and name, so changing a literal changes the code
 * every user of that field gets, while renaming a field leaves the value the same. Some groups
 * prefix their strings with the area name and others use bare words, so the string alone does not
 * always show the group.
 */
using TelnoVik.Talk.Common.ErrorCodes;

namespace Talk.Platform.Common.ErrorCodes;

/// <summary>
/// Has no members besides the nested groups, which are reached as ErrorCodes.Group.Name, for
/// example ErrorCodes.Common.EntityNotFound.
/// </summary>
public class ErrorCodes
{
    public static class AI
    {
        /// <summary>
        /// Every AI string starts with "Ai", so "AiFeaturesDisabled" stays distinct from
        /// Common.FeatureDisabled, whose text is "FeatureDisabled".
        /// </summary>
        public static readonly ErrorCode FeaturesDisabled = "AiFeaturesDisabled";
        public static readonly ErrorCode GenerateError = "AiGenerateError";
        public static readonly ErrorCode NsfwSuspicion = "AiNsfwSuspicion";
        public static readonly ErrorCode UnsupportedPrompt = "AiUnsupportedPrompt";
    }

    // ReSharper disable once InconsistentNaming
    public static class Calendars
    {
        /// <summary>
        /// Calendar strings carry no prefix, so values such as "Readonly" and "CommonError" are
        /// bare words.
        /// </summary>
        public static readonly ErrorCode Readonly = "Readonly";
        public static readonly ErrorCode ServiceNotFound = "ServiceNotFound";
        public static readonly ErrorCode EventNotFound = "EventNotFound";
        public static readonly ErrorCode AttendeeNotFound = "AttendeeNotFound";
        public static readonly ErrorCode ModifyEventError = "ModifyEventError";
        public static readonly ErrorCode ImpersonateError = "ImpersonateError";
        /// <summary>
        /// The field name and the string differ here: the value is "ServicePreconditionError", so
        /// search by that string when tracing a received code back to this field.
        /// </summary>
        public static readonly ErrorCode PreconditionError = "ServicePreconditionError";
        public static readonly ErrorCode CommunicationError = "CommunicationError";
        public static readonly ErrorCode AccessForbidden = "AccessForbidden";
        public static readonly ErrorCode LoadExternalCalendarError = "LoadExternalCalendarError";
        public static readonly ErrorCode CommonError = "CommonError";
    }

    public static class Chat
    {
        public static readonly ErrorCode ArchiveDisabled = "ArchiveDisabled";
    }

    public static class ClientsTelemetry
    {
        /// <summary>
        /// Carries the same string as Common.InvalidPageToken, so the two cannot be told apart by
        /// their text.
        /// </summary>
        public static readonly ErrorCode InvalidPageToken = "InvalidPageToken";
    }

    public static class Common
    {
        /// <summary>
        /// The fields are static readonly rather than const because const is limited to built-in
        /// types. The values are created when their group type is first initialised.
        /// </summary>
        public static readonly ErrorCode EntityNotFound = "EntityNotFound";
        public static readonly ErrorCode UserNotFound = "UserNotFound";
        public static readonly ErrorCode UserTypeNotSupported = "UserTypeNotSupported";
        public static readonly ErrorCode FeatureNotSupported = "FeatureNotSupported";
        public static readonly ErrorCode FeatureDisabled = "FeatureDisabled";
        public static readonly ErrorCode UserIsNotModeratorOfTheRoom = "UserIsNotModeratorOfTheRoom";
        public static readonly ErrorCode AccessNotAllowed = "AccessNotAllowed";
        public static readonly ErrorCode ValidationError = "ValidationError";
        public static readonly ErrorCode FetchingCriteriaError = "FetchingCriteriaError";
        public static readonly ErrorCode InvalidPageToken = "InvalidPageToken";
    }

    public static class Domains
    {
        /// <summary>
        /// When adding a code, choose a string not used elsewhere unless the text is meant to be
        /// shared, as with InvalidPageToken.
        /// </summary>
        public static readonly ErrorCode DuplicateDomainAddress = "DuplicateDomainAddress";
        public static readonly ErrorCode DuplicateFriendlyName = "DuplicateFriendlyName";
        public static readonly ErrorCode DomainNotFound = "DomainNotFound";
        public static readonly ErrorCode DomainDeleted = "DomainDeleted";
    }

    public static class Federations
    {
        /// <summary>
        /// The first Federations string starts with "Federations" and the last four start with
        /// "Federation". CreationError, InvalidStatusError and InvalidAddress are bare words.
        /// </summary>
        public static readonly ErrorCode AcceptOnlyAccess = "FederationsAcceptOnlyAccess";
        public static readonly ErrorCode CreationError = "CreationError";
        public static readonly ErrorCode InvalidStatusError = "InvalidStatusError";
        public static readonly ErrorCode InvalidAddress = "InvalidAddress";
        public static readonly ErrorCode FederationError = "FederationError";
        public static readonly ErrorCode FederationHostNotExists = "FederationHostNotExists";
        public static readonly ErrorCode FederationDomainNotSupportFeature = "FederationDomainNotSupportFeature";
        public static readonly ErrorCode FederationApiForbidden = "FederationApiForbidden";
    }

    public static class FederationCalendar
    {
        /// <summary>
        /// This group is separate from Federations and Calendars, yet its string has no prefix
        /// naming either.
        /// </summary>
        public static readonly ErrorCode UnsupportedCalendar = "UnsupportedCalendar";
    }

    public static class Kiosks
    {
        /// <summary>
        /// In this group every string matches its field name except KiosksForceReloadForbidden.
        /// Generic values such as "UpdateFailed" and "UserAlreadyExists" carry no area prefix.
        /// </summary>
        public static readonly ErrorCode KioskForbidden = "KioskForbidden";
        public static readonly ErrorCode WrongTariff = "WrongTariff";
        public static readonly ErrorCode DaemonNotActivated = "DaemonNotActivated";
        public static readonly ErrorCode DaemonNotFound = "DaemonNotFound";
        public static readonly ErrorCode DaemonAlreadyExists = "DaemonAlreadyExists";
        public static readonly ErrorCode DaemonDisabled = "DaemonDisabled";
        public static readonly ErrorCode DaemonAlreadyActivated = "DaemonAlreadyActivated";
        public static readonly ErrorCode DaemonInConference = "DaemonInConference";
        public static readonly ErrorCode CheckOutDisabled = "CheckOutDisabled";
        public static readonly ErrorCode ChangeStatus = "ChangeStatus";
        public static readonly ErrorCode UpdateFailed = "UpdateFailed";
        public static readonly ErrorCode UserAlreadyExists = "UserAlreadyExists";
        public static readonly ErrorCode KioskUserNotFound = "KioskUserNotFound";
        public static readonly ErrorCode MassUpdate = "MassUpdate";
        public static readonly ErrorCode GroupMove = "GroupMove";
        public static readonly ErrorCode ControlType = "ControlType";
        public static readonly ErrorCode ControlsNotExist = "ControlsNotExist";
        public static readonly ErrorCode NotificationUnit = "NotificationUnit";
        public static readonly ErrorCode NotificationUnitsEmpty = "NotificationUnitsEmpty";
        public static readonly ErrorCode NotificationUnitsHasEmptyElements = "NotificationUnitsHasEmptyElements";
        public static readonly ErrorCode GadgetNotFound = "GadgetNotFound";
        public static readonly ErrorCode GadgetUnknownType = "GadgetUnknownType";
        public static readonly ErrorCode GadgetUpdateFailed = "GadgetUpdateFailed";
        public static readonly ErrorCode GroupNotFound = "GroupNotFound";
        public static readonly ErrorCode GroupCycle = "GroupCycle";
        public static readonly ErrorCode GroupTooDeep = "GroupTooDeep";
        public static readonly ErrorCode WallpapersEmpty = "WallpapersEmpty";
        public static readonly ErrorCode WallpapersCount = "WallpapersCount";
        public static readonly ErrorCode WallpaperNotFound = "WallpaperNotFound";
        public static readonly ErrorCode TempKeyGenerating = "TempKeyGenerating";
        public static readonly ErrorCode TempKeyNotFound = "TempKeyNotFound";
        public static readonly ErrorCode TempKeyExpired = "TempKeyExpired";
        public static readonly ErrorCode ScreensaversEmpty = "ScreensaversEmpty";
        public static readonly ErrorCode ScreensaversCount = "ScreensaversCount";
        public static readonly ErrorCode ScreensaverNotFound = "ScreensaverNotFound";
        public static readonly ErrorCode ScreensaversForbidden = "ScreensaversForbidden";
        /// <summary>
        /// The field name is plural, but the string is the singular "KioskForceReloadForbidden", in
        /// line with "KioskForbidden" above.
        /// </summary>
        public static readonly ErrorCode KiosksForceReloadForbidden = "KioskForceReloadForbidden";
    }

    public static class Notes
    {
        /// <summary>
        /// Every Notes string starts with "Notes", although the field names do not.
        /// </summary>
        public static readonly ErrorCode InvalidLinkTargetType = "NotesInvalidLinkTargetType";
        public static readonly ErrorCode LinkNotExists = "NotesLinkNotExists";
        public static readonly ErrorCode InvalidLinkTargetKey = "NotesInvalidLinkTargetKey";
        public static readonly ErrorCode IsNotOwner = "NotesIsNotOwner";
    }

    // ReSharper disable once InconsistentNaming
    public static class Presentations
    {
        public static readonly ErrorCode TooManyPresentationsInRoom =
            "TooManyPresentationsInRoom";

        /// <summary>
        /// Unlike the Whiteboards codes, this string has no prefix.
        /// </summary>
        public static readonly ErrorCode StorageSizeExceeded = "StorageSizeExceeded";
    }

    public static class Recordings
    {
        public static readonly ErrorCode ActiveRecordingExists = "ActiveRecordingExists";
        public static readonly ErrorCode UploadError = "UploadError";
    }

    public static class Rooms
    {
        /// <summary>
        /// Rooms.LimitExceeded is "LimitExceeded" and Whiteboards.LimitExceeded is
        /// "WhiteboardsLimitExceeded", so the two fields with the same name stay distinct as
        /// strings.
        /// </summary>
        public static readonly ErrorCode WrongTry = "WrongTry";
        public static readonly ErrorCode LimitExceeded = "LimitExceeded";
    }

    // ReSharper disable once InconsistentNaming
    public static class Surveys
    {
        /// <summary>
        /// Survey strings are bare words and equal their field names.
        /// </summary>
        public static readonly ErrorCode SurveyAlreadyExists = "SurveyAlreadyExists";
        public static readonly ErrorCode SurveyPublished = "SurveyPublished";
    }

    public static class Whiteboards
    {
        /// <summary>
        /// Every Whiteboards string starts with "Whiteboards", which keeps LimitExceeded here apart
        /// from Rooms.LimitExceeded.
        /// </summary>
        public static readonly ErrorCode OwnerDuplicate = "WhiteboardsOwnerDuplicate";
        public static readonly ErrorCode OwnerRoleOverrideDisallow = "WhiteboardsOwnerRoleOverrideDisallow";
        public static readonly ErrorCode MultipleRoleAssign = "WhiteboardsMultipleRoleAssign";
        public static readonly ErrorCode UnsupportedRoles = "WhiteboardsUnsupportedRoles";
        public static readonly ErrorCode ChangeOwnerDisallow = "WhiteboardsChangeOwnerDisallow";
        public static readonly ErrorCode AnyBoardAlreadyOpened = "WhiteboardsAnyBoardAlreadyOpened";
        public static readonly ErrorCode BoardOpenError = "WhiteboardsBoardOpenError";
        public static readonly ErrorCode LimitExceeded = "WhiteboardsLimitExceeded";

        public static class Miro
        {
            public static class Exporter
            {
                /// <summary>
                /// The nested classes only group names. The string spells out the whole nesting
                /// path as its prefix, so it stays unique without the enclosing class names.
                /// </summary>
                public static readonly ErrorCode EnqueueError = "WhiteboardsMiroExporterEnqueueError";
            }
        }
    }
}
