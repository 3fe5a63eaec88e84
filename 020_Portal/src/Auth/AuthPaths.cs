/*
 * Holds the relative request paths of a version-5.20 API as strings that all share one version
 * prefix, plus one method for the path that embeds a user id.
 */
using System;

namespace Portal.Auth
{
    internal static class AuthPaths
    {
        /// <summary>
        /// Every path below starts with this prefix and none begins with a slash, so changing this
        /// value moves all of them at once; for example, UserRegister becomes
        /// "v5.20/user-register".
        /// </summary>
        private const string V520 = "v5.20";

        /// <summary>
        /// Joining two constants gives a compile-time constant, so these fields can be used
        /// wherever a constant expression is required, such as attribute arguments or switch cases.
        /// </summary>
        public const string UserRegister = V520 + "/user-register";

        public const string UserRegisterApprove = V520 + "/user-register-approve";

        public const string UserRegisterByPhone = V520 + "/register-by-phone";

        public const string ApproveRegisterByPhone = V520 + "/register-by-phone-approve";

        public const string UserRegisterTrusted = V520 + "/user-register-trusted";

        public const string GetPassStrength = V520 + "/get-pass-strength";

        public const string GetPassLeakedLevel = V520 + "/get-pass-leaked-level";

        public const string AuthByPass = V520 + "/authenticate-by-pass";

        public const string AuthByCert = V520 + "/authenticate-by-cert";

        public const string RegisterByCert = V520 + "/register-by-cert";

        public const string AuthByUntrustedCert = V520 + "/authenticate-by-untrusted-cert";

        public const string ApproveCert = V520 + "/approve-cert";

        public const string AuthBySms = V520 + "/authenticate-by-sms";

        public const string AuthByCall = V520 + "/authenticate-by-call";

        public const string ApproveSms = V520 + "/approve-sms";

        public const string ApproveCall = V520 + "/approve-call";

        public const string AuthByUnconfirmedPhone = V520 + "/auth-by-unconfirmed-phone";

        public const string ApproveUnconfirmedPhone = V520 + "/approve-unconfirmed-phone";

        public const string AuthByUnconfirmedEmail = V520 + "/auth-by-unconfirmed-email";

        public const string ApproveUnconfirmedEmail = V520 + "/approve-unconfirmed-email";

        public const string AuthByIp = V520 + "/authenticate-by-ipaddr";

        public const string AuthByEmail = V520 + "/authenticate-by-email";

        public const string ApproveEmail = V520 + "/approve-email";

        public const string SetPassword = V520 + "/set-password";

        public const string DeletePassword = V520 + "/delete-password";

        /// <summary>
        /// This is a method rather than a constant because the user id is only known at run time.
        /// The Guid is written in its default hyphenated 36-character form after
        /// "v5.20/sessions/delete-by-user/".
        /// </summary>
        public static string DeleteAllSessionsByUser(Guid userId)
        {
            return $"{V520}/sessions/delete-by-user/{userId}";
        }

        public const string AuthByTruster = V520 + "/authenticate-by-truster";

        public const string ApproveTruster = V520 + "/approve-truster";

        public const string AuthByTrustedJwt = V520 + "/authenticate-by-trusted-jwt";

        public const string RefreshSession = V520 + "/sessions/refresh";

        public const string RegisterExternalId = V520 + "/register-external-service-id";

        public const string GetSessionsCount = V520 + "/sessions/siblings-count";

        /// <summary>
        /// GetSessionState and DeleteSession below are the same string, "v5.20/sessions", so
        /// anything keyed on the path string alone treats them as one.
        /// </summary>
        public const string GetSessionState = V520 + "/sessions";

        public const string DeleteSession = V520 + "/sessions";

        public const string BatchDeleteSessions = V520 + "/sessions/delete-batch";

        public const string DeleteAllSessions = V520 + "/sessions/delete-siblings";

        public const string GetTokenByCert = V520 + "/get-token-by-cert";

        public const string SessionWithRequisites = V520 + "/sessions/requisites";

        public const string AuthDelegate = V520 + "/authenticate-delegate";

        public const string PhoneCheck = V520 + "/phone/check";

        public const string PhoneApprove = V520 + "/phone/approve";

        public const string RegisterDelegate = V520 + "/register-delegated";

        public const string AuthByTotp = V520 + "/auth-by-totp";

        public const string AuthByPasskey = V520 + "/authenticate-by-passkey";

        public const string ApprovePasskey = V520 + "/approve-passkey";

        /// <summary>
        /// This path sits under a "totp" segment, unlike AuthByTotp, whose path is
        /// "v5.20/auth-by-totp".
        /// </summary>
        public const string PushMessages = V520 + "/totp/push-messages";

        public const string AuthCodes = V520 + "/auth-codes";

        /// <summary>
        /// This extends the AuthCodes path by one segment, so renaming that segment means changing
        /// both constants.
        /// </summary>
        public const string AuthCodeResolve = V520 + "/auth-codes/resolve";

        public const string AuthByApiKey = V520 + "/auth-by-apikey";

        public const string BypassFirstFactor = V520 + "/bypass-first-factor";
    }
}
