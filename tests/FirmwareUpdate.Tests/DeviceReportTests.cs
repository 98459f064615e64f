/*
 * Drives the firmware tool's main form against emulated NObreath and FeNObreath devices on COM7.
 * It checks the reports the form keeps in the NoBreathLogs table of its SQLite database, the
 * emulator's state file, and the text log written on a double-click. Each device is unplugged by
 * disposing its Emulator, and the test waits for the device row to clear before going on.
 */
using System;
using System.IO;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    public class DeviceReportTests
    {
        private static string LastReport()
        {
            // The highest logid is taken as the newest report; Rows[0] throws on an empty table,
            // which is why the callers first wait until the table has a row.
            return ToolHost.Query("SELECT logentry FROM NoBreathLogs ORDER BY logid DESC").Rows[0][0].ToString();
        }

        /// <summary>
        /// Each triple is the scc and smd settings and the expected due date: 2023/05/17 plus 60
        /// months gives 2028/05/17, the second case's 66 months give 2028/11/17, and 2024/03/15
        /// plus 60 months gives 2029/03/15.
        /// </summary>
        [Fact]
        public void DateCheckOfFourOhOneSetsTheDatesFromTheSmdDateAndStoresTheReport()
        {
            // The new due date is the smd date plus 60 months, or 66 when the old due date is over 13 months after manufacture.
            // An smd date of a later year than 2023 is as good.
            foreach (string[] device in new[] { new[] { "2022/11/01", "2023/05/17 10:30", "2028/05/17" }, new[] { "2022/01/10", "2023/05/17 10:30", "2028/11/17" }, new[] { "2022/11/01", "2024/03/15 10:30", "2029/03/15" } })
            {
                // Each device gets a freshly started form, and Start deletes the database first,
                // so reports from the previous device do not carry over.
                using (firmwareUpdate form = ToolHost.Start())
                {
                    // The smd value holds a space, so the whole setting is quoted; otherwise the
                    // emulator would get it as two arguments, because Emulator joins the settings
                    // with spaces.
                    using (Emulator nobreath = new Emulator("COM7", "NObreath", "fw=V4.01", "rg=F0074", "scc=" + device[0], "\"smd=" + device[1] + "\""))
                    {
                        Assert.True(ToolHost.PumpUntil(() => nobreath["cmv"].StartsWith(device[2]) && ToolHost.Get<RadGroupBox>(form, "radGroupBox3").Enabled, 40000), "due date: " + nobreath["cmv"]);
                        // This is a separate wait for the report, since it need not be stored yet
                        // when the due date shows on the device.
                        Assert.True(ToolHost.PumpUntil(() => ToolHost.Query("SELECT * FROM NoBreathLogs").Rows.Count > 0 && LastReport().Contains("After: " + device[2]), 10000));
                        Assert.Contains("Command: cmd\nBefore: 2021/02/03 10:00\nAfter: " + device[1] + "\n", LastReport());
                        // Besides the due date, the check leaves cmd holding the smd date and rg
                        // reading 29 in the device's state file.
                        Assert.Equal(new[] { device[1], "29" }, new[] { nobreath["cmd"], nobreath["rg"] });
                    }

                    // After the check, detection goes on: unplugging clears the row.
                    DeviceHost.WaitForType(form, "");
                }
            }
        }

        [Fact]
        public void GiReportFlagsAReadingOutOfRangeOrAMissingSensorAndTypeDoubleClickWritesTheLog()
        {
            // The double-click at the end writes to this file. Deleting it first leaves only this
            // run's text for the checks, and creating the folder lets the tool write there even if
            // the home folder has no Desktop.
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathLog.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(log));
            File.Delete(log);
            using (firmwareUpdate form = ToolHost.Start())
            {
                foreach (string setting in new[] { "span=1600", "gas=90", "sensor=0" })
                {
                    // Every device reuses COM7, so the next one is plugged only after the row has
                    // cleared.
                    using (new Emulator("COM7", "FeNObreath", setting))
                    {
                        DeviceHost.WaitForType(form, "FeNObreath");
                        // The method is private and is reached by reflection with its six
                        // arguments. It must return true, and the newest stored report must then
                        // start with the flag for that setting.
                        Assert.True((bool)ToolHost.Call(form, "saveGiInfo", false, null, false, false, "", ""));
                        Assert.StartsWith(setting == "sensor=0" ? "*SENSOR NOT CONNECTED* \nFeNObreath" : "*INCONSISTENCY* \nFeNObreath", LastReport());
                    }
                    DeviceHost.WaitForType(form, "");
                }
                DeviceHost.DoubleClick(ToolHost.Get<RadLabel>(form, "radLabel1"));
                string text = File.ReadAllText(log);
                Assert.Contains("(before firmware update)\n*SENSOR NOT CONNECTED* \nFeNObreath V3.01\nSerial No: NF100001\nPIN: XXXX\nK-factor", text);
                Assert.Contains("(before firmware update)\n*INCONSISTENCY* \nFeNObreath V3.01\nSerial No: NF100001\nPIN: XXXX\nSpan: 1600\nGas (ppb): 200", text);
            }
        }
    }
}
