/*
 * Lists image formats, of which only Jpg is defined.
 */
namespace TelnoVik.Talk.MiroExporter.Utilities;

internal enum ImageFormat
{
    Jpg,
}
