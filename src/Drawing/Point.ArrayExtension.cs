/*
 * Computes the smallest rectangle holding every point, both ends inclusive: points (2,3) and (5,4)
 * give X 2, Y 3, Width 4, Height 2; an empty array makes Min throw.
 */
using System.Drawing;
using System.Linq;

namespace System.Drawing
{
    public static class PointArrayExtension
    {
        #region 方法

        public static Rectangle GetBounds(this Point[] points)
        {
            var x = points.Select(t => t.X).Min();
            var y = points.Select(t => t.Y).Min();
            
            var w = points.Select(t => t.X).Max() - x + 1;
            var h = points.Select(t => t.Y).Max() - y + 1;

            return new Rectangle(x, y, w, h);
        }

        #endregion
    }
}
