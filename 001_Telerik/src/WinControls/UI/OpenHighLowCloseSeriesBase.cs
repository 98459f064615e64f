/*
 * Extends the high-low-close series with an open-value field bound to slot 5 of the binding
 * source, after the high, low and close slots 2 to 4 that HlcSeries binds. The class is abstract
 * and adds no point types of its own, leaving them to subclasses.
 */
using System.ComponentModel;
using Telerik.Charting;
using Telerik.WinControls.Design;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Represents a <see cref="ChartSeries">ChartSeries</see> that visualizes Open-High-Low-Close data points. 
    /// </summary>
    public abstract class OpenHighLowCloseSeriesBase : HlcSeries
    {
        private string openValueMember;
       
        public OpenHighLowCloseSeriesBase()
            : base()
        {
        }
        
        public OpenHighLowCloseSeriesBase(SizeF pointSize) : base(pointSize)
        {
        }

        public OpenHighLowCloseSeriesBase(string openValueMember, string highValueMember, string lowValueMember,
             string closeValueMember)
            : base(highValueMember, lowValueMember, closeValueMember)
        {

            // The constructor only stores the name; BindMembers performs the binding.
            this.openValueMember = openValueMember;
        }

        /// <summary>
        /// Gets or sets the field name of the data item that provides Open-values from the chart's underlying data source.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(true)]
        [Editor("Telerik.WinControls.UI.Design.ChartViewMemberFieldEditor, Telerik.WinControls.UI.Design, Version=2015.1.331.20, Culture=neutral, PublicKeyToken=5bb2a467cbec794e", typeof(System.Drawing.Design.UITypeEditor))]
        public string OpenValueMember
        {
            get { return this.openValueMember; }
            set
            {
                // Rebinding happens only when the name actually changes.
                if (this.openValueMember != value)
                {
                    this.openValueMember = value;
                    this.DataPoints.BindingSource.Bind(this.openValueMember, 5);
                }
            }
        }

        protected internal override void BindMembers()
        {
            // The base bindings for slots 2 to 4 run first, then slot 5 is bound from the stored
            // open member.
            base.BindMembers();
            this.DataPoints.BindingSource.Bind(this.openValueMember, 5);
        }
    }
}
