/*
 * Starts a request builder for one HTTP verb per method. Each takes a non-null path and an accept
 * argument that carries no annotation.
 */
using JetBrains.Annotations;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    [PublicAPI]
    public interface IApiRequestBuilderFactory
    {
        [NotNull]
        IApiRequestBuilder CreateGet([NotNull] string path, string accept);

        [NotNull]
        IApiRequestBuilder CreatePost([NotNull] string path, string accept);

        [NotNull]
        IApiRequestBuilder CreatePut([NotNull] string path, string accept);

        [NotNull]
        IApiRequestBuilder CreatePatch([NotNull] string path, string accept);

        [NotNull]
        IApiRequestBuilder CreateDelete([NotNull] string path, string accept);
    }
}
