/*
 * Describes a constraints check for a session-identified subject and provides a fluent builder for
 * it. The builder accumulates the constraints, and Build then wraps them together with the
 * subject. Create hands out a fresh builder whose allowed auth mode list starts empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Portal.DataModel.Cerberus;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте " + nameof(CerberusV2_1) + "." + nameof(CheckConstraintsRequest))]
    public class CheckConstraintsRequest
    {
        [JsonConstructor]
        internal CheckConstraintsRequest(AuthSidIdentity subjectIdentity, AuthModeConstraints authConstraints)
        {
            SubjectIdentity = subjectIdentity;
            AuthConstraints = authConstraints;
        }

        public AuthSidIdentity SubjectIdentity { get; }

        public AuthModeConstraints AuthConstraints { get; }

        public static CheckConstraintsRequestBuilder Create(AuthSidIdentity subject) => new CheckConstraintsRequestBuilder(subject);
    }

    public class CheckConstraintsRequestBuilder
    {
        private readonly AuthSidIdentity subject;
        /// <summary>
        /// Each builder has one constraints instance. Build passes this same instance rather than a
        /// copy, so calling the builder after Build also changes requests that were already built.
        /// </summary>
        private AuthModeConstraints constants;

        internal CheckConstraintsRequestBuilder(AuthSidIdentity subject)
        {
            this.subject = subject;

            // Allowed starts as an empty list so that both WithAuthMode overloads can append
            // without a null check.
            constants = new AuthModeConstraints
            {
                Allowed = new List<CerberusAuthModes>()
            };
        }

        public CheckConstraintsRequestBuilder WithSecondFactor(bool requiredSecondFactor = true)
        {
            constants.RequiredSecondFactor = requiredSecondFactor;
            return this;
        }

        public CheckConstraintsRequestBuilder WithAuthMode(IEnumerable<CerberusAuthModes> authModes)
        {
            // Appends rather than replaces: calling WithAuthMode twice keeps the modes from both
            // calls, duplicates included.
            constants.Allowed.AddRange(authModes);
            return this;
        }

        public CheckConstraintsRequestBuilder WithAuthMode(CerberusAuthModes authMode)
        {
            constants.Allowed.Add(authMode);
            return this;
        }

        public CheckConstraintsRequestBuilder WithPasswordStrength(Portal.Auth.PasswordStrengthLevel passwordStrength)
        {
            constants.RequiredPasswordStrength = passwordStrength;
            return this;
        }

        public CheckConstraintsRequest Build() => new CheckConstraintsRequest(subject, constants);
    }
}
