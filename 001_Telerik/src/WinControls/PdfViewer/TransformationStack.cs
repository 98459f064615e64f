/*
 * Keeps the combined matrix for nested drawing as a stack. The bottom entry is the starting
 * transform. Each push stores the new matrix multiplied with the current top, so CurrentTransform
 * holds the whole product, and a pop returns to the enclosing one.
 */
using System.Collections.Generic;
using Telerik.Windows.Pdf.Documents.Core.Data;

namespace Telerik.WinControls.PdfViewer
{
    /// <summary>
    /// The transforms of the nested content being drawn; a pushed transform is applied before the ones
    /// below it.
    /// </summary>
    internal class TransformationStack
    {
        private readonly Stack<Matrix> transforms = new Stack<Matrix>();

        public TransformationStack()
            : this(Matrix.Identity)
        {
        }

        public TransformationStack(Matrix transform)
        {
            this.transforms.Push(transform);
        }

        public Matrix CurrentTransform
        {
            get
            {
                return this.transforms.Peek();
            }
        }

        public void PushTransform(Matrix transform)
        {
            this.transforms.Push(transform * this.CurrentTransform);
        }

        /// <summary>
        /// Must pair with an earlier PushTransform. Popping the base entry leaves the stack empty,
        /// and CurrentTransform's Peek then throws until Clear pushes the identity again.
        /// </summary>
        public void PopTransform()
        {
            this.transforms.Pop();
        }

        public void Clear()
        {
            this.transforms.Clear();
            this.transforms.Push(Matrix.Identity);
        }
    }
}
