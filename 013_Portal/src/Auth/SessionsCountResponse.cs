/*
 * Internal response holding an integer session Count.
 */
namespace Portal.Auth
{
    internal class SessionsCountResponse
    {
        public int Count { get; set; }
    }
}
