/*
 * Generates the major ticks of a linear numerical axis as lazily yielded models, each holding a
 * normalized position in 0..1, a virtual index and a data value. GenerateTicks makes one pass over
 * the whole actual range when there are no segments, or one pass per segment when scale breaks
 * split the axis. Both passes scale the major step by the layout zoom, step through normalized
 * space by step divided by span, and round near-zero values through RoundZeroValue. Only the
 * single pass snaps its bounds through GetTickRange, which applies the optional TickOrigin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Charting.Primitives.Shapes;

namespace Telerik.Charting
{
	/// <summary>
	/// Encapsulates the model that drives the layout of a linear numerical axis.
	/// </summary>
	public class LinearAxisModel : NumericalAxisModel
	{
        internal static readonly int TickOriginPropertyKey = PropertyKeys.Register(typeof(NumericalAxisModel), "TickOrigin", ChartAreaInvalidateFlags.All);

        /// <summary>
        /// Gets or sets the value from which the ticks of the axis are aligned.
        /// </summary>
        public decimal? TickOrigin
        {
            get
            {
                return this.GetTypedValue<decimal?>(LinearAxisModel.TickOriginPropertyKey, null);
            }
            set
            {
                if (value != null)
                {
                    this.SetValue(LinearAxisModel.TickOriginPropertyKey, value);
                }
                else
                {
                    this.ClearValue(LinearAxisModel.TickOriginPropertyKey);
                }
            }
        }

        internal override IEnumerable<AxisTickModel> GenerateTicks(ValueRange<decimal> visibleRange)
        {
            if (this.segments == null || this.segments.Count == 0)
            {
                return this.GenerateTicksNormal(visibleRange);
            }
            else
            {
                return this.GenerateTicksWithScaleBreaks(visibleRange);
            }
        }

        internal virtual IEnumerable<AxisTickModel> GenerateTicksNormal(ValueRange<decimal> visibleRange)
        {
            decimal maximumX = (decimal)actualRange.maximum - (decimal)actualRange.minimum;
            // A zero or negative span yields no ticks, which also keeps the divisions below from
            // failing.
            if (maximumX > 0)
            {
                decimal maximum = maximumX;
                double zoom = layoutStrategy.GetZoom();
                double majorStep = this.majorStep;
                double normalizedStep = majorStep / zoom;

                // At zoom 1 the configured step is kept; otherwise the step divided by the zoom
                // goes through NormalizeStep.
                if (zoom != 1)
                {
                    majorStep = NormalizeStep(normalizedStep);
                }

                decimal decimalStep = (decimal)majorStep;
                // delta is the normalized distance between ticks: range 0..100 with step 20 gives
                // 0.2. GetTickRange receives the span in its last parameter.
                decimal delta = decimalStep / maximum;
                ValueRange<decimal> tickRange = this.GetTickRange(visibleRange, delta, decimalStep, maximum);

                // For an inverse axis the range is mirrored with 1 - x before clamping, so
                // stepping still runs upward from tickMinimum.
                decimal tickMaximum = isInverse ? Math.Min(1, 1 - tickRange.minimum) : Math.Min(1, tickRange.maximum);
                decimal tickMinimum = isInverse ? Math.Min(1, 1 - tickRange.maximum) : Math.Max(0, tickRange.minimum);
                // normalizedValue is the data value at the first tick: minimum 0, span 100 and
                // tickMinimum 0.4 give 40, and with step 20 tickIndex is 2.
                decimal normalizedValue = (decimal)actualRange.minimum + tickMinimum * maximum;
                int tickIndex = (int)((normalizedValue - (decimal)actualRange.minimum) / decimalStep);
                if (this.TickOrigin != null)
                {
                    decimal tickOffset = Math.Round((normalizedValue - (decimal)this.TickOrigin) / (decimal)majorStep);
                    // The double modulo keeps the index in 0..LabelInterval-1 even before the
                    // origin: offset -3 with interval 2 gives (-1 + 2) % 2 = 1.
                    tickIndex = (int)((tickOffset % this.LabelInterval + this.LabelInterval) % this.LabelInterval);
                }

                // AreClose lets the last tick through when decimal accumulation leaves tickMinimum
                // just above tickMaximum.
                while (tickMinimum < tickMaximum || RadMath.AreClose((double)tickMinimum, (double)tickMaximum))
                {
                    yield return new MajorTickModel()
                    {
                        normalizedValue = this.isInverse ? 1 - tickMinimum : tickMinimum,
                        virtualIndex = tickIndex,
                        value = this.RoundZeroValue((decimal)this.ReverseTransformValue((double)normalizedValue), decimalStep)
                    };
                    tickMinimum += delta;
                    normalizedValue += decimalStep;
                    tickIndex++;
                }
            }
        }

        internal virtual IEnumerable<AxisTickModel> GenerateTicksWithScaleBreaks(ValueRange<decimal> visibleRange)
        {
            // tickIndex carries over between segments, so indices continue after each scale break.
            int tickIndex = 0;
            foreach (NumericalAxisSegment segment in this.segments)
            {
                decimal maximumX = (decimal)segment.ValueRange.Maximum - (decimal)segment.ValueRange.Minimum;
                if (maximumX <= 0)
                {
                    continue;
                }
                decimal maximum = maximumX;
                double zoom = layoutStrategy.GetZoom();
                double majorStep = segment.Step;
                double normalizedStep = majorStep / zoom;

                if (zoom != 1)
                {
                    majorStep = NormalizeStep(normalizedStep);
                }

                decimal decimalStep = (decimal)majorStep;
                // A segment fills only FractionFromAxis of the axis, so delta is scaled by it:
                // values 0..50, step 10 and fraction 0.4 give 0.08, five steps across the segment.
                decimal delta = decimalStep / maximum * (decimal)segment.FractionFromAxis;
                ValueRange<decimal> tickRange = new ValueRange<decimal>(
                    (decimal)segment.NormalizedStart, 
                    (decimal)(segment.NormalizedStart + segment.FractionFromAxis));

                if (this.IsInverse)
                {
                    tickRange = new ValueRange<decimal>(1 - tickRange.Maximum, 1 - tickRange.Minimum);
                }
                
                // For an inverse axis these lines undo the mirroring above, leaving the segment's
                // own normalized start and end (clamped to 1); the yielded position is then
                // mirrored.
                decimal tickMaximum = this.isInverse ? Math.Min(1, 1 - tickRange.minimum) : Math.Min(1, tickRange.maximum);
                decimal tickMinimum = this.isInverse ? Math.Min(1, 1 - tickRange.maximum) : Math.Max(0, tickRange.minimum);
                decimal normalizedValue = (decimal)segment.ValueRange.Minimum;
                tickIndex += (int)((normalizedValue - (decimal)segment.ValueRange.Minimum) / decimalStep);
                if (this.TickOrigin != null)
                {
                    decimal tickOffset = Math.Round((normalizedValue - (decimal)this.TickOrigin) / (decimal)majorStep);
                    tickIndex = (int)((tickOffset % this.LabelInterval + this.LabelInterval) % this.LabelInterval);
                }
                
                while (tickMinimum < tickMaximum || RadMath.AreClose(decimal.ToDouble(tickMinimum), decimal.ToDouble(tickMaximum)))
                {
                    yield return new MajorTickModel()
                    {
                        normalizedValue = this.isInverse ? 1 - tickMinimum : tickMinimum,
                        virtualIndex = tickIndex,
                        value = this.RoundZeroValue((decimal)this.ReverseTransformValue((double)normalizedValue), decimalStep)
                    };
                    tickMinimum += delta;
                    normalizedValue += decimalStep;
                    tickIndex++;
                }
            }
        }

        internal virtual decimal RoundZeroValue(decimal value, decimal tickStep)
        {
            // Values closer to zero than a millionth of the step become exactly 0: with step 0.1,
            // anything within 0.0000001 of zero is returned as 0.
            decimal epsylon = tickStep / 1000000M;
            bool rangeIncludesZero = value - epsylon < 0 && 0 < value + epsylon;

            if (rangeIncludesZero)
            {
                return 0M;
            }
            return value;
        }

        private ValueRange<decimal> GetTickRange(ValueRange<decimal> visibleRange, decimal normalizedTickStep, decimal tickStep, decimal delta)
        {
            ValueRange<decimal> result = visibleRange;
            decimal offset = 0M;

            if (TickOrigin != null)
            {
                var currentTickStep = (decimal)this.majorStep;
                // Both modulos add the step and take the modulo again so negative operands land in
                // 0..step. With minimum 0, step 20, origin 5 and span 100, the offset is 5 in
                // value and 0.05 normalized.
                decimal normalizedModulo = ((decimal)this.actualRange.Minimum % currentTickStep + currentTickStep) % currentTickStep;
                decimal tickOriginOffset = ((this.TickOrigin.Value - normalizedModulo) % tickStep + tickStep) % tickStep;
                offset = tickOriginOffset / delta;
            }
            
            // A start at the axis edge stays 0, moved only by the origin offset on a non-inverse
            // axis.
            if (RadMath.AreClose((double)result.minimum, 0))
            {
                result.minimum = 0;
                if (offset != 0 && !this.isInverse)
                    result.minimum = offset;
            }
            else
            {
                // Otherwise the start is floored to a step multiple, shifted by the offset and
                // moved one step up if it fell before the visible start: 0.33 with step 0.2 and
                // offset 0.05 floors to 0.2, shifts to 0.25 and ends at 0.45.
                result.minimum -= result.minimum % normalizedTickStep;
                result.minimum += isInverse ? normalizedTickStep - offset : offset;
                
                if (result.minimum < visibleRange.minimum)
                    result.minimum = result.minimum + normalizedTickStep;
            }

            // An end at 1 stays 1, or 1 - offset on an inverse axis; any other end is floored,
            // shifted and moved one step down if it passes the visible end.
            if (RadMath.AreClose((double)result.maximum, (double)1))
            {
                result.maximum = 1;
                if (offset != 0 && this.isInverse)
                    result.maximum = 1 - offset;
            }
            else
            {
                result.maximum -= result.maximum % normalizedTickStep;
                result.maximum += isInverse ? normalizedTickStep - offset : offset;

                if (visibleRange.maximum < result.maximum)
                    result.maximum = result.maximum - normalizedTickStep;
            }

            return result;
        }
	}
}
