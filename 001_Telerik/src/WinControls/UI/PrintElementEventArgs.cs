/*
 * Event data carrying one RadPrintElement, set once in the constructor and exposed read-only, with
 * null stored as given.
 */
using System;

namespace Telerik.WinControls.UI
{
    public class PrintElementEventArgs : EventArgs
    {
        private RadPrintElement printElement;
        public PrintElementEventArgs(RadPrintElement printElement)
        {
            this.printElement = printElement;
        }

        public RadPrintElement PrintElement
        {
            get
            {
                return this.printElement;
            }
        }
    }
}
