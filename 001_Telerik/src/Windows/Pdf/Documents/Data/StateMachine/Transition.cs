/*
 * Describes one edge of a state machine: a source state, a target state and a predicate on the
 * transition argument. Instances are immutable, and nothing here evaluates the predicate;
 * TransitionsCollection groups transitions by FromState so a caller can test each predicate in
 * turn. The two-argument constructor makes a self-loop whose source and target are the same state.
 * Equals and GetHashCode are not overridden, so two transitions with the same states and predicate
 * are still distinct objects.
 */
using System;
using System.Linq;
using Telerik.Fixed.Legacy;

namespace Telerik.Windows.Pdf.Documents.Data.StateMachine {
    /// <summary>
    /// The transition between states.
    /// </summary>
    /// <typeparam name="TArgs">The type of the argument that is passed to the predicate.</typeparam>
    internal class Transition<TArgs> {
        /// <summary>
        /// The predicate.
        /// </summary>
        private readonly Func<TArgs, bool> predicate;

        /// <summary>
        /// The from state.
        /// </summary>
        private readonly State<TArgs> fromState;
        /// <summary>
        /// The to state.
        /// </summary>
        private readonly State<TArgs> toState;

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition&lt;TArgs&gt;"/> class.
        /// </summary>
        /// <param name="stay">The stay.</param>
        /// <param name="predicate">The predicate.</param>
        public Transition(State<TArgs> stay, Func<TArgs, bool> predicate)
            : this(stay, stay, predicate) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition&lt;TArgs&gt;"/> class.
        /// </summary>
        /// <param name="fromState">From state.</param>
        /// <param name="toState">To state.</param>
        /// <param name="predicate">The predicate.</param>
        public Transition(State<TArgs> fromState, State<TArgs> toState, Func<TArgs, bool> predicate) {
            // Nothing is checked here, so null states or a null predicate are stored as given.
            this.fromState = fromState;
            this.toState = toState;
            this.predicate = predicate;
        }

        /// <summary>
        /// Gets the state that is transitioned to.
        /// </summary>
        /// <value>The state to go to.</value>
        public State<TArgs> ToState {
            // For a transition made with the stay constructor this is the same state as FromState.
            get {
                return this.toState;
            }
        }

        /// <summary>
        /// Gets the transitioned state.
        /// </summary>
        /// <value>The state to go from.</value>
        public State<TArgs> FromState {
            get {
                return this.fromState;
            }
        }

        /// <summary>
        /// Gets the predicate.
        /// </summary>
        /// <value>The predicate.</value>
        public Func<TArgs, bool> Predicate {
            get {
                return this.predicate;
            }
        }
    }
}
