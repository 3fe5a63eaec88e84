/*
 * Adapts an injected content serializer to the body filler interface by delegating to the
 * serializer's FillRequestBody extension. This lets callers pick the serializer instead of using
 * the shared JSON one.
 */
using Kontur.Api.Client.Vostok.Extensions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    internal class RequestBodyFiller : IRequestBodyFiller
    {
        private readonly IContentSerializer contentSerializer;

        public RequestBodyFiller(IContentSerializer contentSerializer)
        {
            this.contentSerializer = contentSerializer;
        }

        public Request FillRequestBody(Request request, object content) => 
            contentSerializer.FillRequestBody(request, content);
    }
}
