using SkiaSharp;

namespace TelnoVik.Talk.MiroExporter.Utilities;

internal static class ImageUtilities
{
    /// <summary>
    /// Only Jpg is supported; any other format throws. Encoding quality is 90.
    /// </summary>
    internal static byte[] ConvertImage(byte[] imageSource, ImageFormat format)
    {
        using var bitmap = Decode(imageSource);
        using var data = bitmap.Encode(format switch
        {
            ImageFormat.Jpg => SKEncodedImageFormat.Jpeg,
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        }, 90);
        return data.ToArray();
    }

    /// <summary>
    /// Shrinks the image to fit into maxWidth x maxHeight keeping its proportions and returns it as PNG.
    /// </summary>
    internal static byte[] ScaleImage(byte[] imageSource, int maxWidth, int maxHeight)
    {
        using var bitmap = Decode(imageSource);
        // Scale is capped at 1, so images only ever shrink: 400x200 fitted into 100x100 gives a
        // scale of 0.25 and a 100x50 result.
        var scale = Math.Min(1d, Math.Min((double)maxWidth / bitmap.Width, (double)maxHeight / bitmap.Height));
        // Each side is at least 1 pixel, so a 1000x1 strip fitted into 100x100 becomes 100x1
        // instead of zero height.
        var info = new SKImageInfo(Math.Max(1, (int)Math.Round(bitmap.Width * scale)), Math.Max(1, (int)Math.Round(bitmap.Height * scale)), SKColorType.Rgba8888, SKAlphaType.Unpremul);
        using var scaled = bitmap.Resize(info, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));
        using var data = scaled.Encode(SKEncodedImageFormat.Png, 100);
        return data.ToArray();
    }

    /// <summary>
    /// ThumbHash (https://evanw.github.io/thumbhash/) of an image of at most 100x100, in base64.
    /// </summary>
    internal static string GetImageThumbHash(byte[] imageSource)
    {
        using var bitmap = Decode(imageSource);
        int w = bitmap.Width, h = bitmap.Height;
        // The hash visits every pixel for each coefficient, so larger images are refused.
        if (w > 100 || h > 100)
            throw new ArgumentException($"Изображение {w}x{h} больше 100x100");

        return Convert.ToBase64String(RgbaToThumbHash(w, h, bitmap.Bytes));
    }

    private static SKBitmap Decode(byte[] imageSource)
    {
        // A failed codec and a failed decode both throw ArgumentException.
        using var codec = SKCodec.Create(new SKMemoryStream(imageSource)) ?? throw new ArgumentException("Не удалось декодировать изображение");
        // Forces unpremultiplied RGBA 8888, the layout the hash loops read as 4 bytes per pixel.
        var info = codec.Info.WithColorType(SKColorType.Rgba8888).WithAlphaType(SKAlphaType.Unpremul);
        return SKBitmap.Decode(codec, info) ?? throw new ArgumentException("Не удалось декодировать изображение");
    }

    private static byte[] RgbaToThumbHash(int w, int h, byte[] rgba)
    {
        double avgR = 0, avgG = 0, avgB = 0, avgA = 0;
        // Average color weighted by alpha; fully transparent pixels add nothing to it.
        for (int i = 0, j = 0; i < w * h; i++, j += 4)
        {
            var alpha = rgba[j + 3] / 255d;
            avgR += alpha / 255 * rgba[j];
            avgG += alpha / 255 * rgba[j + 1];
            avgB += alpha / 255 * rgba[j + 2];
            avgA += alpha;
        }

        // In an all-transparent image the average stays at zero instead of dividing by zero.
        if (avgA > 0)
        {
            avgR /= avgA;
            avgG /= avgA;
            avgB /= avgA;
        }

        // Any pixel below full opacity leaves the alpha sum short of the pixel count.
        var hasAlpha = avgA < w * h;
        var lLimit = hasAlpha ? 5 : 7;
        // The number of luminance terms per axis follows the aspect ratio: an opaque 100x50 image
        // gives lx 7 and ly 4 (3.5 rounded up).
        var lx = Math.Max(1, Round(lLimit * w / (double)Math.Max(w, h)));
        var ly = Math.Max(1, Round(lLimit * h / (double)Math.Max(w, h)));
        var l = new double[w * h];
        var p = new double[w * h];
        var q = new double[w * h];
        var a = new double[w * h];

        // Composite atop the average color and convert to luminance, yellow-blue, red-green and alpha.
        for (int i = 0, j = 0; i < w * h; i++, j += 4)
        {
            var alpha = rgba[j + 3] / 255d;
            var r = avgR * (1 - alpha) + alpha / 255 * rgba[j];
            var g = avgG * (1 - alpha) + alpha / 255 * rgba[j + 1];
            var b = avgB * (1 - alpha) + alpha / 255 * rgba[j + 2];
            l[i] = (r + g + b) / 3;
            p[i] = (r + g) / 2 - b;
            q[i] = r - g;
            a[i] = alpha;
        }

        // Luminance gets at least 3x3 terms; the color channels get 3x3 and alpha gets 5x5.
        var (lDc, lAc, lScale) = EncodeChannel(l, w, h, Math.Max(3, lx), Math.Max(3, ly));
        var (pDc, pAc, pScale) = EncodeChannel(p, w, h, 3, 3);
        var (qDc, qAc, qScale) = EncodeChannel(q, w, h, 3, 3);
        // Opaque images carry no alpha channel and no alpha header byte.
        var (aDc, aAc, aScale) = hasAlpha ? EncodeChannel(a, w, h, 5, 5) : (0, [], 0);

        var isLandscape = w > h;
        // 24 header bits: lDc 6, pDc 6, qDc 6, lScale 5 and the alpha flag 1, stored as three
        // little-endian bytes.
        var header24 = Round(63 * lDc) | (Round(31.5 + 31.5 * pDc) << 6) | (Round(31.5 + 31.5 * qDc) << 12) | (Round(31 * lScale) << 18) | ((hasAlpha ? 1 : 0) << 23);
        // Only the term count of the shorter side is stored, in 3 bits; the landscape bit tells
        // which side that is.
        var header16 = (isLandscape ? ly : lx) | (Round(63 * pScale) << 3) | (Round(63 * qScale) << 9) | ((isLandscape ? 1 : 0) << 15);
        var acs = hasAlpha ? new[] { lAc, pAc, qAc, aAc } : new[] { lAc, pAc, qAc };
        var acStart = hasAlpha ? 6 : 5;
        // AC values are packed two per byte, rounding up, so 25 values need 13 bytes.
        var hash = new byte[acStart + (acs.Sum(ac => ac.Count) + 1) / 2];
        hash[0] = (byte)header24;
        hash[1] = (byte)(header24 >> 8);
        hash[2] = (byte)(header24 >> 16);
        hash[3] = (byte)header16;
        hash[4] = (byte)(header16 >> 8);
        if (hasAlpha)
            hash[5] = (byte)(Round(15 * aDc) | (Round(15 * aScale) << 4));

        var acIndex = 0;
        foreach (var ac in acs)
        foreach (var f in ac)
        {
            // Each AC value is quantized to 4 bits. Even indexes fill the low nibble and odd
            // indexes the high one.
            hash[acStart + (acIndex >> 1)] |= (byte)(Round(15 * f) << ((acIndex & 1) << 2));
            acIndex++;
        }

        return hash;
    }

    private static (double Dc, List<double> Ac, double Scale) EncodeChannel(double[] channel, int w, int h, int nx, int ny)
    {
        double dc = 0, scale = 0;
        var ac = new List<double>();
        var fx = new double[w];
        // Keeps only the triangle where cx/nx + cy/ny < 1, so 3x3 gives 6 terms: 1 DC and 5 AC.
        for (var cy = 0; cy < ny; cy++)
        for (var cx = 0; cx * ny < nx * (ny - cy); cx++)
        {
            double f = 0;
            for (var x = 0; x < w; x++)
                fx[x] = Math.Cos(Math.PI / w * cx * (x + 0.5));
            for (var y = 0; y < h; y++)
            {
                var fy = Math.Cos(Math.PI / h * cy * (y + 0.5));
                for (var x = 0; x < w; x++)
                    f += channel[x + y * w] * fx[x] * fy;
            }

            // Divided by the pixel count, so DC is the channel mean.
            f /= w * h;
            if (cx > 0 || cy > 0)
            {
                ac.Add(f);
                scale = Math.Max(scale, Math.Abs(f));
            }
            else
            {
                dc = f;
            }
        }

        // AC values are mapped into 0..1 around 0.5. In a flat channel the scale is 0 and the
        // values stay at 0.
        if (scale > 0)
            for (var i = 0; i < ac.Count; i++)
                ac[i] = 0.5 + 0.5 / scale * ac[i];
        return (dc, ac, scale);
    }

    /// <summary>
    /// Rounds halves up, so 2.5 becomes 3 and -2.5 becomes -2, unlike the banker's rounding of
    /// Math.Round.
    /// </summary>
    private static int Round(double value) => (int)Math.Floor(value + 0.5);
}
