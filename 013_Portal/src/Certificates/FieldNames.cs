/*
 * String keys under which certificate attributes are stored and filtered, plus fixed groups of
 * those keys; both enumerators are lazy iterators that yield constants in a set order.
 */
using System.Collections.Generic;

namespace Portal.Certificates
{
    public static class FieldNames
    {
        public const string RawData = "raw_data";

        [System.Obsolete("Its typo. Use  Thumbprint instead")]
        public const string Thumbprtint = "thumbprint";

        /// <summary>
        /// Has the same value as Thumbprtint, so either constant names the same field.
        /// </summary>
        public const string Thumbprint = "thumbprint";
        public const string Serial = "serial";
        public const string NotAfter = "not_after";
        public const string NotBefore = "not_before";
        public const string SubjectPrefix = "subject_";
        public const string IssuerPrefix = "issuer_";
        public const string IsCloud = "is_cloud";
        public const string HasCryptoProLicense = "has_cp_license";
        public const string Inn = "inn";
        public const string InnLe = "innle";
        public const string Snils = "snils";

        /// <summary>
        /// Yields not_after and then not_before; both also appear in the primary list.
        /// </summary>
        public static IEnumerable<string> EnumerateDateFieldNames()
        {
            yield return NotAfter;
            yield return NotBefore;
        }

        /// <summary>
        /// Yields the obsolete Thumbprtint constant, but its value equals Thumbprint, so the
        /// sequence is serial, not_after, not_before, is_cloud, thumbprint, has_cp_license.
        /// </summary>
        public static IEnumerable<string> EnumeratePrimaryFieldNames()
        {
            yield return Serial;
            yield return NotAfter;
            yield return NotBefore;
            yield return IsCloud;
            yield return Thumbprtint;
            yield return HasCryptoProLicense;
        }
    }
}
