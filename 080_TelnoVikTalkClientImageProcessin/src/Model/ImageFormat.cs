/*
 * Target formats for conversion, sent to the service as lowercase names.
 */
namespace TelnoVik.Talk.Client.ImageProcessing.Model;

public enum ImageFormat
{
    Png,
    Jpeg,
    WebP,
}
