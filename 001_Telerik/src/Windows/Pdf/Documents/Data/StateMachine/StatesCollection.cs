/*
 * Keeps states by name so a state machine can find them again from a name string; lookups are
 * case-sensitive and ordinal, since the dictionary uses the default string comparer.
 */
using System.Collections.Generic;

namespace Telerik.Windows.Pdf.Documents.Data.StateMachine {
    /// <summary>
    /// A collection of states.
    /// </summary>
    /// <typeparam name="TArgs">The type of the argument that is passed when a transition occurs.</typeparam>
    internal class StatesCollection<TArgs> {
        /// <summary>
        /// The store.
        /// </summary>
        private readonly Dictionary<string, State<TArgs>> store;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatesCollection&lt;TArgs&gt;"/> class.
        /// </summary>
        public StatesCollection() {
            this.store = new Dictionary<string, State<TArgs>>();
        }

        /// <summary>
        /// Adds the specified state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void Add(State<TArgs> state) {
            // Names must be unique: Dictionary.Add throws ArgumentException for a name already
            // stored and ArgumentNullException for a null name.
            this.store.Add(state.Name, state);
        }

        /// <summary>
        /// Gets the state by its name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The state.</returns>
        public State<TArgs> GetStateByName(string name) {
            // An unknown name throws KeyNotFoundException rather than returning null.
            return this.store[name];
        }
    }
}
