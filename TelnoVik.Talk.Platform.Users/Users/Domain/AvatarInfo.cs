/*
 * Avatar dimensions, an optional face rectangle within the image and an optional content hash,
 * kept on a user.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

public class AvatarInfo
{
    public int Width { get; set; }
    public int Height { get; set; }
    public FaceRectangle? Face { get; set; }
    public string? ContentHash { get; set; }
}

public class FaceRectangle
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}
