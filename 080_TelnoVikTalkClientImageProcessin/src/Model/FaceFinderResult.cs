/*
 * Face-finding reply: width, height and an optional FaceRectangle, which callers must null-check.
 */
namespace TelnoVik.Talk.Client.ImageProcessing.Model;

public class FaceFinderResult
{
    public int Width { get; init; }
    public int Height { get; init; }
    public FaceRectangle? Face { get; init; }
}

public record FaceRectangle(int X, int Y, int Width, int Height);
