/*
 * Builds a rounded-rectangle clip Geometry for a WPF multi-binding from width, height and,
 * optionally, a corner radius and border thickness. Convert checks and unpacks the bound values.
 * GetRoundRectangle then shrinks each corner's arc by half the adjacent border widths and splits
 * overlapping corners in proportion. It traces the outline clockwise as four arcs joined by edges.
 * The result is frozen before returning, and ConvertBack always throws, so only one-way bindings
 * work.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;


namespace MyCommonFiles.MyResources.MyStyles
{
    public class BorderClipConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Width and height must both arrive boxed as double; otherwise
            // DependencyProperty.UnsetValue is returned, which the binding engine treats as no
            // value.
            if (values.Length > 1 && values[0] is double && values[1] is double)
            {
                // A size under one unit gives an empty geometry rather than a degenerate shape,
                // for example a width of 0.
                if ((double)values[0] < 1 || (double)values[1] < 1)
                {
                    return Geometry.Empty;
                }
                double width = (double)values[0];
                double height = (double)values[1];
                CornerRadius cornerRadius = new CornerRadius();
                Thickness thickness = new Thickness();
                // Thickness is only read when index 2 holds a CornerRadius; otherwise both stay at
                // zero.
                if (values.Length > 2 && values[2] is CornerRadius)
                {
                    cornerRadius = (CornerRadius)values[2];
                    if (values.Length > 3 && values[3] is Thickness)
                    {
                        thickness = (Thickness)values[3];
                    }
                }
                Geometry geometry = GetRoundRectangle(new Rect(0, 0, width, height), thickness, cornerRadius);

                // Freezing makes the geometry immutable, so it can be shared across threads and
                // WPF need not watch it for changes.
                geometry.Freeze();
                return geometry;
            }
            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private Geometry GetRoundRectangle(Rect baseRect, Thickness borderThickness, CornerRadius cornerRadius)
        {
            // Negative or tiny radii become 0; CornerRadius is a struct passed by value, so only
            // the local copy changes.
            if (cornerRadius.TopLeft < double.Epsilon)
            {
                cornerRadius.TopLeft = 0;
            }

            if (cornerRadius.TopRight < double.Epsilon)
            {
                cornerRadius.TopRight = 0;
            }

            if (cornerRadius.BottomLeft < double.Epsilon)
            {
                cornerRadius.BottomLeft = 0;
            }

            if (cornerRadius.BottomRight < double.Epsilon)
            {
                cornerRadius.BottomRight = 0;
            }

            // Each arc radius is reduced by half the adjacent border width: radius 10 with
            // thickness 4 gives an 8 by 8 top-left box.
            double left = borderThickness.Left * 0.5;
            if (left < double.Epsilon)
            {
                left = 0;
            }

            double top = borderThickness.Top * 0.5;
            if (top < double.Epsilon)
            {
                top = 0;
            }

            double right = borderThickness.Right * 0.5;
            if (right < double.Epsilon)
            {
                right = 0;
            }

            double bottom = borderThickness.Bottom * 0.5;
            if (bottom < double.Epsilon)
            {
                bottom = 0;
            }

            // Each rect bounds one corner arc, anchored at its corner of baseRect; sizes floor at
            // 0, so a border wider than twice the radius gives a square corner.
            Rect topLeftCorner = new Rect(baseRect.Location.X, baseRect.Location.Y,
                Math.Max(0, cornerRadius.TopLeft - left), Math.Max(0, cornerRadius.TopLeft - top));

            // Right-hand boxes start at Width - radius + right, so their right edge meets
            // baseRect's: width 100, radius 10 and right 2 give X 92 and width 8.
            Rect topRightCorner = new Rect(baseRect.Location.X + baseRect.Width - cornerRadius.TopRight + right,
                baseRect.Location.Y, Math.Max(0, cornerRadius.TopRight - right), Math.Max(0, cornerRadius.TopRight - top));

            Rect bottomRightCorner = new Rect(
                baseRect.Location.X + baseRect.Width - cornerRadius.BottomRight + right,
                baseRect.Location.Y + baseRect.Height - cornerRadius.BottomRight + bottom, Math.Max(0, cornerRadius.BottomRight - right), Math.Max(0, cornerRadius.BottomRight - bottom));

            Rect bottomLeftCorner = new Rect(baseRect.Location.X,
                baseRect.Location.Y + baseRect.Height - cornerRadius.BottomLeft + bottom, Math.Max(0, cornerRadius.BottomLeft - left), Math.Max(0, cornerRadius.BottomLeft - bottom));

            // When the top boxes overlap, the width is shared in proportion: boxes of 60 and 40 on
            // width 80 become 48 and 32, abutting.
            if (topLeftCorner.Right > topRightCorner.Left)
            {
                double topLeftWidth = topLeftCorner.Width / (topLeftCorner.Width + topRightCorner.Width) * baseRect.Width;
                topLeftCorner = new Rect(topLeftCorner.Location.X, topLeftCorner.Location.Y, topLeftWidth, topLeftCorner.Height);
                topRightCorner = new Rect(baseRect.Left + topLeftWidth, topRightCorner.Location.Y,
                    Math.Max(0, baseRect.Width - topLeftWidth), topRightCorner.Height);
            }

            // The same split follows for the right, bottom and left edges in turn; each check sees
            // boxes already changed by the earlier ones, so order matters.
            if (topRightCorner.Bottom > bottomRightCorner.Top)
            {
                double topRightHeight = topRightCorner.Height / (topRightCorner.Height + bottomRightCorner.Height) * baseRect.Height;
                topRightCorner = new Rect(topRightCorner.Location.X, topRightCorner.Location.Y, topRightCorner.Width, topRightHeight);
                bottomRightCorner = new Rect(bottomRightCorner.Location.X, baseRect.Top + topRightHeight, bottomRightCorner.Width,
                    Math.Max(0, baseRect.Height - topRightHeight));
            }

            if (bottomRightCorner.Left < bottomLeftCorner.Right)
            {
                double bottomLeftWidth = bottomLeftCorner.Width / (bottomLeftCorner.Width + bottomRightCorner.Width) * baseRect.Width;
                bottomLeftCorner = new Rect(bottomLeftCorner.Location.X, bottomLeftCorner.Location.Y, bottomLeftWidth,
                    bottomLeftCorner.Height);
                bottomRightCorner = new Rect(baseRect.Left + bottomLeftWidth, bottomRightCorner.Location.Y,
                    Math.Max(0, baseRect.Width - bottomLeftWidth), bottomRightCorner.Height);
            }

            if (bottomLeftCorner.Top < topLeftCorner.Bottom)
            {
                double topLeftHeight = topLeftCorner.Height / (topLeftCorner.Height + bottomLeftCorner.Height) * baseRect.Height;
                topLeftCorner = new Rect(topLeftCorner.Location.X, topLeftCorner.Location.Y, topLeftCorner.Width, topLeftHeight);
                bottomLeftCorner = new Rect(bottomLeftCorner.Location.X, baseRect.Top + topLeftHeight, bottomLeftCorner.Width,
                    Math.Max(0, baseRect.Height - topLeftHeight));
            }

            StreamGeometry streamGeometry = new StreamGeometry();
            using (StreamGeometryContext context = streamGeometry.Open())
            {
                // Starts at the lower end of the top-left arc and runs clockwise; each ArcTo uses
                // its box's size as radii, so a zero-sized box gives a sharp corner.
                context.BeginFigure(topLeftCorner.BottomLeft, isFilled: true, isClosed: true);
                context.ArcTo(topLeftCorner.TopRight, topLeftCorner.Size, 0.0, isLargeArc: false,
                    SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
                context.LineTo(topRightCorner.TopLeft, isStroked: true, isSmoothJoin: true);
                context.ArcTo(topRightCorner.BottomRight, topRightCorner.Size, 0.0, isLargeArc: false,
                    SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
                context.LineTo(bottomRightCorner.TopRight, isStroked: true, isSmoothJoin: true);
                context.ArcTo(bottomRightCorner.BottomLeft, bottomRightCorner.Size, 0.0, isLargeArc: false,
                    SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
                context.LineTo(bottomLeftCorner.BottomRight, isStroked: true, isSmoothJoin: true);
                context.ArcTo(bottomLeftCorner.TopLeft, bottomLeftCorner.Size, 0.0, isLargeArc: false,
                    SweepDirection.Clockwise, isStroked: true, isSmoothJoin: true);
            }

            return streamGeometry;
        }

    }
}
