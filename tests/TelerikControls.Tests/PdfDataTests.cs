/*
 * Exercises small data types from the PDF library. Font properties must compare by family, weight
 * and style, and tell whether the family is monospaced. State machine collections must look up
 * states by name and transitions by source state. Tuples must report emptiness, and value boxes
 * must compare by content, including null.
 */
using System.Drawing;
using System.Linq;
using Telerik.Windows.Pdf.Documents.Core.Data;
using Telerik.Windows.Pdf.Documents.Core.Fonts;
using Telerik.Windows.Pdf.Documents.Data.StateMachine;
using FontFamily = Telerik.Windows.Pdf.Documents.Media.FontFamily;
using Telerik.WinControls.UI.Legacy;
using Xunit;

namespace TelerikControls.Tests
{
    public class PdfDataTests
    {
        [Fact]
        public void FontPropertiesCompareByFamilyStyleAndWeightAndKnowMonospace()
        {
            var mono = new FontProperties(new FontFamily("DejaVu Sans Mono"));
            // Leaving out weight and style must equal giving Normal and Regular, down to the hash
            // code.
            var same = new FontProperties(new FontFamily("DejaVu Sans Mono"), FontWeights.Normal, FontStyle.Regular);
            Assert.True(mono.Equals(same));
            Assert.Equal(mono.GetHashCode(), same.GetHashCode());
            Assert.False(mono.Equals(new FontProperties(new FontFamily("DejaVu Sans Mono"), FontWeights.Normal, FontStyle.Italic)));
            // A different weight alone is enough to break equality.
            Assert.False(mono.Equals(new FontProperties(new FontFamily("DejaVu Sans Mono"), new FontWeight(700), FontStyle.Regular)));
            Assert.True(mono.IsMonoSpaced);
            Assert.False(new FontProperties(new FontFamily("DejaVu Sans")).IsMonoSpaced);
        }

        [Fact]
        public void StateMachineCollectionsFindStatesAndTheirTransitions()
        {
            var states = new StatesCollection<char>();
            var idle = new State<char>("idle");
            var number = new State<char>("number");
            states.Add(idle);
            states.Add(number);
            Assert.Same(number, states.GetStateByName("number"));

            var transitions = new TransitionsCollection<char>();
            transitions.AddTransition(new Transition<char>(idle, number, char.IsDigit));
            // A transition with no target state: the assert below expects its ToState to be idle,
            // the state it starts from.
            transitions.AddTransition(new Transition<char>(idle, c => c == ' '));
            transitions.AddTransition(new Transition<char>(number, idle, c => c == ' '));
            // Both transitions from idle match either '7' or a space, and they come back in the
            // order they were added.
            Assert.Equal(new[] { number, idle }, transitions.GetAllTransitionsForState(idle).Where(t => t.Predicate('7') || t.Predicate(' ')).Select(t => t.ToState));
            // Single also proves that only the one transition added with number as its source is
            // listed for number.
            Assert.Same(idle, transitions.GetAllTransitionsForState(number).Single().ToState);
        }

        [Fact]
        public void TuplesAndValueBoxes()
        {
            var tuple = new Tuple<string, int>();
            // A new tuple is empty. Setting only Item2 is enough to make it non-empty.
            Assert.True(tuple.IsEmpty());
            tuple.Item2 = 3;
            Assert.False(tuple.IsEmpty());
            Assert.Equal("a", Tuple.Create("a", 1).Item1);
            Assert.Equal(2.5, new Tuple<int, string, double>(1, "b", 2.5).Item3);

            Assert.Equal(new ValueBox<int>(4), new ValueBox<int>(4));
            Assert.NotEqual(new ValueBox<int>(4), new ValueBox<int>(5));
            // Two boxes holding null are equal, and a box holding null prints as the text "null".
            Assert.Equal(new ValueBox<string>(null), new ValueBox<string>(null));
            Assert.Equal("null", new ValueBox<string>(null).ToString());
        }
    }
}
