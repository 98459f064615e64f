/*
 * Groups transitions by their source state, so all outgoing transitions of a state can be fetched
 * in one lookup.
 */
using System.Collections.Generic;
using Telerik.Fixed.Legacy;

namespace Telerik.Windows.Pdf.Documents.Data.StateMachine {
    /// <summary>
    /// A collection of transitions.
    /// </summary>
    /// <typeparam name="TArgs">The type of the arguments that are passed when a transition occurs.</typeparam>
    internal class TransitionsCollection<TArgs> {
        /// <summary>
        /// The store.
        /// </summary>
        private readonly Dictionary<State<TArgs>, HashSet<Transition<TArgs>>> store;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransitionsCollection&lt;TArgs&gt;"/> class.
        /// </summary>
        public TransitionsCollection() {
            this.store = new Dictionary<State<TArgs>, HashSet<Transition<TArgs>>>();
        }

        /// <summary>
        /// Adds a transition for particular state.
        /// </summary>
        /// <param name="transition">The transition.</param>
        public void AddTransition(Transition<TArgs> transition) {
            HashSet<Transition<TArgs>> transitionsForState;

            // The set for a state is created on its first transition; adding the same Transition
            // instance again leaves the set unchanged, since Transition keeps reference equality.
            if (!store.TryGetValue(transition.FromState, out transitionsForState)) {
                transitionsForState = new HashSet<Transition<TArgs>>();
                store[transition.FromState] = transitionsForState;
            }

            transitionsForState.Add(transition);
        }

        /// <summary>
        /// Gets all transitions for given state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <returns>Collection of transitions.</returns>
        public IEnumerable<Transition<TArgs>> GetAllTransitionsForState(State<TArgs> state) {
            // Throws KeyNotFoundException for a state with no transitions added, and returns the
            // stored set itself, so transitions added later show up through an earlier result.
            return this.store[state];
        }
    }
}
