/*
 * Models one kiosk daemon and every change made to it. Three Create factories build a new instance
 * with a lowercased key, a fresh token, a temp key and a NotActivated status unless another is
 * given; Modify, ModifyForSync and the single-field Modify methods change it afterwards.
 * ModifyForSync refreshes LastActivityDate, and IsLaunched compares that date against three
 * heartbeat intervals plus a two-minute margin. GetToken and GetKey resolve identity through a
 * fallback chain of Token, Key and MachineName. Priority and IsInConference are computed when
 * read, from Status and ConferenceStatus.
 */
using Backyard.Data;

using Talk.Platform.Common;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Domain
{
    /// <summary>
    /// Setters are private or internal, so code outside this assembly changes state through the
    /// Modify methods. Only ConferenceStatus, IgnoreMassUpdate and GroupKey are publicly settable.
    /// </summary>
    public class KioskDaemon : IHasPrimaryKey<string>
    {
        /// <summary>
        /// Starts as an empty list, and every Create overwrites it. ModifyStatusNotificationEmails
        /// replaces the whole list rather than merging into it.
        /// </summary>
        public List<KioskNotificationUnit> StatusNotificationUnits { get; private set; } = new List<KioskNotificationUnit>();

        /// <summary>
        /// Internal, so code outside the assembly gets instances from the static Create factories.
        /// </summary>
        internal KioskDaemon()
        {
        }

        public string Id { get; private set; }
        public string DomainId { get; private set; }
        public string Key { get; private set; }
        /// <summary>
        /// Never null after any Create: a new Guid string is used when no temp key is passed.
        /// </summary>
        public string TempKey { get; private set; }
        public string Token { get; private set; }

        /// <summary>
        /// When Token is null it falls back to GetKey, so the result is Token, else Key, else
        /// MachineName. For example, Token null, Key null and MachineName "pc1" gives "pc1".
        /// </summary>
        public string GetToken()
        {
            return Token ?? GetKey();
        }

        /// <summary>
        /// ModifyForSync writes this on every sync, even when the value is null.
        /// </summary>
        public string MachineName { get; private set; }

        /// <summary>
        /// Key wins over MachineName. Create lowercases Key, while MachineName is returned exactly
        /// as stored.
        /// </summary>
        public string GetKey()
        {
            return Key ?? MachineName;
        }

        public string UserId { get; internal set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public string CalendarMailbox { get; internal set; }
        public KioskConfiguration Configuration { get; private set; }

        public DateTime CreateDate { get; private set; }
        /// <summary>
        /// ModifyForSync sets this to UtcNow. The public factories leave it at the default
        /// DateTime, so IsLaunched is false until the first sync.
        /// </summary>
        public DateTime LastActivityDate { get; private set; }
        public DateTime LastActivateDate { get; private set; }
        public DateTime? Modified { get; private set; }

        public Owner CreatedBy { get; private set; }
        public Owner ModifiedBy { get; private set; }

        public string Version { get; private set; }

        public string FrontVersion { get; private set; }

        public KioskDevice[]? CameraDevices { get; private set; }
        public KioskDevice[]? MicrophoneDevices { get; private set; }
        public KioskDevice[]? SpeakerDevices { get; private set; }

        public KioskEquipmentCheckStatus? KioskEquipmentCheckStatus { get; private set; }

        public KioskDaemonStatus Status { get; private set; }

        /// <summary>
        /// The cutoff is now minus (3 × 5 min + 2 min) = 17 minutes. Activity 16 minutes ago counts
        /// as launched; activity 18 minutes ago does not. Both sides of the comparison are UTC.
        /// </summary>
        public bool IsLaunched()
        {
            return LastActivityDate > DateTime.UtcNow.Subtract(KioskHeartbeatRate * 3 + AdditionalTimeForIsLaunchedCheck);
        }

        public KioskConferenceStatus ConferenceStatus { get; set; }

        public bool IgnoreMassUpdate { get; set; }

        public KioskScreenDevice[]? ScreenDevices { get; private set; }

        /// <summary>
        /// Computed from Status: Inactive 10, Active 20, Blocked 30, NotActivated 40, any other
        /// value 100. The setter stores nothing, so a value written to Priority is discarded.
        /// </summary>
        public int Priority
        {
            get
            {
                return Status switch
                {
                    KioskDaemonStatus.Inactive => 10,
                    KioskDaemonStatus.Active => 20,
                    KioskDaemonStatus.Blocked => 30,
                    KioskDaemonStatus.NotActivated => 40,
                    _ => 100
                };
            }
            // ReSharper disable once UnusedMember.Local
            private set
            {
            }
        }

        public string? GroupKey { get; set; }

        public KioskPlatform? Platform { get; private set; }
        public KioskVideoCaptureCalibrationInfo? VideoCaptureCalibrationInfo { get; private set; }

        public KioskDevice[]? MobileAudioDevices { get; private set; }

        /// <summary>
        /// Overwrites title, description, mailbox and configuration every time, even with null, and
        /// stamps Modified in UTC. IgnoreMassUpdate changes only when a value is given, so null
        /// keeps the current flag.
        /// </summary>
        public void Modify(Owner owner, string title, string description, string calendarMailbox, KioskConfiguration configuration, bool? ignoreMassUpdate)
        {
            ModifiedBy = owner;
            Title = title;
            Description = description;
            CalendarMailbox = calendarMailbox;
            Configuration = configuration;
            Modified = DateTime.UtcNow;

            if (ignoreMassUpdate is not null)
                IgnoreMassUpdate = ignoreMassUpdate.Value;
        }

        /// <summary>
        /// Machine name, version and all device arrays are replaced as given, so a null array
        /// clears that list. Front version, platform and status change only when supplied, so a
        /// sync that omits them keeps the stored values. LastActivityDate is refreshed on every
        /// call, which is what keeps IsLaunched true.
        /// </summary>
        public void ModifyForSync(string? machineName,
                                  string? version,
                                  KioskDevice[]? cameraDevices,
                                  KioskDevice[]? microphoneDevices,
                                  KioskDevice[]? speakerDevices,
                                  KioskScreenDevice[]? screenDevices,
                                  string? frontVersion,
                                  KioskPlatform? platform,
                                  KioskDevice[]? mobileAudioDevices,
                                  KioskDaemonStatus? status = null)
        {
            MachineName = machineName;
            Version = version;
            CameraDevices = cameraDevices;
            MicrophoneDevices = microphoneDevices;
            SpeakerDevices = speakerDevices;
            ScreenDevices = screenDevices;
            MobileAudioDevices = mobileAudioDevices;
            LastActivityDate = DateTime.UtcNow;
            if (frontVersion != null)
                FrontVersion = frontVersion;

            if (platform.HasValue)
                Platform = platform;

            if (status.HasValue)
                Status = status.Value;
        }

        public void ModifyConferenceStatus(KioskConferenceStatus conferenceStatus)
        {
            ConferenceStatus = conferenceStatus;
        }

        public void ModifyEquipmentCheckStatus(KioskEquipmentCheckStatus status)
        {
            KioskEquipmentCheckStatus = status;
        }

        public void ModifyStatusNotificationEmails(List<KioskNotificationUnit> notificationUnits)
        {
            StatusNotificationUnits = notificationUnits;
        }

        /// <summary>
        /// Replacing Status also changes the derived Priority.
        /// </summary>
        public void ModifyActivityStatus(KioskDaemonStatus status)
        {
            Status = status;
        }

        public void ModifyActivatedDate(DateTime date)
        {
            LastActivateDate = date;
        }

        /// <summary>
        /// A null key throws NullReferenceException at ToLower, and Id is left unset. Notification
        /// units come from the domain's kiosk feature settings, or an empty list when that feature
        /// is null. Status defaults to NotActivated when none is passed.
        /// </summary>
        public static KioskDaemon Create(UserDomain domain,
                                         Owner owner,
                                         string key,
                                         string userId,
                                         string title,
                                         string description,
                                         string? calendarMailbox,
                                         KioskConfiguration configuration,
                                         string? tempKey = null,
                                         KioskDaemonStatus? status = null,
                                         string? groupKey = null,
                                         bool ignoreMassUpdate = false)
        {
            var kioskDaemon = new KioskDaemon
                {
                    DomainId = domain.Id,
                    CreatedBy = owner,
                    Key = key.ToLower(),
                    Token = GenerateToken(),
                    UserId = userId,
                    Title = title,
                    Description = description,
                    CalendarMailbox = calendarMailbox,
                    Configuration = configuration,
                    CreateDate = DateTime.UtcNow,
                    TempKey = tempKey ?? Guid.NewGuid().ToString(),
                    StatusNotificationUnits = domain.Features.Kiosk?.StatusNotificationUnits ?? new List<KioskNotificationUnit>()
                };
            kioskDaemon.Status = status ?? KioskDaemonStatus.NotActivated;
            kioskDaemon.GroupKey = groupKey;
            kioskDaemon.IgnoreMassUpdate = ignoreMassUpdate;
            return kioskDaemon;
        }

        /// <summary>
        /// Sets only domain, key, token, create date, temp key, status and notification units.
        /// Title, description, UserId and Configuration stay null.
        /// </summary>
        public static KioskDaemon Create(UserDomain domain, string key)
        {
            return new KioskDaemon
                {
                    DomainId = domain.Id,
                    Key = key.ToLower(),
                    Token = GenerateToken(),
                    CreateDate = DateTime.UtcNow,
                    TempKey = Guid.NewGuid().ToString(),
                    Status = KioskDaemonStatus.NotActivated,
                    StatusNotificationUnits = domain.Features.Kiosk?.StatusNotificationUnits ?? new List<KioskNotificationUnit>()
                };
        }

        /// <summary>
        /// Replaces Token with a new value from GenerateToken; GetToken returns the new value from
        /// then on.
        /// </summary>
        public void UpdateToken()
        {
            Token = GenerateToken();
        }

        /// <summary>
        /// True only when ConferenceStatus exists and has a RoomName or StreamKey that is not
        /// blank. For example, RoomName "  " with StreamKey null gives false.
        /// </summary>
        public bool IsInConference()
        {
            return ConferenceStatus != null && (!string.IsNullOrWhiteSpace(ConferenceStatus.RoomName) || !string.IsNullOrWhiteSpace(ConferenceStatus.StreamKey));
        }

        /// <summary>
        /// Added on top of three heartbeat intervals in IsLaunched.
        /// </summary>
        private static readonly TimeSpan AdditionalTimeForIsLaunchedCheck = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Public, so callers can use the same interval; IsLaunched allows three of them before a
        /// kiosk counts as gone.
        /// </summary>
        public static readonly TimeSpan KioskHeartbeatRate = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Unlike the public factories, this one takes an explicit Id and stored fields such as
        /// machine name, devices and dates. A missing lastActivityDate becomes the default
        /// DateTime, so IsLaunched is false. Units default to an empty list rather than to the
        /// domain settings. FrontVersion, Platform and IgnoreMassUpdate are not set here.
        /// </summary>
        internal static KioskDaemon Create(UserDomain domain,
                                           string key,
                                           string id,
                                           string userId,
                                           KioskConfiguration configuration,
                                           string? machineName = null,
                                           string? title = null,
                                           string? description = null,
                                           string? calendarMailbox = null,
                                           DateTime? createDate = null,
                                           string? version = null,
                                           KioskDevice[]? cameraDevices = null,
                                           KioskDevice[]? microphoneDevices = null,
                                           KioskDevice[]? speakerDevices = null,
                                           DateTime? lastActivityDate = null,
                                           string? tempKey = null,
                                           List<KioskNotificationUnit>? statusNotificationUnits = null,
                                           KioskDaemonStatus? status = null,
                                           string? groupKey = null,
                                           KioskScreenDevice[]? screenDevices = null)
        {
            var kioskDaemon = new KioskDaemon
                {
                    DomainId = domain.Id,
                    Key = key.ToLower(),
                    Token = GenerateToken(),
                    Id = id,
                    UserId = userId,
                    MachineName = machineName,
                    Title = title,
                    Description = description,
                    CalendarMailbox = calendarMailbox,
                    Configuration = configuration,
                    CreateDate = createDate ?? DateTime.UtcNow,
                    Version = version,
                    CameraDevices = cameraDevices,
                    MicrophoneDevices = microphoneDevices,
                    SpeakerDevices = speakerDevices,
                    LastActivityDate = lastActivityDate ?? new DateTime(),
                    TempKey = tempKey ?? Guid.NewGuid().ToString(),
                    StatusNotificationUnits = statusNotificationUnits ?? new List<KioskNotificationUnit>()
                };
            kioskDaemon.Status = status ?? KioskDaemonStatus.NotActivated;
            kioskDaemon.GroupKey = groupKey;
            kioskDaemon.ScreenDevices = screenDevices;

            return kioskDaemon;
        }

        /// <summary>
        /// Used by every Create and by UpdateToken; the token is the result of IdGenerator.Generate
        /// called with 30.
        /// </summary>
        private static string GenerateToken() => IdGenerator.Generate(30);
    }
}
