using System;
using System.ComponentModel;
using System.Globalization;

namespace Telerik.Charting
{
    /// <summary>
    /// Snaps the edges of a high-low-close point to the grid lines of the ticks its values fall
    /// on, so the point and the grid meet on the same pixel.
    /// </summary>
    internal static class HlcSeriesRoundLayoutContext
    {
        public static void SnapPointToGrid(HlcDataPoint point)
        {
            NumericalAxisHlcPlotInfo plot = point.numericalPlot;
            if (plot == null || plot.Axis == null)
            {
                return;
            }

            double top = point.layoutSlot.Y;
            double bottom = point.layoutSlot.Bottom;
            int highIndex = ((NumericalAxisModel)plot.Axis).GetSnapTickIndex(Math.Max(plot.NormalizedHigh, plot.NormalizedLow));
            if (highIndex >= 0)
            {
                top = GetCenter(plot.Axis.ticks[highIndex].layoutSlot);
            }

            if (plot.SnapBaseTickIndex >= 0 && plot.SnapBaseTickIndex < plot.Axis.ticks.Count)
            {
                bottom = GetCenter(plot.Axis.ticks[plot.SnapBaseTickIndex].layoutSlot);
            }

            point.layoutSlot.Y = top;
            point.layoutSlot.Height = Math.Max(0, bottom - top);
        }

        private static double GetCenter(RadRect tickSlot)
        {
            return tickSlot.Y + (int)(tickSlot.Height / 2);
        }
    }
}

namespace Telerik.Windows.Controls.Converters
{
    /// <summary>
    /// Converts the text of a number, in the invariant culture, to a double for the designer.
    /// </summary>
    public class StringToDoubleConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The side of the plot area a vertical axis stands on.
    /// </summary>
    public enum AxisHorizontalLocation
    {
        Left,
        Right
    }
}
