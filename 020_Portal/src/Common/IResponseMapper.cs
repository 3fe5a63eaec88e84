using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    public interface IResponseMapper<out TResult>
    {
        bool CanMap(Response response);

        TResult Map(Response response);
    }
}
