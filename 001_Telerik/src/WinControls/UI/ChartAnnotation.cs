/*
 * Common base for chart annotations. Each subclass supplies a model, and this class adds that
 * model to the annotation list of the owning chart area's plot area on attach and removes it on
 * detach. It also sets shared visual defaults: a translucent grey fill and a dashed grey border of
 * width 2. Clipping, draw order and position offset are exposed as styleable properties. Attaching
 * to anything other than a ChartArea throws.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Telerik.Charting;

namespace Telerik.WinControls.UI
{
    public abstract class ChartAnnotation : UIChartElement
    {
        public static readonly RadProperty ClipToPlotAreaProperty = RadProperty.Register("ClipToPlotArea", typeof(bool), typeof(ChartAnnotation), new RadPropertyMetadata(true));

        public static readonly RadProperty DrawModeProperty = RadProperty.Register("DrawMode", typeof(AnnotationDrawMode), typeof(ChartAnnotation), new RadPropertyMetadata(AnnotationDrawMode.AboveSeries));

        /// <summary>
        /// Registered under the name "PostionOffset"; styles and change notifications for this
        /// property use that key.
        /// </summary>
        public static readonly RadProperty PositionOffsetProperty = RadProperty.Register("PostionOffset", typeof(SizeF), typeof(ChartAnnotation), new RadPropertyMetadata(SizeF.Empty));

        internal abstract ChartAnnotationModel Model
        {
            get;
        }

        public ChartAnnotation()
        {
            this.SetDefaultValueOverride(UIChartElement.BackColorProperty, Color.FromArgb(51, 102, 102, 102));
            this.SetDefaultValueOverride(UIChartElement.ForeColorProperty, Color.FromArgb(51, 51, 51));
            this.SetDefaultValueOverride(UIChartElement.BorderWidthProperty, 2f);
            this.SetDefaultValueOverride(UIChartElement.BorderDashStyleProperty, DashStyle.Dash);
            this.SetDefaultValueOverride(UIChartElement.BorderColorProperty, Color.FromArgb(133, 133, 133));
        }

        public bool ClipToPlotArea
        {
            get
            {
                return (bool)this.GetValue(ClipToPlotAreaProperty);
            }
            set
            {
                this.SetValue(ClipToPlotAreaProperty, value);
            }
        }

        public AnnotationDrawMode DrawMode
        {
            get
            {
                return (AnnotationDrawMode)this.GetValue(DrawModeProperty);
            }
            set
            {
                this.SetValue(DrawModeProperty, value);
            }
        }

        public SizeF PositonOffset
        {
            get
            {
                return (SizeF)this.GetValue(PositionOffsetProperty);
            }
            set
            {
                this.SetValue(PositionOffsetProperty, value);
            }
        }

        /// <summary>
        /// Exposes the subclass's model as this element's chart element.
        /// </summary>
        internal override ChartElement Element
        {
            get
            {
                return this.Model;
            }
        }

        protected override void OnAttached(UIChartElement parent)
        {
            // Rejects any parent that is not an area before the base attach runs, so nothing is
            // attached when this throws.
            if (!(parent is ChartArea))
            {
                throw new ArgumentException("Only ChartArea parent is valid");
            }

            base.OnAttached(parent);

            ChartArea area = (ChartArea)parent;
            // The model is added only when the element is in a view and not already in the list,
            // so repeated attaches do not add it twice.
            if (this.View != null && !area.AreaModel.PlotArea.Annotations.Contains(this.Model))
            {
                area.AreaModel.PlotArea.Annotations.Add(this.Model);
            }
        }

        protected override void OnDettached()
        {
            // Removal happens before the base detach runs; if Parent is not a ChartArea, nothing
            // is removed.
            ChartArea area = this.Parent as ChartArea;

            if (area != null)
            {
                area.AreaModel.PlotArea.Annotations.Remove(this.Model);
            }

            base.OnDettached();
        }
    }
}
