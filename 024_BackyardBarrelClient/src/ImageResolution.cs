/*
 * Immutable pixel width and height, built from image metadata.
 */
namespace Backyard.Barrel.Client
{
    public class ImageResolution
    {
        public ImageResolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }
}
