/*
 * Checks how the form judges a firmware package picked through Browse against the emulated device
 * that is attached. DeviceHost.Package builds a package from its file name followed by pairs of
 * entry name and content. Browse gives the refusal text, Invalid File or Incompatible, or null
 * when the package is taken. After a package is taken, Shown reads the versions the form took from
 * it. The tests cover a Multilyzer, a plain and a GD-chipset FeNObreath, and a device in boot mode
 * that must be given a serial number before its package is judged.
 */
using System.IO;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    public class DevicePackageTests
    {
        /// <summary>
        /// Joins the file firmware version, the file binary version and radButton1's Enabled value
        /// with single spaces. An empty binary version therefore leaves two spaces together, as in
        /// "V4.10  True".
        /// </summary>
        private static string Shown(firmwareUpdate form)
        {
            return DeviceHost.Text(form, "filefw") + " " + DeviceHost.Text(form, "filebin") + " " + ToolHost.Get<RadButton>(form, "radButton1").Enabled;
        }

        [Fact]
        public void MultilyzerPackageIsRefusedForAnotherFamilyOrExtensionAndOtherwiseShowsItsVersions()
        {
            string package = DeviceHost.Package("Elvavik_Firmware_v1.30.bmf", "elvavik_v513.bin", "ELVAVIK V513", "elvavik_v1.30.dfu", "DfuSe FIRMWARE V1.30");
            using (firmwareUpdate form = ToolHost.Start())
            using (new Emulator("COM8", "Multilyzer", "model=3"))
            {
                DeviceHost.WaitForType(form, "Micro+");
                // The copy has the same contents under a .zip name and is still refused as Invalid
                // File, so the extension is checked.
                File.Copy(package, Path.ChangeExtension(package, ".zip"), true);
                Assert.Equal("Invalid File", DeviceHost.Browse(form, Path.ChangeExtension(package, ".zip")));
                Assert.Equal("Incompatible", DeviceHost.Browse(form, DeviceHost.Package("Gastro_Firmware_v2.00.bmf", "gastro_v600.bin", "GASTRO V600", "gastro_v2.00.dfu", "DfuSe")));
                // Neither refused package is kept: fwfile stays empty.
                Assert.Equal("", DeviceHost.Text(form, "fwfile"));
                Assert.Null(DeviceHost.Browse(form, package));
                // The binary version keeps the lower-case v of the entry name elvavik_v513.bin,
                // not the upper-case V of that entry's content.
                Assert.Equal("V1.30 v513 True", Shown(form));
            }
        }

        [Fact]
        public void NObreathPackageNeedsAConfigAndAMainImageBelowFourUnlessTheChipsetIsGD()
        {
            string main4 = DeviceHost.Hex("FIRMWARE V4.10");
            using (firmwareUpdate form = ToolHost.Start())
            {
                using (new Emulator("COM7", "FeNObreath"))
                {
                    DeviceHost.WaitForType(form, "FeNObreath");
                    // A package with a main image but no config entry is refused.
                    Assert.Equal("Incompatible", DeviceHost.Browse(form, DeviceHost.Package("FeNObreath_Firmware_v3.10.fbf", "fenobreath_v3.10.hex", DeviceHost.Hex("FIRMWARE V3.10"))));
                    // Even with a config entry, a main image of V4.10 is refused for a device
                    // without the GD chipset.
                    Assert.Equal("Incompatible", DeviceHost.Browse(form, DeviceHost.Package("FeNObreath_Firmware_v4.10.fbf", "fenobreath_config_v712.hex", DeviceHost.Hex("CONFIG V712"), "fenobreath_v4.10.hex", main4)));
                    // NObreathPackage builds the package this device accepts; its versions show as
                    // V3.10 and V712.
                    Assert.Null(DeviceHost.Browse(form, DeviceHost.NObreathPackage("FeNObreath")));
                    Assert.Equal("V3.10 V712 True", Shown(form));
                }
                // Waiting for the type to go empty makes sure the first emulator is gone before
                // the GD one takes COM7.
                DeviceHost.WaitForType(form, "");
                using (new Emulator("COM7", "FeNObreath", "gd=1", "fw=V4.03"))
                {
                    DeviceHost.WaitForType(form, "FeNObreath");
                    // With gd=1, the package the plain device took is refused. A GD package
                    // holding only a main image of V4.10 is taken instead, and it leaves the
                    // binary version empty.
                    Assert.Equal("Incompatible", DeviceHost.Browse(form, DeviceHost.NObreathPackage("FeNObreath")));
                    Assert.Null(DeviceHost.Browse(form, DeviceHost.Package("FeNObreathGD_Firmware_v4.10.fbf", "fenobreathgd_v4.10.hex", main4)));
                    Assert.Equal("V4.10  True", Shown(form));
                }
            }
        }

        [Fact]
        public void BootModeDeviceOfUnknownFamilyAsksForTheSerialNumberWhoseFamilyMustMatchThePackage()
        {
            string package = DeviceHost.NObreathPackage("FeNObreath");
            using (firmwareUpdate form = ToolHost.Start())
            {
                // A NObreath used last, as the start reads it from the database, does not vouch for a FeNObreath
                // package, though its name holds "nobreath" too.
                firmwareUpdate.lastDeviceUsed = "NObreath";
                using (new Emulator("COM7", "FeNObreath", "mode=boot"))
                {
                    // In boot mode the device shows as NObreath BM, not under its own family name.
                    DeviceHost.WaitForType(form, "NObreath BM");
                    RadGroupBox panel = ToolHost.Get<RadGroupBox>(form, "snPanel");
                    // Each pass browses the package again: Browse gives no refusal and the serial
                    // panel shows, and only the serial typed afterwards decides the outcome.
                    foreach (string serial in new[] { "NN100001", "NF100001" })
                    {
                        Assert.Null(DeviceHost.Browse(form, package));
                        Assert.True(panel.Visible);
                        ToolHost.Get<RadTextBoxControl>(form, "deviceSN").Text = serial;
                        string message = null;
                        // Any other form that opens during the click has its text captured and is
                        // then closed, so a message box cannot hold the test up. message stays
                        // null when no such form opens.
                        using (ToolHost.OnForm(f => f != form, f => { message = f.Text; f.Close(); }))
                        {
                            ToolHost.Get<RadButton>(form, "radButton4").PerformClick();
                        }
                        // NN100001 must bring up Incompatible, and NF100001 must bring up no
                        // message at all.
                        Assert.Equal(serial == "NN100001" ? "Incompatible" : null, message);
                    }
                    // After the serial that matches, the panel hides and the package's versions
                    // show just as they did for the plain FeNObreath.
                    Assert.False(panel.Visible);
                    Assert.Equal("V3.10 V712 True", Shown(form));
                }
            }
        }
    }
}
