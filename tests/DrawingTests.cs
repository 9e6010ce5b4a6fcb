/*
 * Exercises the Bitmap helpers on a white 10 x 8 image with a 4 x 3 red block. The tests cover
 * gray conversion, thresholding, inversion, trimming of chosen sides, pixel-format change, PNG
 * encoding and bounds. Every expected color is derived from pure red and pure white.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

public class DrawingTests
{
    // A white 32bpp bitmap of 10 x 8 with a dark block from (2, 3) to (5, 5).
    static Bitmap Framed()
    {
        var bitmap = new Bitmap(10, 8, PixelFormat.Format32bppArgb);
        using (var g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            // FillRectangle takes width and height, so the block spans x 2 to 5 and y 3 to 5.
            g.FillRectangle(Brushes.Red, 2, 3, 4, 3);
        }
        return bitmap;
    }

    static void AssertRgb(int r, int g, int b, Color color)
    {
        Assert.Equal(new[] { r, g, b }, new int[] { color.R, color.G, color.B });
    }

    [Fact]
    public void GrayBinarizateAndInvert()
    {
        var bitmap = Framed();
        var gray = bitmap.Gray();
        // Pure red becomes gray 76, equal to 0.299 × 255 = 76.2 with the fraction dropped.
        AssertRgb(76, 76, 76, gray.GetPixel(2, 3));
        AssertRgb(255, 255, 255, gray.GetPixel(0, 0));

        var binary = bitmap.Binarizate(128);
        AssertRgb(0, 0, 0, binary.GetPixel(2, 3));
        AssertRgb(255, 255, 255, binary.GetPixel(0, 0));
        // At threshold 76 the red pixel's gray of 76 turns white, so a level equal to the
        // threshold does not count as dark.
        AssertRgb(255, 255, 255, bitmap.Binarizate(76).GetPixel(2, 3));

        bitmap.SetPixel(0, 0, Color.FromArgb(100, 150, 200));
        var inverted = bitmap.Invert();
        // Each channel becomes 255 minus itself: (100, 150, 200) gives (155, 105, 55).
        AssertRgb(155, 105, 55, inverted.GetPixel(0, 0));
        AssertRgb(0, 255, 255, inverted.GetPixel(2, 3));
    }

    [Fact]
    public void TrimsTheChosenSides()
    {
        var all = Framed().Trim(Color.White, BitmapTrimMode.All);
        Assert.Equal(new Size(4, 3), all.Size);
        AssertRgb(255, 0, 0, all.GetPixel(0, 0));

        // Trimming only the top removes rows 0 to 2, leaving height 5; trimming only the right
        // removes columns 6 to 9, leaving width 6.
        Assert.Equal(new Size(10, 5), Framed().Trim(Color.White, BitmapTrimMode.Top).Size);
        Assert.Equal(new Size(6, 8), Framed().Trim(Color.White, BitmapTrimMode.Right).Size);

        var low = new Bitmap(4, 4, PixelFormat.Format16bppRgb565);
        // A 16-bit 565 bitmap is not a format Trim handles, so it must throw.
        Assert.Throws<NotSupportedException>(() => low.Trim(Color.White, BitmapTrimMode.All));
    }

    [Fact]
    public void ReformatsAndEncodes()
    {
        var bitmap = Framed().Reformat(PixelFormat.Format24bppRgb);
        Assert.Equal(PixelFormat.Format24bppRgb, bitmap.PixelFormat);
        AssertRgb(255, 0, 0, bitmap.GetPixel(2, 3));

        var png = bitmap.ToByteArray(ImageFormat.Png);
        using (var decoded = new Bitmap(new MemoryStream(png)))
        {
            Assert.Equal(new Size(10, 8), decoded.Size);
            // (5, 5) is the block's last pixel and (6, 5) the white one beside it, so the edge
            // survives PNG encoding.
            AssertRgb(255, 0, 0, decoded.GetPixel(5, 5));
            AssertRgb(255, 255, 255, decoded.GetPixel(6, 5));
        }
    }

    [Fact]
    public void Bounds()
    {
        Assert.Equal(new Rectangle(0, 0, 10, 8), ((Image) Framed()).GetBounds());
        // Bounds include the extreme points: x from 2 to 5 gives width 4, and y from 1 to 5 gives
        // height 5.
        Assert.Equal(new Rectangle(2, 1, 4, 5), new[] { new Point(2, 3), new Point(5, 1), new Point(4, 5) }.GetBounds());
    }
}
