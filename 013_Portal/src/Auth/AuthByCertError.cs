namespace Portal.Auth
{
    /// <summary>
    /// The numeric code in a certificate sign-in error body.
    /// </summary>
    public enum AuthByCertError
    {
        UntrustedHeuristic = 400,
        UntrustedCertificate = 403,
        UserNotFound = 404
    }
}
