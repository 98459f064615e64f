namespace Telerik.WinControls.UI
{
    /// <summary>
    /// How a gradient runs between its two colours; Radial runs from the centre out to the edges.
    /// </summary>
    public enum ChartGradientStyle
    {
        LeftRight,
        TopBottom,
        VerticalCenter,
        HorizontalCenter,
        DiagonalLeft,
        DiagonalRight,
        Radial
    }
}
