/*
 * Holds a validated crop rectangle for uploads and the result returned by downloads.
 */
namespace Backyard.Barrel.Client
{
    using System;
    using System.IO;
    using System.Net.Http;
    
    public class Rect
    {
        private Rect(int top, int left, int height, int width)
        {
            Top = top;
            Left = left;
            Height = height;
            Width = width;
        }

        public int Top                  { get; }
        public int Left                 { get; }
        public int Height               { get; }
        public int Width                { get; }
        
        /// <summary>
        /// The private constructor forces creation through here. Top and Left may be 0, while
        /// Height and Width must be at least 1; otherwise ArgumentOutOfRangeException names the bad
        /// argument.
        /// </summary>
        public static Rect Create(int top, int left, int height, int width)
        {
            if (top < 0)
                throw new ArgumentOutOfRangeException(nameof(top));
            
            if (left < 0)
                throw new ArgumentOutOfRangeException(nameof(left));
            
            if (height <= 0)
                throw new ArgumentOutOfRangeException(nameof(height));
            
            if (width <= 0)
                throw new ArgumentOutOfRangeException(nameof(width));

            return new Rect(top, left, height, width);
        }
    }
    
    public class BarrelDownloadResult
    {
        /// <summary>
        /// Stream and range must be non-null, or ArgumentNullException is thrown; the content type
        /// may be null.
        /// </summary>
        public BarrelDownloadResult(string contentType, Stream stream, ContentRange range)
        {
            Content = stream ?? throw new ArgumentNullException(nameof(stream));
            Range = range ?? throw new ArgumentNullException(nameof(range));
            ContentType = contentType;
        }

        public string ContentType { get; }

        public Stream Content { get; }


        /// <summary>
        /// Filled from Content-Range when the server sent one, otherwise from Content-Length only.
        /// </summary>
        public ContentRange Range { get; }
    }
}
