using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    public class DeviceUpdateTests
    {
        private static void StartUpdate(firmwareUpdate form, string type, string package)
        {
            DeviceHost.WaitForType(form, type);
            Assert.Null(DeviceHost.Browse(form, package));
            ToolHost.Get<RadButton>(form, "radButton1").PerformClick();
        }

        private static void WaitForClose(firmwareUpdate form)
        {
            Assert.True(ToolHost.PumpUntil(() => DeviceHost.Text(form, "nextbut") == "Close", 120000), "the update did not finish: " + DeviceHost.Text(form, "statuslab"));
            Assert.DoesNotContain("Failed", DeviceHost.Text(form, "finishedLabel"));
        }

        [Fact]
        public void MultilyzerUpdateSendsTheResourceByXmodemThenTheFirmwareByDfu()
        {
            string package = DeviceHost.Package("Elvavik_Firmware_v1.30.bmf", "elvavik_v513.bin", "ELVAVIK RESOURCE V513 ".PadRight(300, '.'), "elvavik_v1.30.dfu", "DfuSe FIRMWARE V1.30");
            using (new Emulator("COM8", "Multilyzer", "model=1"))
            {
                using (firmwareUpdate form = DeviceHost.Start())
                {
                    StartUpdate(form, "PiCO Simple", package);
                    RadButton next = ToolHost.Get<RadButton>(form, "nextbut");
                    next.PerformClick();
                    Assert.True(ToolHost.PumpUntil(() => next.Enabled, 15000), "no DFU device");
                    next.PerformClick();
                    WaitForClose(form);
                }
                using (firmwareUpdate form = DeviceHost.Start())
                {
                    DeviceHost.WaitForType(form, "PiCO Simple");
                    Assert.Equal(new[] { "V1.30", "V513" }, new[] { DeviceHost.Text(form, "devicefw"), DeviceHost.Text(form, "devicebin") });
                }
            }
        }

        [Fact]
        public void NObreathUpdateFlashesConfigAndFirmwareInBootModeThenWritesTheKFactorAndStoresTheGiReports()
        {
            using (Emulator device = new Emulator("COM7", "FeNObreath"))
            using (firmwareUpdate form = DeviceHost.Start())
            {
                StartUpdate(form, "FeNObreath", DeviceHost.NObreathPackage("FeNObreath"));
                WaitForClose(form);
                Assert.Equal(new[] { "V3.10", "V712" }, new[] { DeviceHost.Text(form, "devicefw"), DeviceHost.Text(form, "devicebin") });
                Assert.All(Enumerable.Range(1, 5), i => Assert.True(ToolHost.Get<RadCheckBox>(form, "step" + i + "Check").Checked));
                Assert.Equal(new[] { "50", "1.07", "1.10" }, new[] { device["cct"], device["cca"], device["ccc"] });
                string[] reports = ToolHost.Query("SELECT postupdate || logentry FROM NoBreathLogs ORDER BY logid").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray();
                Assert.Equal(2, reports.Length);
                Assert.Contains("FeNObreath V3.01", reports[0]);
                Assert.StartsWith("1", reports[1]);
                Assert.Contains("FeNObreath V3.10\nSerial No: NF100001\nPIN: XXXX\n", reports[1]);
                Assert.Contains("K-factor: 1.07 / 1.10", reports[1]);
            }
        }

        [Fact]
        public void GdNObreathUpdateFlashesTheFirmwareOnlyAndFromFourFiveTurnsOnBluetooth()
        {
            using (Emulator device = new Emulator("COM7", "NObreath", "gd=1", "fw=V4.03"))
            using (firmwareUpdate form = DeviceHost.Start())
            {
                StartUpdate(form, "NObreath", DeviceHost.Package("NObreathGD_Firmware_v4.10.nbf", "nobreathgd_v4.10.hex", DeviceHost.Hex("FIRMWARE V4.10")));
                WaitForClose(form);
                Assert.Equal(new[] { "V4.10", "650", "1.10", "on" }, new[] { device["fw"], device["res"], device["ccc"], device["bluetooth"] });
            }
        }

        [Fact]
        public void NewerPackageInDownloadsIsOfferedAndYesStartsTheUpdateWhoseFailingFlashIsReportedBeforeClosing()
        {
            DirectoryInfo downloads = Directory.CreateDirectory(Path.Combine(ToolHost.Home, "Prinotra", "Downloads"));
            Array.ForEach(downloads.GetFiles("*Firmware*"), f => f.Delete());
            File.Copy(DeviceHost.NObreathPackage("NObreath"), Path.Combine(downloads.FullName, "nobreath_Firmware_v3.10.nbf"));
            string recovery = Path.Combine(ToolHost.Home, "recoverinfo.bxd");
            File.WriteAllText(recovery, "");
            string[] messages = new string[2];
            using (Emulator device = new Emulator("COM7", "NObreath", "fail=flash"))
            using (firmwareUpdate form = DeviceHost.Start())
            using (ToolHost.OnForm(f => f.Text == "New Firmware", f => { messages[0] = f.Text; DeviceHost.Press(f, "Yes"); }))
            using (ToolHost.OnForm(f => f != form && f.Text != "New Firmware", f => { messages[1] = f.Text; f.Close(); }))
            {
                ToolHost.Call(form, "updateLatestFirmware");
                Timer close = ToolHost.Get<Timer>(form, "closeTimer");
                Assert.True(ToolHost.PumpUntil(() => close.Enabled, 60000), "the update did not fail: " + DeviceHost.Text(form, "statuslab"));
                close.Stop();
                Assert.Equal(new[] { "New Firmware", "Failed" }, messages);
                Assert.Equal(Path.Combine(downloads.FullName, "nobreath_Firmware_v3.10.nbf"), DeviceHost.Text(form, "fwfile"));
                Assert.Equal("Failed To Update", DeviceHost.Text(form, "statuslab"));
                Assert.Equal("boot", device["mode"]);
                Assert.False(File.Exists(recovery));
            }
        }
    }
}
