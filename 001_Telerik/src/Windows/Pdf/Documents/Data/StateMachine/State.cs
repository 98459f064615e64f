namespace Telerik.Windows.Pdf.Documents.Data.StateMachine {
    /// <summary>
    /// A named state of a state machine.
    /// </summary>
    /// <typeparam name="TArgs">The type of the argument that is passed when a transition occurs.</typeparam>
    internal class State<TArgs> {
        public State(string name) {
            this.Name = name;
        }

        public string Name { get; private set; }

        public override string ToString() {
            return this.Name;
        }
    }
}
