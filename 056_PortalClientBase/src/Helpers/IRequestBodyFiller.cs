/*
 * Returns a Request whose body is filled from the given object.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    public interface IRequestBodyFiller
    {
        Request FillRequestBody(Request request, object content);
    }
}
