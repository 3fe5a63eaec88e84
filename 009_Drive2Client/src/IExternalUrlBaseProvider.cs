/*
 * Internal contract with a single method that returns a base URL as a string.
 */
namespace Drive2.Client
{
    internal interface IExternalUrlBaseProvider
    {
        string GetUrlString();
    }
}
