/*
 * Endpoint address and API key for the image-processing service, both optional.
 */
namespace TelnoVik.Talk.Client.ImageProcessing.Configuration;

public class ImageProcessingServiceConfiguration
{
    public Uri? ServiceUrl { get; init; }
    public string? ApiKey { get; init; }
}
