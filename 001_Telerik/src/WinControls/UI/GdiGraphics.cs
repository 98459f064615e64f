/*
 * Static GDI+ helpers for rounded rectangles and chart gradient brushes. GetRoundedRect traces a
 * rectangle clockwise with an arc at each corner, taking either one radius for every corner or
 * eight separate radii, and DrawRoundRect strokes that outline with a pen. GetGradientBrush turns
 * a ChartGradientStyle into a brush: a linear gradient at an angle chosen by the style, a linear
 * gradient over half the rectangle that relies on its tiling wrap mode for the rest, or a path
 * gradient running from the centre to the edges.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Telerik.WinControls.UI
{
    internal static class GdiGraphics
    {
        public static void DrawRoundRect(Graphics gr, Pen pen, RectangleF rect, float cornerRadius)
        {
            GraphicsPath path = GetRoundedRect(rect, cornerRadius);

            gr.DrawPath(pen, path);
        }

        public static GraphicsPath GetRoundedRect(RectangleF rect, float cornerRadius)
        {
            // All eight slots get the same value, so every corner uses this radius both
            // horizontally and vertically.
            float[] cornerRadiusMap = new float[8];
            for (int i = 0; i < cornerRadiusMap.Length; i++)
            {
                cornerRadiusMap[i] = cornerRadius;
            }

            return GetRoundedRect(rect, cornerRadiusMap);
        }

        /// <summary>
        /// Radii come in pairs per corner: top-right uses [1] across and [2] down, bottom-right [4]
        /// and [3], bottom-left [5] and [6], top-left [0] and [7]. For example, rect (0,0,100,50)
        /// with radius 10 starts the top edge at (10,0), ends it at (90,0), then arcs inside
        /// (80,0,20,20) from 270° to reach (100,10). The final top-left arc ends back at (X + [0],
        /// Y), which meets the start point.
        /// </summary>
        public static GraphicsPath GetRoundedRect(RectangleF rect, float[] cornerRadius)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddLine(rect.X + cornerRadius[0], rect.Y, rect.Right - cornerRadius[1], rect.Y);
            path.AddArc(rect.Right - 2 * cornerRadius[1], rect.Y, 2 * cornerRadius[1], 2 * cornerRadius[2], 270, 90);
            path.AddLine(rect.Right, rect.Y + cornerRadius[2], rect.Right, rect.Bottom - cornerRadius[3]);
            path.AddArc(rect.Right - 2 * cornerRadius[4], rect.Bottom - 2 * cornerRadius[3], 2 * cornerRadius[4], 2 * cornerRadius[3], 0, 90);
            path.AddLine(rect.Right - cornerRadius[4], rect.Bottom, rect.X + cornerRadius[5], rect.Bottom);
            path.AddArc(rect.X, rect.Bottom - 2 * cornerRadius[6], 2 * cornerRadius[5], 2 * cornerRadius[6], 90, 90);
            path.AddLine(rect.X, rect.Bottom - cornerRadius[6], rect.X, rect.Y + cornerRadius[7]);
            path.AddArc(rect.X, rect.Y, 2 * cornerRadius[0], 2 * cornerRadius[7], 180, 90);

            return path;
        }

        public static Brush GetGradientBrush(RectangleF rectangle, Color firstColor, Color secondColor, ChartGradientStyle type)
        {
            Brush result = null;
            float angle = 0;
            // A zero-width or zero-height rectangle returns a solid black brush, which also avoids
            // dividing by a zero height in the diagonal angle formulas below.
            if (rectangle.Height == 0 || rectangle.Width == 0)
            {
                return new SolidBrush(Color.Black);
            }

            if (type == ChartGradientStyle.LeftRight || type == ChartGradientStyle.VerticalCenter)
            {
                angle = 0;
            }
            else if (type == ChartGradientStyle.TopBottom || type == ChartGradientStyle.HorizontalCenter)
            {
                angle = 90;
            }
            else if (type == ChartGradientStyle.DiagonalLeft)
            {
                // The angle is atan(width / height) in degrees: 45° for a square and about 63.4°
                // for a 200x100 rectangle; DiagonalRight mirrors this as 180° minus that value,
                // giving 135° for a square.
                angle = (float)(Math.Atan(rectangle.Width / rectangle.Height) * 180 / Math.PI);
            }
            else if (type == ChartGradientStyle.DiagonalRight)
            {
                angle = (float)(180 - Math.Atan(rectangle.Width / rectangle.Height) * 180 / Math.PI);
            }

            if (type == ChartGradientStyle.TopBottom ||
                type == ChartGradientStyle.LeftRight ||
                type == ChartGradientStyle.DiagonalLeft ||
                type == ChartGradientStyle.DiagonalRight ||
                type == ChartGradientStyle.HorizontalCenter || type == ChartGradientStyle.VerticalCenter)
            {
                RectangleF verifiedRect = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
                if (type == ChartGradientStyle.HorizontalCenter)
                {
                    // The gradient is built over only the top half of the rectangle, and the
                    // brush's TileFlipX wrap mode governs how it repeats beyond that half.
                    verifiedRect.Height = (float)verifiedRect.Height / 2;
                    LinearGradientBrush result1 = new LinearGradientBrush(verifiedRect, firstColor, secondColor, angle);
                    result = result1;
                    result1.WrapMode = WrapMode.TileFlipX;
                    return result;
                }
                else if (type == ChartGradientStyle.VerticalCenter)
                {
                    verifiedRect.Width = (float)verifiedRect.Width / 2;
                    LinearGradientBrush result1 = new LinearGradientBrush(verifiedRect,
                     firstColor, secondColor, angle);
                    result = result1;
                    result1.WrapMode = WrapMode.TileFlipX;
                    return result;
                }

                return new LinearGradientBrush(rectangle, firstColor, secondColor, angle);
            }

            // Any style not listed above gets a path gradient over the rectangle, with firstColor
            // at the centre and secondColor on the edges.
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(rectangle);
            PathGradientBrush result2 = new PathGradientBrush(path);
            result = result2;
            result2.CenterColor = firstColor;
            Color[] colors = new Color[] { secondColor };
            result2.SurroundColors = colors;

            if (path != null)
            {
                // The path is disposed only after the brush has been built from it. Each call
                // returns a new brush, and disposing it is left to the caller.
                path.Dispose();
            }

            return result;
        }
    }
}
