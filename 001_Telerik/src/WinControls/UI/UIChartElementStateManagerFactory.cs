using Telerik.WinControls.Styles;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// The states of chart elements that themes style: the pointer over them and pressed.
    /// </summary>
    public class UIChartElementStateManagerFactory : ItemStateManagerFactory
    {
        protected override StateNodeBase CreateSpecificStates()
        {
            CompositeStateNode states = new CompositeStateNode("chart element states");
            states.AddState(new StateNodeWithCondition("IsMouseOver", new SimpleCondition(UIChartElement.IsMouseOverProperty, true)));
            states.AddState(new StateNodeWithCondition("IsMouseDown", new SimpleCondition(UIChartElement.IsMouseDownProperty, true)));
            return states;
        }
    }
}

namespace Telerik.WinControls.UI.StateManagers
{
    /// <summary>
    /// The states of an OHLC point: rising when it closes above its open, falling below it.
    /// </summary>
    public class OhlcPointElementStateManagerFactory : UIChartElementStateManagerFactory
    {
        protected override StateNodeBase CreateSpecificStates()
        {
            CompositeStateNode states = (CompositeStateNode)base.CreateSpecificStates();
            states.AddState(new StateNodeWithCondition("IsRising", new SimpleCondition(OhlcPointElement.IsRisingProperty, true)));
            states.AddState(new StateNodeWithCondition("IsFalling", new SimpleCondition(OhlcPointElement.IsFallingProperty, true)));
            return states;
        }
    }
}
