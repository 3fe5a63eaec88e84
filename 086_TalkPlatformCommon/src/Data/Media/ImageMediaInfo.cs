/*
 * Carries an image's file path and size. Both start filled, with an empty path and a new
 * MediaSize, so neither is null after the default constructor.
 */
using System.Diagnostics.CodeAnalysis;
using TelnoVik.Talk.Common.Data.Media;

namespace Talk.Platform.Common.Data.Media {
    
    [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
    public class ImageMediaInfo {
        
        public string FilePath { get; set; } = string.Empty;
        public MediaSize Size { get; set; } = new();

        public ImageMediaInfo() {
        }

        private ImageMediaInfo(string filePath, MediaSize size) {
            FilePath = filePath;
            Size = size;
        }

        /// <summary>
        /// Factory over the private constructor; the values are stored as given, null included.
        /// </summary>
        public static ImageMediaInfo Create(string filePath, MediaSize size) {
            return new ImageMediaInfo(filePath, size);
        }
        
        public static ImageMediaInfo CreateDefault() {
            return new ImageMediaInfo();
        }
    }
}
