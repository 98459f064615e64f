using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FirmwareUpdate;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FirmwareUpdate.Tests
{
    /// <summary>Runs the tool's main form in the test process, on the test's thread, and pumps its messages.</summary>
    internal static class ToolHost
    {
        public static readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        public static string Database
        {
            get { return Path.Combine(Application.StartupPath, "firmware_data.bsd"); }
        }

        /// <summary>Starts the form as Program.Main does, without the update checks; a fresh start writes the seed database again.</summary>
        public static firmwareUpdate Start(bool fresh = true, string firmwareFile = "", string frameworkExe = "")
        {
            if (fresh)
            {
                File.Delete(Database);
            }
            Directory.CreateDirectory(Path.Combine(Home, "Prinotra"));
            File.WriteAllText(Path.Combine(Home, "Prinotra", "noupdate.bfu"), "");
            Program.firmwareFile = firmwareFile;
            Program.frameworkExe = frameworkExe;
            Program.skipFWCheck = false;
            Program.additionalTitle = " (Elvavik Internal Use)";
            firmwareUpdate form = new firmwareUpdate();
            form.Show();
            Assert.True(PumpUntil(() => Get<Timer>(form, "conTimer").Enabled), "the form did not finish starting");
            return form;
        }

        public static bool PumpUntil(Func<bool> done, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        /// <summary>
        /// Handles the forms that open while the test waits (a dialog's or a message box's own modal loop keeps
        /// the timer ticking): each new form of the given title or type goes once to the handler.
        /// </summary>
        public static IDisposable OnForm(Func<Form, bool> match, Action<Form> handle)
        {
            HashSet<Form> seen = new HashSet<Form>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (form.Visible && !seen.Contains(form) && match(form))
                    {
                        seen.Add(form);
                        handle(form);
                    }
                }
            };
            timer.Start();
            return timer;
        }

        private static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms)
            {
                yield return form;
            }
        }

        public static DataTable Query(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Database))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, connection))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }
    }
}
