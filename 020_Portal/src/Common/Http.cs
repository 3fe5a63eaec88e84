/*
 * HTTP method names as string constants. HttpMethods and WebRequestMethods alias subsets of Http,
 * so each value is defined once; HttpMethods.Put, for example, equals "PUT".
 */
namespace Portal.Common
{
    internal static class Http
    {
        public const string Get = "GET";
        public const string Post = "POST";
        public const string Put = "PUT";
        public const string Patch = "PATCH";
        public const string Delete = "DELETE";
    }

    internal static class HttpMethods
    {
        public const string Get = Http.Get;
        public const string Post = Http.Post;
        public const string Put = Http.Put;
    }

    internal static class WebRequestMethods
    {
        public const string Get = Http.Get;
        public const string Post = Http.Post;
    }
}
