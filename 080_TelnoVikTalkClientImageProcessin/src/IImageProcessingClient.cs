/*
 * Contract for the three image-service calls: each takes raw bytes with their content type and
 * returns a nullable result.
 */
using TelnoVik.Talk.Client.ImageProcessing.Model;

namespace TelnoVik.Talk.Client.ImageProcessing;

public interface IImageProcessingClient
{
    Task<FaceFinderResult?> FindFace(byte[] imageBytes, string contentType);
    Task<string?> GetThumbHash(byte[] imageBytes, string contentType);
    Task<Stream?> ConvertImage(byte[] imageBytes, string contentType, ImageFormat format);
}
