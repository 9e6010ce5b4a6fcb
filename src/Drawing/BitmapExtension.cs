/*
 * Image helpers on GDI+ bitmaps whose bitmap results are new bitmaps, with the input's pixels
 * never written. Gray and Invert draw the source through a color matrix onto a blank bitmap of the
 * same size and format. Binarizate runs Gray and then thresholds that copy's locked bytes in
 * place. Trim walks inward from the chosen edges while whole rows or columns match a color, then
 * clones the rectangle that is left.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace System.Drawing
{
    /// <summary>
    /// 位图扩展
    /// </summary>
    public static class BitmapExtension
    {
        #region 方法

        /// <summary>
        /// 转换为灰度图。
        /// </summary>
        /// <param name="bitmap">位图。</param>
        public static Bitmap Gray(this Bitmap bitmap)
        {
            var attributes = new ImageAttributes();

            // GDI+ multiplies each pixel's (R, G, B, A, 1) row by this matrix, so every color
            // channel becomes 0.299R + 0.587G + 0.114B and alpha passes through; the weights add
            // up to 1, so white stays white.
            attributes.SetColorMatrix(new ColorMatrix(new float[][]
            {
                new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
                new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
                new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
                new float[] { 0,      0,      0,      1, 0 },
                new float[] { 0,      0,      0,      0, 0 }
            }));

            // Graphics.FromImage does not accept indexed pixel formats, so the source format must
            // be a non-indexed one.
            var clone = new Bitmap(bitmap.Width, bitmap.Height, bitmap.PixelFormat);
 
            using (var g = Graphics.FromImage(clone))
            {
                // The white fill means transparent or partly transparent source pixels are blended
                // over white rather than over an empty background.
                g.FillRectangle(Brushes.White, 0, 0, clone.Width, clone.Height);
                g.DrawImage(bitmap, bitmap.GetBounds(), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
            attributes.Dispose();

            return clone;
        }

        /// <summary>
        /// 转换为二值图。
        /// </summary>
        /// <param name="bitmap">位图。</param>
        /// <param name="threshold">阈值。</param>
        public static Bitmap Binarizate(this Bitmap bitmap, byte threshold)
        {
            var gray = bitmap.Gray();
            var data = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height), ImageLockMode.ReadWrite, gray.PixelFormat);

            unsafe
            {
                var scan = (byte*) data.Scan0;

                // Every byte in Stride * Height is thresholded, including any alpha and row
                // padding bytes; because Gray made the color channels equal, each pixel ends up
                // black or white. With threshold 128, a byte of 127 becomes 0 and 128 becomes 255.
                for (var i = data.Stride * data.Height - 1; i >= 0; --i)
                {
                    scan[i] = (byte) (scan[i] >= threshold ? 255 : 0);
                }
            }

            gray.UnlockBits(data);

            return gray;
        }

        /// <summary>
        /// 反相。
        /// </summary>
        /// <param name="bitmap">位图。</param>
        public static Bitmap Invert(this Bitmap bitmap)
        {
            var attributes = new ImageAttributes();

            // Channels are scaled to 0..1 here: the -1 diagonal negates R, G and B and the last
            // row adds 1, so each becomes 1 - c, for example 200 of 255 turning into 55; alpha is
            // copied unchanged.
            attributes.SetColorMatrix(new ColorMatrix(new float[][]
            {
                new float[] { -1,  0,  0, 0, 0 },
                new float[] {  0, -1,  0, 0, 0 },
                new float[] {  0,  0, -1, 0, 0 },
                new float[] {  0,  0,  0, 1, 0 },
                new float[] {  1,  1,  1, 0, 0 }
            }));

            var clone = new Bitmap(bitmap.Width, bitmap.Height, bitmap.PixelFormat);

            using (var g = Graphics.FromImage(clone))
            {
                g.DrawImage(bitmap, bitmap.GetBounds(), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
            attributes.Dispose();

            return clone;
        }

        /// <summary>
        /// 裁切。
        /// </summary>
        /// <param name="bitmap">位图。</param>
        /// <param name="color">颜色。</param>
        /// <param name="mode">模式。</param>
        public static Bitmap Trim(this Bitmap bitmap, Color color, BitmapTrimMode mode)
        {
            // Bytes per pixel; formats under 24 bits give 0, 1 or 2 and are rejected, since the
            // comparisons below read three color bytes per pixel.
            var bpp = Image.GetPixelFormatSize(bitmap.PixelFormat) / 8;

            if (bpp < 3)
            {
                throw new NotSupportedException("Bitmap pixel format was less than 24 bits.");
            }

            var bounds = bitmap.GetBounds();
            var data = bitmap.LockBits(bounds, ImageLockMode.ReadWrite, bitmap.PixelFormat);

            unsafe
            {
                var scan = (byte*) data.Scan0;

                if (mode.HasFlag(BitmapTrimMode.Top))
                {
                    for (var y = 0; y < data.Height; ++y)
                    {
                        var x = 0;

                        for (; x < data.Width; ++x)
                        {
                            // Rows are addressed by Stride because GDI+ may pad each row; inside a
                            // pixel the bytes run blue, green, red, alpha, which is why B is
                            // compared at offset 0.
                            var index = y * data.Stride + x * bpp;

                            // Alpha is compared only for four-byte pixels when the trim color is
                            // fully transparent; otherwise the three color bytes alone decide a
                            // match.
                            if (bpp >= 4 && color.A == 0 && scan[index + 3] != color.A) break;
                            if (scan[index + 0] != color.B) break;
                            if (scan[index + 1] != color.G) break;
                            if (scan[index + 2] != color.R) break;
                        }

                        // A row with any non-matching pixel ends the top scan, and each fully
                        // matching row moves the top edge down. Example: a 10x10 image whose first
                        // two rows are all the trim color leaves bounds at Y = 2, Height = 8.
                        if (x < data.Width) break;

                        ++bounds.Y;
                        --bounds.Height;
                    }
                }

                if (mode.HasFlag(BitmapTrimMode.Right))
                {
                    // The right, bottom and left scans each cover the full locked area, not the
                    // bounds already trimmed, and only shrink Width or Height, moving X as well
                    // for the left edge.
                    for (var x = data.Width - 1; x >= 0; --x)
                    {
                        var y = 0;

                        for (; y < data.Height; ++y)
                        {
                            var index = y * data.Stride + x * bpp;

                            if (bpp >= 4 && color.A == 0 && scan[index + 3] != color.A) break;
                            if (scan[index + 0] != color.B) break;
                            if (scan[index + 1] != color.G) break;
                            if (scan[index + 2] != color.R) break;
                        }

                        if (y < data.Height) break;

                        --bounds.Width;
                    }
                }

                if (mode.HasFlag(BitmapTrimMode.Bottom))
                {
                    for (var y = data.Height - 1; y >= 0; --y)
                    {
                        var x = 0;

                        for (; x < data.Width; ++x)
                        {
                            var index = y * data.Stride + x * bpp;

                            if (bpp >= 4 && color.A == 0 && scan[index + 3] != color.A) break;
                            if (scan[index + 0] != color.B) break;
                            if (scan[index + 1] != color.G) break;
                            if (scan[index + 2] != color.R) break;
                        }

                        if (x < data.Width) break;

                        --bounds.Height;
                    }
                }

                if (mode.HasFlag(BitmapTrimMode.Left))
                {
                    for (var x = 0; x < data.Width; ++x)
                    {
                        var y = 0;

                        for (; y < data.Height; ++y)
                        {
                            var index = y * data.Stride + x * bpp;

                            if (bpp >= 4 && color.A == 0 && scan[index + 3] != color.A) break;
                            if (scan[index + 0] != color.B) break;
                            if (scan[index + 1] != color.G) break;
                            if (scan[index + 2] != color.R) break;
                        }

                        if (y < data.Height) break;

                        ++bounds.X;
                        --bounds.Width;
                    }
                }
            }

            bitmap.UnlockBits(data);

            // The bits are unlocked before Clone, which copies just the remaining bounds into a
            // new bitmap in the same pixel format.
            return bitmap.Clone(bounds, bitmap.PixelFormat);
        }

        /// <summary>
        /// 重格式化。
        /// </summary>
        /// <param name="bitmap">位图。</param>
        /// <param name="format">像素格式。</param>
        public static Bitmap Reformat(this Bitmap bitmap, PixelFormat format)
        {
            // An equal format still returns a copy, so the caller gets a bitmap it can dispose
            // apart from the source.
            if (bitmap.PixelFormat == format)
            {
                return (Bitmap) bitmap.Clone();
            }

            var clone = new Bitmap(bitmap.Width, bitmap.Height, format);

            using (var g = Graphics.FromImage(clone))
            {
                // Drawing into an explicit destination rectangle of the same pixel size keeps
                // pixels one to one even when the two bitmaps have different resolutions.
                g.DrawImage(bitmap, new Rectangle(0, 0, clone.Width, clone.Height));
            }

            return clone;
        }

        /// <summary>
        /// 转换为字节数组。
        /// </summary>
        /// <param name="bitmap">位图。</param>
        /// <param name="format">图像格式。</param>
        public static byte[] ToByteArray(this Bitmap bitmap, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                // Save encodes the whole bitmap in the requested format, and ToArray copies the
                // contents out before the stream is disposed.
                bitmap.Save(stream, format);

                return stream.ToArray();
            }
        }

        #endregion
    }
}
