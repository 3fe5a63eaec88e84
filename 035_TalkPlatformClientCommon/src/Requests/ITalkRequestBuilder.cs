/*
 * Contract for producing a request body as HttpContent through one Build call.
 */
namespace Talk.Platform.Client.Common.Requests;

public interface ITalkRequestBuilder
{
    HttpContent Build();
}
