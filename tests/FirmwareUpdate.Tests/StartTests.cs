using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    public class StartTests
    {
        [Fact]
        public void FreshStartWritesAndMigratesTheSeedDatabaseAndOpensTranslated()
        {
            using (firmwareUpdate form = ToolHost.Start())
            {
                Assert.Equal("5", ToolHost.Query("SELECT versionno FROM dataversion").Rows[0][0].ToString());
                string[] tables = ToolHost.Query("SELECT name FROM sqlite_master WHERE type = 'table'").Rows.Cast<DataRow>().Select(r => r[0].ToString().ToLower()).ToArray();
                Assert.Superset(new[] { "lastdevice", "proxysettings", "nobreathlogs", "debuglogs" }.ToHashSet(), tables.ToHashSet());
                Assert.StartsWith("Elvavik Firmware Update Tool v", ToolHost.Get<RadGroupBox>(form, "radGroupBox1").Text);
                Assert.Equal(new[] { "Deutsch", "English" }, ToolHost.Get<RadDropDownList>(form, "languageid").Items.Select(i => i.Text));
                Assert.Equal("Language:", ToolHost.Get<RadLabel>(form, "radLabel7").Text);
            }
        }

        [Fact]
        public void LanguageChangeIsStoredAndSwitchesTheTextsBothWays()
        {
            using (firmwareUpdate form = ToolHost.Start())
            {
                RadDropDownList languages = ToolHost.Get<RadDropDownList>(form, "languageid");
                languages.SelectedIndex = languages.Items.ToList().FindIndex(i => i.Text == "Deutsch");
                Assert.Equal("2", ToolHost.Query("SELECT languageid FROM firmware_settings").Rows[0][0].ToString());
                Assert.Equal("Sprache:", ToolHost.Get<RadLabel>(form, "radLabel7").Text);
                Assert.Equal("Durchsuchen", ToolHost.Get<RadButton>(form, "browsebut").Text);
                Assert.StartsWith("Elvavik Firmware-Aktualisierung v", ToolHost.Get<RadGroupBox>(form, "radGroupBox1").Text);

                languages.SelectedIndex = languages.Items.ToList().FindIndex(i => i.Text == "English");
                Assert.Equal("1", ToolHost.Query("SELECT languageid FROM firmware_settings").Rows[0][0].ToString());
                Assert.Equal("Language:", ToolHost.Get<RadLabel>(form, "radLabel7").Text);
            }
        }

        [Fact]
        public void StartArgumentsPresetThePackageAndRecoveryModeAndCloseStartsTheExe()
        {
            string marker = Path.Combine(Application.StartupPath, "recoverytool.ran");
            string exe = Path.Combine(Application.StartupPath, "recoverytool.exe");
            File.Delete(marker);
            File.WriteAllText(exe, "#!/bin/sh\ntouch '" + marker + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + exe).WaitForExit();
            Directory.CreateDirectory(Path.Combine(ToolHost.Home, "Prinotra"));
            File.WriteAllText(Path.Combine(ToolHost.Home, "Prinotra", "noupdate.bfu"), "");

            Thread main = new Thread(() => typeof(firmwareUpdate).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "/data/pack.nbf", "recoverytool.exe" } }));
            main.SetApartmentState(ApartmentState.STA);
            main.Start();
            Assert.True(SpinWait.SpinUntil(() => Application.OpenForms.Count > 0 && ToolHost.Get<System.Windows.Forms.Timer>(Application.OpenForms[0], "conTimer").Enabled, 10000));
            Form form = Application.OpenForms[0];
            form.Invoke((MethodInvoker)delegate
            {
                Assert.Equal("/data/pack.nbf", ToolHost.Get<RadTextBoxControl>(form, "fwfile").Text);
                Assert.False(ToolHost.Get<RadButton>(form, "browsebut").Visible);
                Assert.EndsWith("(Recovery Mode)", ToolHost.Get<RadGroupBox>(form, "radGroupBox1").Text);
                ToolHost.Get<RadButton>(form, "radButton2").PerformClick();
            });
            Assert.True(main.Join(15000), "the tool did not exit");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(marker), 5000), "Close did not start the exe");
        }
    }
}
