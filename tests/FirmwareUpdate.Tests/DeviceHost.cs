using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Telerik.WinControls.UI;
using Xunit;

namespace FirmwareUpdate.Tests
{
    /// <summary>An emulated device (stubs/Devices) in the working folder, where the tool looks for its ports and devices; disposing unplugs it.</summary>
    internal sealed class Emulator : IDisposable
    {
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        private readonly Process process;
        private readonly string port;

        static Emulator()
        {
            // The tool starts the device tools next to the program, which here is the test host's folder.
            foreach (string tool in new[] { "blhost.exe", "DfuSeCommand.exe" })
            {
                Process.Start("ln", "-sf " + Path.Combine(Bin, tool) + " " + Path.Combine(Application.StartupPath, tool)).WaitForExit();
            }
        }

        public Emulator(string port, string kind, params string[] settings)
        {
            this.port = port;
            File.Delete(port + ".dev");
            this.process = Process.Start(new ProcessStartInfo("mono", Path.Combine(Bin, "Devices.exe") + " " + port + " " + kind + " " + string.Join(" ", settings)) { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.True(SpinWait.SpinUntil(() => File.Exists(port + ".dev"), 10000), "the device did not start");
        }

        /// <summary>What the device holds now (its state file).</summary>
        public string this[string key]
        {
            get { return File.ReadAllLines(this.port + ".dev").First(l => l.StartsWith(key + "=")).Substring(key.Length + 1); }
        }

        public void Dispose()
        {
            this.process.Kill();
            this.process.WaitForExit();
        }
    }

    internal static class DeviceHost
    {
        /// <summary>Starts the form with the tool's static fields as a new process has them (the form keeps its state there).</summary>
        public static firmwareUpdate Start()
        {
            typeof(firmwareUpdate).TypeInitializer.Invoke(null, null);
            return ToolHost.Start();
        }

        public static string Text(firmwareUpdate form, string label)
        {
            return ToolHost.Get<Control>(form, label).Text;
        }

        /// <summary>Pumps until the device row shows the type (or, for "", until no single device is shown).</summary>
        public static void WaitForType(firmwareUpdate form, string type, int timeoutMs = 15000)
        {
            Assert.True(ToolHost.PumpUntil(() => Text(form, "devicetype") == type, timeoutMs), "type shown: '" + Text(form, "devicetype") + "', expected '" + type + "'");
        }

        /// <summary>A firmware package: a zip of the named entries.</summary>
        public static string Package(string name, params string[] entriesAndContents)
        {
            string file = Path.Combine(Path.GetTempPath(), name);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(file)))
            {
                for (int i = 0; i < entriesAndContents.Length; i += 2)
                {
                    zip.PutNextEntry(new ZipEntry(entriesAndContents[i]));
                    byte[] data = Encoding.ASCII.GetBytes(entriesAndContents[i + 1]);
                    zip.Write(data, 0, data.Length);
                }
            }
            return file;
        }

        /// <summary>An Intel hex image with one region (type-04 record, then the text as data) per text.</summary>
        public static string Hex(params string[] regions)
        {
            Func<byte, byte[], string> record = (type, data) =>
            {
                byte[] r = new byte[] { (byte)data.Length, 0, 0, type }.Concat(data).ToArray();
                return ":" + BitConverter.ToString(r.Concat(new[] { (byte)(-r.Sum(b => b) & 255) }).ToArray()).Replace("-", "") + "\n";
            };
            return string.Concat(regions.Select((text, i) => record(4, new byte[] { 0, (byte)i }) + record(0, Encoding.ASCII.GetBytes(text)))) + ":00000001FF\n";
        }

        /// <summary>The NObreath package of the variant: config hex (resource V712) and a two-region firmware hex.</summary>
        public static string NObreathPackage(string variant, string version = "3.10")
        {
            string l = variant.ToLower();
            return Package(variant + "_Firmware_v" + version + (variant == "FeNObreath" ? ".fbf" : ".nbf"), l + "_config_v712.hex", Hex("CONFIG V712"), l + "_v" + version + ".hex", Hex("FIRMWARE V" + version, "part 2"));
        }

        /// <summary>Clicks the button of that text in a dialog or message box.</summary>
        public static void Press(Form box, string button)
        {
            All(box).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Picks the file in the tool's Browse dialog; returns the caption of a message box that follows (null if none), closing it.</summary>
        public static string Browse(firmwareUpdate form, string file)
        {
            string message = null;
            using (ToolHost.OnForm(f => f.Text == "Locate Firmware File", f =>
            {
                All(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = file;
                Press(f, "Open");
            }))
            using (ToolHost.OnForm(f => f != form && f.Text != "Locate Firmware File", f => { message = f.Text; f.Close(); }))
            {
                ToolHost.Get<RadButton>(form, "browsebut").PerformClick();
            }
            return message;
        }

        public static void DoubleClick(Control control)
        {
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0) });
        }
    }
}
