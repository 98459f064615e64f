/*
 * Checks the firmware and program update checks against a local TCP server that the tool reaches
 * through an inserted proxy row. The constructor resets the two static done counters and starts a
 * form, and Dispose stops the server and the form, so every test gets a fresh form. Serve writes
 * the listed files, each holding its own path, and serves them on a free port; RunChecks starts
 * the form's two timers and answers prompts. A counter reads 1 after a check that got its list and
 * 2 after one that could not reach the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace FirmwareUpdate.Tests
{
    /// <summary>
    /// The firmware download and program-update checks, run by the tool's own timers against the update-server
    /// stand-in, which the tool reaches through its proxy setting.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        private static readonly string Downloads = Path.Combine(ToolHost.Home, "Prinotra", "Downloads");
        private static readonly string Packages = Path.Combine(ToolHost.Home, "packages");
        private readonly firmwareUpdate form;
        private TcpListener server;

        public UpdateTests()
        {
            // The counters are static, so they are reset before the form starts; otherwise one
            // test's result would carry into the next.
            globalClass.doneFirmwareCheck = 0;
            globalClass.doneUpdateCheck = 0;
            form = ToolHost.Start();
            // Downloads is cleared after the form starts, so it ends up holding only what a check
            // fetches or a test writes.
            if (Directory.Exists(Downloads)) Directory.Delete(Downloads, true);
        }

        public void Dispose()
        {
            // server stays null in tests that never call Serve.
            server?.Stop();
            form.Dispose();
        }

        /// <summary>Serves the given packages (paths under the server's folder) and points the tool's proxy at the server.</summary>
        private void Serve(params string[] files)
        {
            // The folder is emptied first so that files from one test are not served in the next.
            if (Directory.Exists(Packages)) Directory.Delete(Packages, true);
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Packages, file)));
                // Each file's content is its own relative path. That lets a test tell a freshly
                // downloaded file from one already on disk.
                File.WriteAllText(Path.Combine(Packages, file), file);
            }
            // Port 0 lets the system pick a free port, which is then read back from LocalEndpoint.
            server = UpdateServer.Serve(0, Packages);
            SetProxy(((IPEndPoint)server.LocalEndpoint).Port);
        }

        private static void SetProxy(int port)
        {
            using (var cmd = globalClass.dbConn.CreateCommand())
            {
                // Inserts a proxy row without authentication that points the tool at the loopback
                // port.
                cmd.CommandText = "INSERT INTO proxysettings(useproxy,autoproxy,[address],[portno],[authentication]) VALUES (1,0,@address,@portno,0)";
                cmd.Parameters.AddWithValue("@address", "127.0.0.1");
                cmd.Parameters.AddWithValue("@portno", port);
                cmd.ExecuteNonQuery();
            }
        }

        private static void SetClosedProxy()
        {
            // Binding to port 0 and stopping at once leaves a port where nothing listens, so the
            // tool's connections are refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            SetProxy(((IPEndPoint)closed.LocalEndpoint).Port);
        }

        /// <summary>Starts both checks as the tool's start does, answers a prompt with the given button, and waits until both end.</summary>
        private List<string> RunChecks(string answer = null)
        {
            List<string> prompts = new List<string>();
            // updateFile is static; clearing it keeps a file found by an earlier test from
            // counting.
            globalClass.updateFile = "";
            Timer firmwareTimer = ToolHost.Get<Timer>(form, "updateTimer"), updateTimer = ToolHost.Get<Timer>(form, "updateTimer2");
            // Any window other than the main form counts as a prompt: its title is recorded and
            // the button whose text, without the & mnemonic, equals answer is clicked. With answer
            // null, First finds no button and throws, so calls without an answer expect no prompt.
            using (ToolHost.OnForm(f => !(f is firmwareUpdate), box =>
            {
                prompts.Add(box.Text);
                box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == answer).PerformClick();
            }))
            {
                firmwareTimer.Start();
                updateTimer.Start();
                // Each timer stops itself when its check ends, and both must stop within 30
                // seconds.
                Assert.True(ToolHost.PumpUntil(() => !firmwareTimer.Enabled && !updateTimer.Enabled, 30000), "the checks did not end");
            }
            // pictureBox1 must be hidden again once both checks are done.
            Assert.False(ToolHost.Get<PictureBox>(form, "pictureBox1").Visible);
            return prompts;
        }

        [Fact]
        public void FirmwareDownloadFetchesTheListedPackagesOnceAndKeepsTheNewestPerFamily()
        {
            // Four firmware packages in three families, plus an updater at v4.12, which the theory
            // below shows is not taken.
            Serve("firmware/nobreath_Firmware_v4.03.nbf", "firmware/nobreath_Firmware_v4.05.nbf", "firmware/fenobreath_Firmware_v4.10.fbf",
                "firmware/nobreathgd_Firmware_v1.02.nbf", "updates/firmwareupdater_v4.12.exe");
            Directory.CreateDirectory(Downloads);
            File.WriteAllText(Path.Combine(Downloads, "nobreath_Firmware_v4.03.nbf"), "kept");

            Assert.Empty(RunChecks());
            // Every listed firmware is fetched. The v4.03 file already on disk is not fetched
            // again, and its content stays "kept".
            Assert.Equal(new[] { "fenobreath_Firmware_v4.10.fbf", "nobreath_Firmware_v4.03.nbf", "nobreath_Firmware_v4.05.nbf", "nobreathgd_Firmware_v1.02.nbf" },
                Directory.GetFiles(Downloads).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(Downloads, "nobreath_Firmware_v4.03.nbf")));
            Assert.Equal("firmware/nobreath_Firmware_v4.05.nbf", File.ReadAllText(Path.Combine(Downloads, "nobreath_Firmware_v4.05.nbf")));
            // firmwareAvailable keeps the highest version per family: nobreath lists 4.03 and
            // 4.05, so 4.05 is kept.
            Assert.Equal(new Dictionary<string, float> { { "fenobreath", 4.10f }, { "nobreath", 4.05f }, { "nobreathgd", 1.02f } },
                firmwareUpdate.firmwareAvailable.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value));
        }

        [Fact]
        public void NewerProgramIsOfferedAndNoCarriesOn()
        {
            Serve("firmware/nobreath_Firmware_v4.05.nbf", "updates/otherprogram_v9.9.zip", "updates/firmwareupdater_v4.13.exe");
            // otherprogram is ignored. The v4.13 updater raises one prompt, and No leaves the form
            // open with updateFile naming the download.
            Assert.Equal(new[] { "Update Available" }, RunChecks("No"));
            // updateFile may contain backslashes, so they are turned into slashes before the file
            // is read.
            Assert.Equal("updates/firmwareupdater_v4.13.exe", File.ReadAllText(globalClass.updateFile.Replace('\\', '/')));
            Assert.True(form.Visible);
        }

        [Fact]
        public void YesStartsTheUpdaterWithTheFileAndExits()
        {
            // The updater writes this log; it is deleted so that only this run's line counts.
            string log = Path.Combine(Application.StartupPath, "PrinotraUpdate.log");
            File.Delete(log);
            // The updater is copied beside the program, where the tool starts it from.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrinotraUpdate.exe"), Path.Combine(Application.StartupPath, "PrinotraUpdate.exe"), true);
            Serve("firmware/nobreath_Firmware_v4.05.nbf", "updates/firmwareupdater_v4.13.exe");
            RunChecks("Yes");
            Assert.True(form.IsDisposed);
            Assert.True(ToolHost.PumpUntil(() => File.Exists(log) && File.ReadAllText(log).EndsWith("\n")), "the updater did not run");
            // The served content is the path string "updates/firmwareupdater_v4.13.exe", which is
            // 8 + 25 = 33 characters, so 33 bytes.
            Assert.Contains("firmwareupdater_v4.13.exe (33 bytes) as firmwareUpdate.exe", File.ReadAllText(log));
        }

        [Theory]
        [InlineData("updates/firmwareupdater_v5.0.exe", true)]
        [InlineData("updates/firmwareupdater_v4.12.exe", false)]
        [InlineData("updates/firmwareupdater_v3.99.exe", false)]
        [InlineData("updates/otherprogram_v9.9.zip", false)]
        public void OnlyANewerUpdaterIsTakenAndTheCheckEndsEitherWay(string listed, bool taken)
        {
            Serve(listed);
            globalClass.updateFile = "";
            // Starting the counter at 3 shows that the call itself sets it to 1.
            globalClass.doneUpdateCheck = 3;
            autoUpdate.checkForUpdates();
            Assert.Equal((byte)1, globalClass.doneUpdateCheck);
            // Only an updater above v4.12 sets updateFile. An equal or older version, or another
            // program's file, leaves it empty.
            Assert.Equal(taken, globalClass.updateFile != "");
        }

        [Fact]
        public void AnEmptyListEndsBothChecks()
        {
            // With no files the list is empty, yet both checks still end with 1.
            Serve();
            globalClass.doneFirmwareCheck = globalClass.doneUpdateCheck = 3;
            autoUpdate.checkForFirmware();
            autoUpdate.checkForUpdates();
            Assert.Equal(new byte[] { 1, 1 }, new[] { globalClass.doneFirmwareCheck, globalClass.doneUpdateCheck });
        }

        [Fact]
        public void WithTheServerDownBothChecksFailAndTheToolCarriesOn()
        {
            SetClosedProxy();
            Assert.Empty(RunChecks());
            // 2 marks a check that could not reach the server. No prompt appears and the form
            // stays open.
            Assert.Equal(new byte[] { 2, 2 }, new[] { globalClass.doneFirmwareCheck, globalClass.doneUpdateCheck });
            Assert.True(form.Visible);
        }

        [Fact]
        public void NoUpdateFileSkipsTheChecksAndIsRemoved()
        {
            SetClosedProxy();
            // The wait must time out: neither counter may move within 2.5 seconds.
            Assert.False(ToolHost.PumpUntil(() => globalClass.doneFirmwareCheck + globalClass.doneUpdateCheck > 0, 2500), "a check ran");
            // By then the noupdate file must be gone.
            Assert.False(File.Exists(Path.Combine(ToolHost.Home, "Prinotra", "noupdate.bfu")));
        }
    }
}
