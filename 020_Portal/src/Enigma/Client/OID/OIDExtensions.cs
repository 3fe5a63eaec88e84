/*
 * Maps each supported hash algorithm to its dotted OID string.
 */
using Portal.DataModel.Enigma.Requests;
using System.Collections.Generic;

namespace Portal.Enigma.Client.OID;

internal static class OIDExtensions
{
    private static readonly Dictionary<HashAlgorithm, string> HashAlgorithms = new Dictionary<HashAlgorithm, string>
    {
        [HashAlgorithm.GOST_R3411] = "1.2.643.2.2.9",
        [HashAlgorithm.GOST_R3411_12_256] = "1.2.643.7.1.1.2.2",
        [HashAlgorithm.GOST_R3411_12_512] = "1.2.643.7.1.1.2.3"
    };

    /// <summary>
    /// An enum value missing from the table throws KeyNotFoundException.
    /// </summary>
    public static string ToOid(this HashAlgorithm algorithm) => HashAlgorithms[algorithm];
}
