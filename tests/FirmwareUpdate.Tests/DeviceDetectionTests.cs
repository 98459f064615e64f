using System;
using System.IO;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    public class DeviceDetectionTests
    {
        [Fact]
        public void DevicesShowTheirTypeAndVersionsTwoOrNoneLeaveTheFileGroupOffAndUnpluggingClearsTheRow()
        {
            using (firmwareUpdate form = DeviceHost.Start())
            {
                RadGroupBox fileGroup = ToolHost.Get<RadGroupBox>(form, "radGroupBox3");
                using (Emulator nobreath = new Emulator("COM7", "FeNObreath", "fw=V3.02", "res=640"))
                {
                    using (new Emulator("COM8", "Multilyzer", "model=5", "fw=V2.04", "res=610"))
                    {
                        ToolHost.PumpUntil(() => false, 6000);
                        Assert.Equal("", DeviceHost.Text(form, "devicetype"));
                        Assert.False(fileGroup.Enabled);
                    }
                    DeviceHost.WaitForType(form, "FeNObreath");
                    Assert.Equal(new[] { "V3.02", "V640", "Connected" }, new[] { DeviceHost.Text(form, "devicefw"), DeviceHost.Text(form, "devicebin"), DeviceHost.Text(form, "devicestatus") });
                    Assert.True(fileGroup.Enabled);
                }
                DeviceHost.WaitForType(form, "");
                Assert.False(fileGroup.Enabled);

                using (new Emulator("COM8", "Multilyzer", "model=5", "fw=V2.04", "res=610"))
                {
                    DeviceHost.WaitForType(form, "Gastro+");
                    Assert.Equal(new[] { "V2.04", "V610" }, new[] { DeviceHost.Text(form, "devicefw"), DeviceHost.Text(form, "devicebin") });
                    Assert.True(fileGroup.Enabled);
                }
            }
        }

        [Fact]
        public void WithDebugTxtTheConnectionLogIsKeptAndLanguageDoubleClickWritesIt()
        {
            string debug = Path.Combine(Application.StartupPath, "debug.txt"), log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FWUpdateConnectionLog.txt");
            File.WriteAllText(debug, "");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.Delete(log);
            try
            {
                using (firmwareUpdate form = DeviceHost.Start())
                using (new Emulator("COM7", "EZbreath"))
                {
                    DeviceHost.WaitForType(form, "EZbreath");
                    Assert.Contains("Found com device: USB Serial Device (COM7)", ToolHost.Query("SELECT logentry FROM debuglogs").Rows[0][0].ToString());
                    DeviceHost.DoubleClick(ToolHost.Get<RadLabel>(form, "radLabel7"));
                    Assert.Contains("Found NObreath variant - firmware versions: V3.01 - 1,V650", File.ReadAllText(log));
                }
            }
            finally
            {
                File.Delete(debug);
                Program.doDebug = false;
            }
        }
    }
}
