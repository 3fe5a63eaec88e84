// Stand-in part of the image processing service: the ThumbHash encoding (rgbaToThumbHash of the public algorithm)
// of an unpremultiplied RGBA image of at most 100x100.
namespace ImageProcessingStandIn;

internal static class ThumbHash
{
    public static byte[] Encode(int w, int h, byte[] rgba)
    {
        double avgR = 0, avgG = 0, avgB = 0, avgA = 0;
        for (int i = 0, j = 0; i < w * h; i++, j += 4)
        {
            var alpha = rgba[j + 3] / 255.0;
            avgR += alpha / 255 * rgba[j];
            avgG += alpha / 255 * rgba[j + 1];
            avgB += alpha / 255 * rgba[j + 2];
            avgA += alpha;
        }
        if (avgA > 0)
        {
            avgR /= avgA;
            avgG /= avgA;
            avgB /= avgA;
        }

        var hasAlpha = avgA < w * h;
        var lLimit = hasAlpha ? 5 : 7;
        var lx = Math.Max(1, Round(lLimit * w / (double)Math.Max(w, h)));
        var ly = Math.Max(1, Round(lLimit * h / (double)Math.Max(w, h)));
        var l = new double[w * h];
        var p = new double[w * h];
        var q = new double[w * h];
        var a = new double[w * h];
        for (int i = 0, j = 0; i < w * h; i++, j += 4)
        {
            var alpha = rgba[j + 3] / 255.0;
            var r = avgR * (1 - alpha) + alpha / 255 * rgba[j];
            var g = avgG * (1 - alpha) + alpha / 255 * rgba[j + 1];
            var b = avgB * (1 - alpha) + alpha / 255 * rgba[j + 2];
            l[i] = (r + g + b) / 3;
            p[i] = (r + g) / 2 - b;
            q[i] = r - g;
            a[i] = alpha;
        }

        (double Dc, List<double> Ac, double Scale) EncodeChannel(double[] channel, int nx, int ny)
        {
            double dc = 0, scale = 0;
            var ac = new List<double>();
            var fx = new double[w];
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
                    f /= w * h;
                    if (cx > 0 || cy > 0)
                    {
                        ac.Add(f);
                        scale = Math.Max(scale, Math.Abs(f));
                    }
                    else
                        dc = f;
                }
            if (scale > 0)
                for (var i = 0; i < ac.Count; i++)
                    ac[i] = 0.5 + 0.5 / scale * ac[i];
            return (dc, ac, scale);
        }

        var (lDc, lAc, lScale) = EncodeChannel(l, Math.Max(3, lx), Math.Max(3, ly));
        var (pDc, pAc, pScale) = EncodeChannel(p, 3, 3);
        var (qDc, qAc, qScale) = EncodeChannel(q, 3, 3);
        var (aDc, aAc, aScale) = hasAlpha ? EncodeChannel(a, 5, 5) : (0, [], 0);

        var isLandscape = w > h;
        var header24 = Round(63 * lDc) | (Round(31.5 + 31.5 * pDc) << 6) | (Round(31.5 + 31.5 * qDc) << 12) | (Round(31 * lScale) << 18) | ((hasAlpha ? 1 : 0) << 23);
        var header16 = (isLandscape ? ly : lx) | (Round(63 * pScale) << 3) | (Round(63 * qScale) << 9) | ((isLandscape ? 1 : 0) << 15);
        var hash = new List<byte> { (byte)header24, (byte)(header24 >> 8), (byte)(header24 >> 16), (byte)header16, (byte)(header16 >> 8) };
        if (hasAlpha)
            hash.Add((byte)(Round(15 * aDc) | (Round(15 * aScale) << 4)));

        var acStart = hash.Count;
        var acIndex = 0;
        foreach (var ac in hasAlpha ? new[] { lAc, pAc, qAc, aAc } : new[] { lAc, pAc, qAc })
            foreach (var f in ac)
            {
                if (acStart + (acIndex >> 1) == hash.Count)
                    hash.Add(0);
                hash[acStart + (acIndex >> 1)] |= (byte)(Round(15 * f) << ((acIndex++ & 1) << 2));
            }
        return hash.ToArray();
    }

    /// <summary>Rounds half up, as JavaScript's Math.round does in the reference encoder.</summary>
    private static int Round(double value) => (int)Math.Floor(value + 0.5);
}
