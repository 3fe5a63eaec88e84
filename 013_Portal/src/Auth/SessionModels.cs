/*
 * Plain data shapes for sign-in and session handling: a user's last logon, multi-factor
 * requirements, passkey payloads, session state and the client attributes of a request. Nearly all
 * types are bags of settable members with no logic of their own. SessionStateWithRequisites layers
 * a requisite dictionary on top of SessionState. SessionTypeBaseRequisiteValues is the one type
 * that computes something: it gathers its tagged constants by reflection once, when the class is
 * first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Portal.Auth;
using Portal.Common;
using Portal.Requisites;

namespace Portal.Auth
{
    public class CredentialGuardInfo
    {
        /// <summary>
        /// Left unset, this is DateTime.MinValue, the default of the struct.
        /// </summary>
        public DateTime BanEndedAt { get; set; }
    }

    public class LastLogonInfo
    {
        public Guid UserId;
        public AuthModes AuthModes;
        public string CertThumbprint;
        public string Login;
        public string Phone;
        public string Email;
        public string IPAddress;
        public long? CreationDate;
        public string CreatedByService;
    }

    public class MultiFactorRequirements
    {
        /// <summary>
        /// A new instance requires nothing and has an empty, non-null factor list, so callers can
        /// add factors without a null check.
        /// </summary>
        public bool Required { get; set; } = false;

        public List<RequiredFactor> RequiredFactors { get; set; } = new List<RequiredFactor>();

        public string PartialFactorToken { get; set; }
    }

    public class PasskeyId
    {
        public PasskeyId(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Whatever string the constructor received is kept, null included; it is never validated.
        /// </summary>
        [CanBeNull]
        public string Id { get; }
    }

    public class PasskeyResponse
    {
        public string AuthenticatorData { get; set; }

        public string Signature { get; set; }

        public string ClientDataJson { get; set; }

        public string UserHandle { get; set; }
    }

    // https://w3c.github.io/webauthn/#dictdef-publickeycredentialdescriptor
    public class PublicKeyCredentialDescriptor
    {
        public string Type { get; set; }
        public string PasskeyId { get; set; }
        public string[] Transports { get; set; }
    }

    public class RequiredFactor
    {
        public AuthModes Factor { get; set; }
        public string IdentityValue { get; set; }
    }

    public class SessionState
    {
        public string SessionId { get; set; }
        public Guid UserId { get; set; }
        public AuthModes AuthModes { get; set; }
        public PasswordStrengthLevel PasswordStrengthLevel { get; set; }
        public string CertThumbprint { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Login { get; set; }
        public string PasskeyId { get; set; }
        public string IpAddress { get; set; }
        public long CreationDate { get; set; }
        public string ExtendInfo { get; set; }
        public DataModel.CerberusV2.IdentityType IdentityType { get; set; }
        public int FactorTypesProvided { get; set; }
        public string AuthProvider { get; set; }
        public Guid PublicSessionId { get; set; }
        public Guid? WorkplaceId { get; set; }
    }

    public class SessionStateRequisites : RequisitesBase
    {
        public SessionStateRequisites()
        {
        }

        /// <summary>
        /// Hands the dictionary straight to RequisitesBase, while the parameterless form above
        /// calls the base constructor without one.
        /// </summary>
        public SessionStateRequisites(IDictionary<string, string> dictionary)
            : base(dictionary)
        {
        }
    }

    public class SessionStateWithRequisites : SessionState
    {
        public SessionStateRequisites Requisites { get; set; }
    }

    public static class SessionTypeBaseRequisiteValues
    {
        [SessionType]
        public const string Access = "access";

        /// <summary>
        /// Filled once during static initialization, so the reflection runs only once. GetAllValues
        /// hands back this same array on every call.
        /// </summary>
        private static readonly string[] Values = InternalGetAllValues().ToArray();

        private static IEnumerable<string> InternalGetAllValues()
        {
            var type = typeof(SessionTypeBaseRequisiteValues);

            // GetRawConstantValue below works only on literal fields, so the IsLiteral filter
            // keeps static readonly strings out. A public const string without [SessionType] is
            // skipped as well. With Access the only tagged const, the result is the single value
            // "access".
            var fields =
                type.GetFields()
                    .Where(f => f.GetCustomAttribute(typeof(SessionTypeAttribute)) != null)
                    .Where(f => f.FieldType == typeof(string))
                    .Where(f => f.IsPublic && f.IsStatic && f.IsLiteral);

            return fields.Select(f => (string)f.GetRawConstantValue());
        }

        public static IEnumerable<string> GetAllValues() => Values;
    }

    public class UserRequestContext
    {
        public string NgToken { get; set; }

        private string _ipAddress;
        /// <summary>
        /// Backed by a plain field with no check, so null or any text is stored as given.
        /// </summary>
        public string IpAddress 
        {
            get => _ipAddress;
            set
            {
                _ipAddress = value;
            }
        }
        public string XCity { get; set; }
        public string WorkplaceCookie { get; set; }
        public string DeviceCookie { get; set; }
        public string UserAgent { get; set; }
        public string KonturFingerprint { get; set; }

        public string XAttributes { get; set; }
        public string XDeviceId { get; set; }
    }
}
