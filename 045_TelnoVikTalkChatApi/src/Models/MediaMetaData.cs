/*
 * Plain width and height pair for media, both integers defaulting to zero.
 */
namespace TelnoVik.Talk.Chat.Api.Models;

public class MediaMetaData
{
    public int Width { get; set; }

    public int Height { get; set; }
}
