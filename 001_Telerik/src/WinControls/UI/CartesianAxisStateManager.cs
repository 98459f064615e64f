/*
 * Builds the state tree for cartesian axes. It holds a single "IsMultiAxis" state, which applies
 * while CartesianAxis.IsMultiAxisProperty is true. That state sits under a composite node and is
 * registered as a default visible state on the manager that the base factory creates.
 */
using Telerik.WinControls.Styles;
using Telerik.WinControls;

namespace Telerik.WinControls.UI
{
    public class CartesianAxisStateManager : ItemStateManagerFactory
    {
        protected override StateNodeBase CreateSpecificStates()
        {
            StateNodeWithCondition isMultiAxisState = new StateNodeWithCondition("IsMultiAxis", new SimpleCondition(CartesianAxis.IsMultiAxisProperty, true));

            CompositeStateNode cartesianAxisStates = new CompositeStateNode("cartesian axis states");
            cartesianAxisStates.AddState(isMultiAxisState);

            return cartesianAxisStates;
        }

        protected override ItemStateManagerBase CreateStateManager()
        {
            ItemStateManagerBase manager = base.CreateStateManager();

            manager.AddDefaultVisibleState("IsMultiAxis");

            return manager;
        }
    }

}
