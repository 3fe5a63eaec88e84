/*
 * Mutable width and height pair; Create sets both without checking sign or range.
 */
namespace TelnoVik.Talk.Common.Data.Media;

public class MediaSize
{
    public int Width { get; set; }
    public int Height { get; set; }

    public static MediaSize Create(int width, int height)
    {
        return new MediaSize { Width = width, Height = height };
    }
}
