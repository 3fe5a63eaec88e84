/*
 * Relative paths of the invites service API at version "v1.1", all rooted at "invites/v1.1".
 * Constants name fixed endpoints, and the methods insert an invite Guid or a configuration name.
 * For example, GetInvitePath(id) yields "invites/v1.1/manage/mails/{id}", where the Guid uses its
 * default hyphenated text form.
 */
using System;

namespace Portal.ClientEx.Invites
{
    internal static class InvitesPaths
    {
        internal const string ApiVersion = "v1.1";

        private const string ClientPath = "invites/" + ApiVersion;

        /// <summary>
        /// CreateInviteByEmailPath and SearchInvitesPath are the same string. The request factory
        /// tells them apart only by HTTP method: PUT for creation, GET for search.
        /// </summary>
        public const string CreateInviteByEmailPath = ClientPath + "/manage/mails";
        public const string BatchCreateInviteByEmailSync = ClientPath + "/manage/mails/batch/sync";
        public const string CreateInviteByPhonePath = ClientPath + "/manage/phone";
        public const string SearchInvitesPath = ClientPath + "/manage/mails";

        public const string AcceptInvitePath = ClientPath + "/mails/accept";
        public const string CompleteInvitePath = ClientPath + "/mails/complete";
        public const string DeclineInvitePath = ClientPath + "/mails/decline";

        /// <summary>
        /// GetInvitePath and PatchInviteContextPath produce the same path; the calls differ only by
        /// GET versus PATCH.
        /// </summary>
        public static string GetInvitePath(Guid id) => ClientPath + $"/manage/mails/{id}";
        public static string CancelInvitePath(Guid id) => ClientPath + $"/manage/mails/{id}/cancel";
        /// <summary>
        /// Resend and delete use the "/manage/invites/" segment, unlike the "/manage/mails/"
        /// segment of the other per-invite paths.
        /// </summary>
        public static string ResendInvite(Guid id) => ClientPath + $"/manage/invites/{id}/resend";
        public static string PatchInviteContextPath(Guid id) => ClientPath + $"/manage/mails/{id}";
        public static string MarkAsAccepted(Guid id) => ClientPath + $"/manage/mails/{id}/accepted";
        public static string MarkAsProcessed(Guid id) => ClientPath + $"/manage/mails/{id}/process";
        public const string GetInviteLinksPath = ClientPath + "/manage/invites/invite-links";
        public static string DeleteInvite(Guid id) => ClientPath + $"/manage/invites/{id}";

        #region Sender Configurations
        /// <summary>
        /// Configuration names are interpolated into the path unchanged. Create, patch, get and
        /// delete all share this one path and differ by HTTP method.
        /// </summary>
        public static string ConcreteConfiguration(string name) => ClientPath + $"/manage/configurations/{name}";

        public static string PermanentlyDeleteConfiguration(string name) =>
            ClientPath + $"/manage/configurations/{name}/delete-permanently";

        public static string RestoreConfiguration(string name) =>
            ClientPath + $"/manage/configurations/{name}/restore";

        /// <summary>
        /// Unlike the other fixed paths, this is a static field rather than a const, so its value
        /// is computed once at type initialization.
        /// </summary>
        public static string Configurations = ClientPath + "/manage/configurations";
        #endregion
    }
}
