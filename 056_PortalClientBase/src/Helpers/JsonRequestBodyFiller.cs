/*
 * Fills request bodies through the shared JSON serializer instance, so no serializer needs to be
 * injected.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    public class JsonRequestBodyFiller : IRequestBodyFiller
    {
        public Request FillRequestBody(Request request, object content) =>
            JsonContentSerializer.Instance.FillRequestBody(request, content);
    }
}
