// Stand-ins for the device tools the firmware tool starts, acting on the emulated device (Device.cs) through its
// state file: blhost (the boot-loader host for a NObreath in boot mode, USB HID 15A2:0073, GD chipset 28E9:0380) and
// DfuSeCommand (the DFU loader for a Multilyzer in DFU mode). Started as blhost.exe and DfuSeCommand.exe (scripts
// next to Devices.exe); they print line by line what the tool reads and exit 0 on success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Devices
{
    internal static class Tools
    {
        /// <summary>blhost --usb VID,PID get-property 1 | flash-image FILE [erase] | reset</summary>
        public static int Blhost(string[] args)
        {
            string gd = args[1].ToLower() == "0x28e9,0x0380" ? "1" : "0";
            Dictionary<string, string> device = Device.Running().Values.FirstOrDefault(d => d["mode"] == "boot" && d["gd"] == gd);
            Console.WriteLine("Inject command '" + args[2] + "'");
            if (device == null)
            {
                Console.WriteLine("Error: UsbHidPeripheral() cannot open USB HID device (vid,pid=" + args[1] + ").");
                return 1;
            }
            if (args[2] == "get-property")
            {
                Console.WriteLine("Response status = 0 (0x0) Success.");
                Console.WriteLine("Response word 1 = 1258488064 (0x4b030000)");
                Console.WriteLine("Current Version = K3.0.0");
                return 0;
            }
            if (args[2] == "reset")
            {
                device["mode"] = "restart";
            }
            else if (args[2] == "flash-image")
            {
                List<List<byte>> regions = ReadHex(args[3]);
                if (regions == null || device["fail"] == "flash")
                {
                    Console.WriteLine("(1/1) 0% Erasing");
                    Console.WriteLine(regions == null ? "Error: invalid image file " + args[3] : "Error: kStatus_FlashCommandFailure (105)");
                    return 1;
                }
                for (int i = 1; i <= regions.Count; i++)
                {
                    foreach (int percent in new[] { 10, 50, 100 })
                    {
                        Console.WriteLine("(" + i + "/" + regions.Count + ") " + percent + "% Writing memory");
                        Thread.Sleep(200);
                    }
                }
                string image = Encoding.ASCII.GetString(regions.SelectMany(r => r).ToArray());
                Match config = Regex.Match(image, @"CONFIG V(\d+)"), firmware = Regex.Match(image, @"FIRMWARE (V\d+\.\d+)");
                if (config.Success)
                {
                    device["res"] = config.Groups[1].Value;
                    device["flashed"] = "config";
                }
                if (firmware.Success)
                {
                    device["fw"] = firmware.Groups[1].Value;
                    device["flashed"] = "firmware";
                }
            }
            Device.Save(device["port"], device);
            Console.WriteLine("Response status = 0 (0x0) Success.");
            return 0;
        }

        /// <summary>The data of an Intel hex file, one list per region (each type-04 record starts one); null if a record is bad.</summary>
        private static List<List<byte>> ReadHex(string file)
        {
            List<List<byte>> regions = new List<List<byte>>();
            foreach (string line in File.ReadAllLines(file).Where(l => l.StartsWith(":")))
            {
                byte[] record = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => Convert.ToByte(line.Substring(1 + 2 * i, 2), 16)).ToArray();
                if (record.Length < 5 || record.Length != record[0] + 5 || record.Sum(b => b) % 256 != 0)
                {
                    return null;
                }
                if (record[3] == 4 || (record[3] == 0 && regions.Count == 0))
                {
                    regions.Add(new List<byte>());
                }
                if (record[3] == 0)
                {
                    regions.Last().AddRange(record.Skip(4).Take(record[0]));
                }
            }
            return regions.Count > 0 ? regions : null;
        }

        /// <summary>DfuSeCommand -c -d --fn FILE: downloads a DfuSe image to the device in DFU mode, which then runs it.</summary>
        public static int DfuSe(string[] args)
        {
            Dictionary<string, string> device = Device.Running().Values.FirstOrDefault(d => d["mode"] == "dfu");
            string file = args[Array.IndexOf(args, "--fn") + 1];
            byte[] image = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
            if (device == null || Encoding.ASCII.GetString(image.Take(5).ToArray()) != "DfuSe" || device["fail"] == "flash")
            {
                Console.WriteLine(device == null ? "Error: no DFU device found" : "Error: download of " + file + " failed");
                return 1;
            }
            for (int percent = 0; percent <= 100; percent += 25)
            {
                Console.WriteLine("Upgrading - Download Phase (" + percent + "%)...");
                Thread.Sleep(200);
            }
            Match firmware = Regex.Match(Encoding.ASCII.GetString(image), @"FIRMWARE (V\d+\.\d+)");
            if (firmware.Success)
            {
                device["fw"] = firmware.Groups[1].Value;
            }
            device["mode"] = "restart";
            Device.Save(device["port"], device);
            Console.WriteLine("Upgrade successful !");
            return 0;
        }
    }
}
