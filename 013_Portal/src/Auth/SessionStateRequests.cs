/*
 * Request objects for sign-in and for confirming a factor: certificate, e-mail, phone, passkey,
 * password and a truster key. Most constructors reject null or empty required strings up front and
 * then fill get-only properties, so a built request cannot change those values later. Client
 * details such as the IP address go into a UserRequestContext created with each object. The
 * obsolete IpAddress members read that context, so both paths see one value. ApproveTrusterRequest
 * and ApproveUnconfirmedEmailRequest keep an IpAddress of their own instead.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Portal.Auth
{
    public class ApproveCertRequest
    {
        /// <summary>
        /// The key array is stored by reference, so later changes to the caller's array show
        /// through DecryptedKey.
        /// </summary>
        public ApproveCertRequest(string thumbprint, byte[] decryptedKey)
        {
            if (String.IsNullOrEmpty(thumbprint)) throw new ArgumentException("thumbprint");
            if (decryptedKey is null) throw new ArgumentNullException("decryptedKey");

            Thumbprint = thumbprint;
            DecryptedKey = decryptedKey;
        }

        /// <summary>
        /// RememberIp stays null with the two-argument form and gets a value only here, so null
        /// marks a request built without this constructor.
        /// </summary>
        public ApproveCertRequest(string thumbprint, byte[] decryptedKey, string ipAddress, bool rememberIp)
        {
            if (String.IsNullOrEmpty(thumbprint)) throw new ArgumentException("thumbprint");
            if (decryptedKey is null) throw new ArgumentNullException("decryptedKey");
            if (String.IsNullOrEmpty(ipAddress)) throw new ArgumentException("ipAddress");

            Thumbprint = thumbprint;
            DecryptedKey = decryptedKey;
            UserRequestContext.IpAddress = ipAddress;
            RememberIp = rememberIp;
        }

        /// <summary>
        /// Settable, so replacing the context after construction drops the address the constructor
        /// stored, and the obsolete IpAddress then reads the new context.
        /// </summary>
        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();

        public string Thumbprint { get; }

        public byte[] DecryptedKey { get; }

        public bool? RememberIp { get; }
        [Obsolete("Use ApproveCertRequest.UserRequestContext.IpAddress")]
        public string IpAddress => this.UserRequestContext.IpAddress;
        public string BypassToken { get; set; }
    }

    public class ApproveEmailRequest
    {
        public ApproveEmailRequest(string email, string key)
        {
            if (String.IsNullOrEmpty(email)) throw new ArgumentException("email");
            if (String.IsNullOrEmpty(key)) throw new ArgumentException("key");

            Email = email;
            Key = key;
        }

        /// <summary>
        /// Same checks as the two-argument form plus a non-empty ipAddress. The address is written
        /// into the context rather than into a property of its own.
        /// </summary>
        public ApproveEmailRequest(string email, string key, string ipAddress)
        {
            if (String.IsNullOrEmpty(email)) throw new ArgumentException("email");
            if (String.IsNullOrEmpty(key)) throw new ArgumentException("key");
            if (String.IsNullOrEmpty(ipAddress)) throw new ArgumentException("ipAddress");

            Email = email;
            Key = key;
            UserRequestContext.IpAddress = ipAddress;
        }

        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();
        public string Email { get; }

        public string Key { get; }

        [Obsolete("Use ApproveEmailRequest.UserRequestContext.IpAddress")]
        public string IpAddress => this.UserRequestContext.IpAddress;

        public string BypassToken { get; set; }

        public bool? SecondFactorEnabled { get; set; }
    }

    public class ApprovePasskeyRequest
    {
        /// <summary>
        /// No argument is checked. A null passkeyId still yields a non-null PasskeyId whose Id is
        /// null, and a null ipAddress is stored as is. [NotNull] on response is an analyzer
        /// annotation and is not enforced at run time, so null is accepted there too.
        /// </summary>
        public ApprovePasskeyRequest(
            string passkeyId,
            string rawId,
            [NotNull] PasskeyResponse response,
            string ipAddress)
        {
            Passkey = new PasskeyId(passkeyId);
            RawId = rawId;
            Response = response;
            UserRequestContext.IpAddress = ipAddress;
        }

        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();

        public PasskeyId Passkey { get; set; }

        [CanBeNull]
        public string RawId { get; set; }

        [CanBeNull]
        public PasskeyResponse Response { get; set; }
    }

    public class ApprovePhoneRequest
    {
        public ApprovePhoneRequest(string phone, string confirmationCode)
        {
            if (String.IsNullOrEmpty(phone)) throw new ArgumentException("phone");
            if (String.IsNullOrEmpty(confirmationCode)) throw new ArgumentException("confirmationCode");

            Phone = phone;
            ConfirmationCode = confirmationCode;
        }

        /// <summary>
        /// A call with three strings binds here, so the third string is a session id. Passing an IP
        /// address needs one of the overloads that take a bool or a fourth string.
        /// </summary>
        public ApprovePhoneRequest(string phone, string confirmationCode, string sessionId)
        {
            if (String.IsNullOrEmpty(phone)) throw new ArgumentException("phone");
            if (String.IsNullOrEmpty(confirmationCode)) throw new ArgumentException("confirmationCode");
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentException("sessionId");

            Phone = phone;
            ConfirmationCode = confirmationCode;
            SessionId = sessionId;
        }

        /// <summary>
        /// A call of the form (phone, code, ip, true) binds here and leaves SessionId null.
        /// </summary>
        public ApprovePhoneRequest(string phone, string confirmationCode, string ipAddress, bool rememberIp)
        {
            if (String.IsNullOrEmpty(phone)) throw new ArgumentException("phone");
            if (String.IsNullOrEmpty(confirmationCode)) throw new ArgumentException("confirmationCode");
            if (String.IsNullOrEmpty(ipAddress)) throw new ArgumentException("ipAddress");

            Phone = phone;
            ConfirmationCode = confirmationCode;
            UserRequestContext.IpAddress = ipAddress;
            RememberIp = rememberIp;
        }

        /// <summary>
        /// A call with four strings binds here with rememberIp false, so RememberIp is never null
        /// for this form. The four checks run in parameter order, and the first empty value decides
        /// which ArgumentException is thrown.
        /// </summary>
        public ApprovePhoneRequest(string phone, string confirmationCode, string sessionId, string ipAddress, bool rememberIp = false)
        {
            if (String.IsNullOrEmpty(phone)) throw new ArgumentException("phone");
            if (String.IsNullOrEmpty(confirmationCode)) throw new ArgumentException("confirmationCode");
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentException("sessionId");
            if (String.IsNullOrEmpty(ipAddress)) throw new ArgumentException("ipAddress");

            Phone = phone;
            ConfirmationCode = confirmationCode;
            SessionId = sessionId;
            UserRequestContext.IpAddress = ipAddress;
            RememberIp = rememberIp;
        }

        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();
        /// <summary>
        /// by default - Sms
        /// </summary>
        public PhoneConfirmationType ConfirmationType { get; set; } = PhoneConfirmationType.Sms;

        public string Phone { get; }

        public string ConfirmationCode { get; }

        public string SessionId { get; }

        [Obsolete("Use ApprovePhoneRequest.UserRequestContext.IpAddress")]
        public string IpAddress => this.UserRequestContext.IpAddress;

        public bool? RememberIp { get; }

        public string BypassToken { get; set; }

        public bool? RememberSecondFactor { get; set; }

        public bool? SecondFactorEnabled { get; set; }
    }

    public class ApproveTrusterRequest
    {
        public ApproveTrusterRequest(string id, string key)
        {
            if (String.IsNullOrEmpty(id)) throw new ArgumentException("id");
            if (String.IsNullOrEmpty(key)) throw new ArgumentException("key");

            Id = id;
            Key = key;
        }

        public ApproveTrusterRequest(string id, string key, string ipAddress)
        {
            if (String.IsNullOrEmpty(id)) throw new ArgumentException("id");
            if (String.IsNullOrEmpty(key)) throw new ArgumentException("key");
            if (String.IsNullOrEmpty(ipAddress)) throw new ArgumentException("ipAddress");

            Id = id;
            Key = key;
            // Stored on the request itself; this type has no UserRequestContext.
            IpAddress = ipAddress;
        }

        public string Id { get; }

        public string Key { get; }

        public string IpAddress { get; }
    }

    /// <summary>
    /// No constructor and no checks, so every member may be null and all stay writable.
    /// </summary>
    public class ApproveUnconfirmedEmailRequest
    {
        public string Email { get; set; }
        public string Code { get; set; }

        /// <summary>
        /// UsedImplicitly keeps this property attached even though nothing in this type reads it.
        /// </summary>
        [UsedImplicitly]
        public string IpAddress { get; set; }
    }

    public class AuthByCertRequest
    {
        /// <summary>
        /// Only the certificate is required. For example, new AuthByCertRequest(bytes) gives IsFree
        /// false and IgnoreUntrustedHeuristicError true.
        /// </summary>
        public AuthByCertRequest(byte[] cert, bool isFree = false, bool ignoreUntrustedHeuristicError = true)
        {
            Cert = cert ?? throw new ArgumentNullException("cert");
            IsFree = isFree;
            IgnoreUntrustedHeuristicError = ignoreUntrustedHeuristicError;
        }

        public AuthByCertRequest(
            byte[] cert,
            bool isFree,
            string sessionId,
            bool ignoreUntrustedHeuristicError = true)
        {
            // The session id is checked before the certificate, so a call with both missing fails
            // on sessionId first.
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentException("sessionId");

            Cert = cert ?? throw new ArgumentNullException("cert");
            IsFree = isFree;
            SessionId = sessionId;
            IgnoreUntrustedHeuristicError = ignoreUntrustedHeuristicError;
        }

        public byte[] Cert { get; }

        public bool IsFree { get; }

        public string SessionId { get; }

        public bool IgnoreUntrustedHeuristicError { get; }

        public string PartialFactorToken { get; set; }

        /// <summary>
        /// Starts as true, so a caller wanting the opposite must set it explicitly after
        /// construction.
        /// </summary>
        public bool RegisterIfNotExist { get; set; } = true;
    }

    public class AuthByEmailRequest
    {
        /// <summary>
        /// Leaves every member null except the new UserRequestContext; values then come only from
        /// the setters.
        /// </summary>
        public AuthByEmailRequest()
        { }

        public AuthByEmailRequest(string login, string backUrlInfo)
        {
            if (String.IsNullOrEmpty(login)) throw new ArgumentException("login");
            if (String.IsNullOrEmpty(backUrlInfo)) throw new ArgumentException("backUrlInfo");

            Login = login;
            BackUrlInfo = backUrlInfo;
        }

        /// <summary>
        /// Performs the same checks and sets the same two properties as the two-argument form.
        /// </summary>
        [Obsolete("Не используйте этот конструктор, параметр useDefaultTemplate ни на что не влияет и будет скоро удален. "
            +
            "https://wiki.docs.example/pages/viewpage.action?pageId=148355214")]
        public AuthByEmailRequest(string login, string backUrlInfo, bool useDefaultTemplate)
        {
            if (String.IsNullOrEmpty(login)) throw new ArgumentException("login");
            if (String.IsNullOrEmpty(backUrlInfo)) throw new ArgumentException("backUrlInfo");

            Login = login;
            BackUrlInfo = backUrlInfo;
        }

        [Obsolete("Не используйте этот конструктор, параметр templateName ни на что не влияет и будет скоро удален. "
            +
            "https://wiki.docs.example/pages/viewpage.action?pageId=148355214")]
        public AuthByEmailRequest(string login, string backUrlInfo, string templateName)
        {
            if (String.IsNullOrEmpty(login)) throw new ArgumentException("login");
            if (String.IsNullOrEmpty(backUrlInfo)) throw new ArgumentException("backUrlInfo");

            Login = login;
            BackUrlInfo = backUrlInfo;
        }

        /// <summary>
        /// All four strings must be non-empty. Login stays null on this path; only UnconfirmedLogin
        /// is set.
        /// </summary>
        public AuthByEmailRequest(string userId, string sessionId, string unconfirmedLogin, string backUrlInfo)
        {
            if (String.IsNullOrEmpty(userId)) throw new ArgumentException("userId");
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentException("sessionId");
            if (String.IsNullOrEmpty(unconfirmedLogin)) throw new ArgumentException("unconfirmedLogin");
            if (String.IsNullOrEmpty(backUrlInfo)) throw new ArgumentException("backUrlInfo");

            UserId = userId;
            SessionId = sessionId;
            UnconfirmedLogin = unconfirmedLogin;
            BackUrlInfo = backUrlInfo;
        }

        [Obsolete("Не используйте этот конструктор, параметр templateName ни на что не влияет и будет скоро удален. "
            +
            "https://wiki.docs.example/pages/viewpage.action?pageId=148355214")]
        public AuthByEmailRequest(string userId, string sessionId, string unconfirmedLogin, string backUrlInfo, string templateName)
        {
            if (String.IsNullOrEmpty(userId)) throw new ArgumentException("userId");
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentException("sessionId");
            if (String.IsNullOrEmpty(unconfirmedLogin)) throw new ArgumentException("unconfirmedLogin");
            if (String.IsNullOrEmpty(backUrlInfo)) throw new ArgumentException("backUrlInfo");

            UserId = userId;
            SessionId = sessionId;
            UnconfirmedLogin = unconfirmedLogin;
            BackUrlInfo = backUrlInfo;
        }

        /// <summary>
        /// Adds a required non-empty extendInfo to the four checks of the form above.
        /// </summary>
        [Obsolete("Не используйте этот конструктор, параметр templateName ни на что не влияет и будет скоро удален. "
            +
            "https://wiki.docs.example/pages/viewpage.action?pageId=148355214")]
        public AuthByEmailRequest(
            string userId,
            string sessionId,
            string unconfirmedLogin,
            string backUrlInfo,
            string templateName,
            string extendInfo)
        {
            if (String.IsNullOrEmpty(userId)) throw new ArgumentException("userId");
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentException("sessionId");
            if (String.IsNullOrEmpty(unconfirmedLogin)) throw new ArgumentException("unconfirmedLogin");
            if (String.IsNullOrEmpty(backUrlInfo)) throw new ArgumentException("backUrlInfo");
            if (String.IsNullOrEmpty(extendInfo)) throw new ArgumentException("extendInfo");

            UserId = userId;
            SessionId = sessionId;
            UnconfirmedLogin = unconfirmedLogin;
            BackUrlInfo = backUrlInfo;
            ExtendInfo = extendInfo;
        }

        [Obsolete("Не используйте этот конструктор, параметры templateName и useTemplate "
            +
            "ни на что не влияют и будут скоро удалены. "
            +
            "https://wiki.docs.example/pages/viewpage.action?pageId=148355214")]
        public AuthByEmailRequest(
            string userId, 
            string sessionId, 
            string login,
            string unconfirmedLogin, 
            string backUrlInfo, 
            string templateName, 
            bool useTemplate, 
            string extendInfo,
            string from,
            string reply,
            string subject)
        {
            // Copies its arguments with no checks, so nulls and empty strings pass through.
            UserId = userId;
            SessionId = sessionId;
            Login = login;
            UnconfirmedLogin = unconfirmedLogin;
            BackUrlInfo = backUrlInfo;
            ExtendInfo = extendInfo;
            From = from;
            Reply = reply;
            Subject = subject;
        }

        /// <summary>
        /// Also unchecked. This overload and the next differ only in count, nine strings against
        /// ten, and that count decides where a call binds.
        /// </summary>
        public AuthByEmailRequest(
            string userId,
            string sessionId,
            string login,
            string unconfirmedLogin,
            string backUrlInfo,
            string extendInfo,
            string from,
            string reply,
            string subject)
        {
            UserId = userId;
            SessionId = sessionId;
            Login = login;
            UnconfirmedLogin = unconfirmedLogin;
            BackUrlInfo = backUrlInfo;
            ExtendInfo = extendInfo;
            From = from;
            Reply = reply;
            Subject = subject;
        }

        public AuthByEmailRequest(
            string userId,
            string sessionId,
            string login,
            string unconfirmedLogin,
            string backUrlInfo,
            string extendInfo,
            string spamChannelId,
            string spamTemplateId,
            string reply,
            string subject)
        {
            UserId = userId;
            SessionId = sessionId;
            Login = login;
            UnconfirmedLogin = unconfirmedLogin;
            BackUrlInfo = backUrlInfo;
            ExtendInfo = extendInfo;
            // spamChannelId lands in ChannelId, and From stays null on this path. The nine-string
            // form does the reverse: it sets From and leaves ChannelId and SpamTemplateId null.
            ChannelId = spamChannelId;
            SpamTemplateId = spamTemplateId;
            Reply = reply;
            Subject = subject;
        }

        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();

        public string UserId { get; set; }

        public string SessionId { get; set; }

        public string Login { get; set; }

        public string UnconfirmedLogin { get; set; }

        public string BackUrlInfo { get; set; }

        public string ExtendInfo { get; set; }

        public string ChannelId { get; set; }

        public string SpamTemplateId { get; set; }

        /// <summary>
        /// No constructor fills this or LinkTTL below; both are set only after construction.
        /// </summary>
        public Dictionary<string, object> SpamTemplateVariables { get; set; }

        public string From { get; set; }

        public string Reply { get; set; }

        public string Subject { get; set; }

        public TimeSpan? LinkTTL { get; set; }

        /// <summary>
        /// Unlike the read-only forms on the other requests, this one also writes through to
        /// UserRequestContext.IpAddress.
        /// </summary>
        [Obsolete("Use AuthByEmailRequest.UserRequestContext.IpAddress")]
        public string IpAddress { 
            get => this.UserRequestContext.IpAddress; 
            set => this.UserRequestContext.IpAddress = value; 
        }
        public string PartialFactorToken { get; set; }
    }

    public class AuthByPasskeyRequest
    {
        /// <summary>
        /// No check: the address goes into the context as given, null included.
        /// </summary>
        public AuthByPasskeyRequest(string ipAddress)
        {
            UserRequestContext.IpAddress = ipAddress;
        }

        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();
    }

    public class AuthByPassRequest
    {
        public AuthByPassRequest(string login, string password)
        {
            // Null and empty values alike raise ArgumentNullException here, where the other
            // requests raise ArgumentException for empty strings.
            if (String.IsNullOrEmpty(login)) throw new ArgumentNullException("login");
            if (String.IsNullOrEmpty(password)) throw new ArgumentNullException("password");

            Login = login;
            Password = password;
        }

        public AuthByPassRequest(string login, string password, string ipAddress)
        {
            if (String.IsNullOrEmpty(login)) throw new ArgumentNullException("login");
            if (String.IsNullOrEmpty(password)) throw new ArgumentNullException("password");
            if (String.IsNullOrEmpty(ipAddress)) throw new ArgumentNullException("ipAddress");

            Login = login;
            Password = password;
            UserRequestContext.IpAddress = ipAddress;
        }

        /// <summary>
        /// ipAddress is not checked in this form, so null reaches the context as is. Login,
        /// password and sessionId must all be non-empty.
        /// </summary>
        public AuthByPassRequest(string login, string password, string ipAddress, string sessionId)
        {
            if (String.IsNullOrEmpty(login)) throw new ArgumentNullException("login");
            if (String.IsNullOrEmpty(password)) throw new ArgumentNullException("password");
            if (String.IsNullOrEmpty(sessionId)) throw new ArgumentNullException("sessionId");

            Login = login;
            Password = password;
            UserRequestContext.IpAddress = ipAddress;
            SessionId = sessionId;
        }

        public UserRequestContext UserRequestContext { get; set; } = new UserRequestContext();

        public string Login { get; }

        public string Password { get; }

        public string SessionId { get; }

        public string BypassToken { get; set; }

        public string PartialFactorToken { get; set; }
        [Obsolete("Use AuthByPassRequest.UserRequestContext.IpAddress")]
        public string IpAddress => this.UserRequestContext.IpAddress;

        /// <summary>
        /// Reads and writes the context's NgToken, so both names hold one value.
        /// </summary>
        [Obsolete("Use AuthByPassRequest.UserRequestContext.NgToken")]
        public string NgToken { 
            get => this.UserRequestContext.NgToken; 
            set => this.UserRequestContext.NgToken = value; 
        }

        public bool? RememberSecondFactor { get; set; }

    }
}
