/*
 * Internal response holding one settable Key string.
 */
namespace Portal.Auth
{
    internal class AuthByTrusterResponse
    {
        public string Key { get; set; }
    }
}
