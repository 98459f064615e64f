using System.Threading.Tasks;
using Action = Telerik.Fixed.Legacy.Linq.Action;

namespace Telerik.Windows.Pdf.Documents.Utilities {
    static class TasksHelper {
        /// <summary>
        /// Runs the actions side by side and returns when all have finished.
        /// </summary>
        public static void DoAsync(params Action[] actions) {
            var tasks = new Task[actions.Length];
            for (int i = 0; i < actions.Length; i++) {
                var action = actions[i];
                tasks[i] = Task.Factory.StartNew(() => action());
            }

            Task.WaitAll(tasks);
        }
    }
}
