/*
 * Throws ArgumentNullException, carrying the given parameter name, when a value is null.
 */
using System;

namespace Telerik.Windows.Pdf.Documents.Utilities {
    static class Guard {
        public static void ThrowExceptionIfNull(object value, string parameterName) {
            if (value == null) {
                throw new ArgumentNullException(parameterName);
            }
        }
    }
}
