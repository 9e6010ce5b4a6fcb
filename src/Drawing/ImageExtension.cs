/*
 * Gives an image's full drawing area as a rectangle at the origin, sized to its pixel width and
 * height; the bitmap helpers use it for source and lock rectangles.
 */
using System.Drawing;

namespace System.Drawing
{
    /// <summary>
    /// 图像扩展
    /// </summary>
    public static class ImageExtension
    {
        #region 方法

        /// <summary>
        /// 获取绘制区域。
        /// </summary>
        /// <param name="image">图像。</param>
        public static Rectangle GetBounds(this Image image)
        {
            return new Rectangle(0, 0, image.Width, image.Height);
        }

        #endregion
    }
}
