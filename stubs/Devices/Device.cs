// Stand-in for the breath analysers the firmware tool talks to: one emulated device per process, of the NObreath
// family (NObreath, FeNObreath, EZbreath; firmware V3.x/V4.x; the GD chipset) or the Multilyzer family (models 1-7).
//   mono Devices.exe COM7 FeNObreath [key=value ...]    (keys as in the state file: fw, res, gd, mode, sn, span, ...)
//   mono Devices.exe COM8 Multilyzer model=3 [key=value ...]
// It serves a pseudo-terminal, linked as COMn in the working folder while the device is in serial mode, answers
// the commands the tool sends, and keeps its state in COMn.dev there, which the WMI stand-in and the device-tool
// stand-ins (blhost, DfuSeCommand: Tools.cs) read, and which the tools change while the device is in boot or DFU mode.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using WCSC.Commdrv;

namespace Devices
{
    internal static class Device
    {
        private const byte SOH = 0x01, EOT = 0x04, ACK = 0x06, NAK = 0x15;
        private static readonly TtyPort Port = new TtyPort();
        private static string name, slave;
        private static Dictionary<string, string> state;

        [DllImport("libc")]
        private static extern int symlink(string target, string link);

        [DllImport("libc")]
        private static extern int rename(string from, string to);

        private static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "blhost")
            {
                return Tools.Blhost(args.Skip(1).ToArray());
            }
            if (args.Length > 0 && args[0] == "dfuse")
            {
                return Tools.DfuSe(args.Skip(1).ToArray());
            }
            name = args[0];
            bool nobreath = args[1] != "Multilyzer";
            string prefix = args[1] == "FeNObreath" ? "NF" : args[1] == "EZbreath" ? "NE" : nobreath ? "NN" : "ML";
            state = new Dictionary<string, string>
            {
                { "port", name }, { "pid", System.Diagnostics.Process.GetCurrentProcess().Id.ToString() }, { "family", nobreath ? "NObreath" : "Multilyzer" },
                { "variant", args[1] }, { "model", "3" }, { "mode", "serial" }, { "fw", nobreath ? "V3.01" : "V1.23" }, { "res", nobreath ? "650" : "512" },
                { "gd", "0" }, { "sn", prefix + "100001" }, { "pin", "4321" }, { "span", "1000" }, { "gas", "200" }, { "sensor", "1" }, { "fail", "" },
                { "rg", "29" }, { "cmd", "2021/02/03 10:00" }, { "smd", "2023/05/17 10:30" }, { "cmv", "2023/11/17 10:30" }, { "scc", "2022/11/01 09:00" },
                { "cct", "45" }, { "cca", "1.00" }, { "ccc", "1.00" }, { "sm", "C" }, { "bluetooth", "off" }, { "flashed", "" },
            };
            foreach (string arg in args.Skip(2))
            {
                state[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
            }
            slave = Port.OpenPseudoTerminal();
            File.Delete(name);
            Save(name, state);
            Console.WriteLine(name + ": " + state["variant"] + " " + state["fw"] + " on " + slave);
            StringBuilder line = new StringBuilder();
            while (true)
            {
                if (state["mode"] != "serial")
                {
                    // Off its COM port (boot or DFU mode): the tools change the state until the device is back on it. After a
                    // reset it is away for a while, then starts its boot loader if it has a new configuration to load.
                    Link(false);
                    Thread.Sleep(200);
                    Port.DiscardInput();
                    state = Load(name + ".dev");
                    if (state["mode"] == "restart")
                    {
                        Thread.Sleep(3000);
                        state["mode"] = state["flashed"] == "config" ? "boot" : "serial";
                        state["flashed"] = "";
                        Save(name, state);
                    }
                    continue;
                }
                Link(true);
                int b = Port.ReadByte(200);
                if (b == '\r' || b == '\n')
                {
                    string command = line.ToString().Trim();
                    line.Clear();
                    if (command != "")
                    {
                        string reply = nobreath ? NObreath(command) : Multilyzer(command);
                        Port.Write(Encoding.ASCII.GetBytes(reply), 0, reply.Length);
                        Save(name, state);
                        if (command == "D" && !nobreath)
                        {
                            Receive();
                        }
                    }
                }
                else if (b >= 0)
                {
                    line.Append((char)b);
                }
            }
        }

        /// <summary>A NObreath answers each command (ending in CR) with its bare value, "ack" or "nak"; gi with lines ending in LF CR.</summary>
        private static string NObreath(string command)
        {
            string[] parts = command.Split(',');
            string value = parts.Length > 1 ? command.Substring(command.IndexOf(',') + 1) : "";
            switch (parts[0])
            {
                case "ga": return state["variant"];
                case "gv": return state["fw"];
                case "gg": return "1,V" + state["res"];
                case "gh": return state["gd"] == "1" ? "GD32F303" : "LPC1549";
                case "gi": return Report();
                case "b":
                    state["mode"] = "boot";
                    return "";
                case "rg": return state["rg"];
                case "rc":
                    state["rg"] = "29";
                    return "ack";
                case "ro": return "ack";
                case "xs": case "xc": return value == "1960" ? "ack" : "nak";
                case "xd": return value == "7854" ? "" : "nak";
                case "smC": case "smL": case "smE":
                    state["sm"] = parts[0].Substring(2);
                    return "ack";
                case "smc": return state["sm"] == "L" ? "locked" : "open";
                case "smd": case "cmd": case "cmv": case "scc": return state[parts[0]];
                case "dr": return "Due date    : " + state["cmv"];
                case "cmM": case "cmV": return SetDate(parts[0] == "cmM" ? "cmd" : "cmv", parts);
                case "cmS": case "ccS": return "ack";
                case "ccT": case "ccA": case "ccC":
                    state[parts[0].ToLower()] = value;
                    return "ack";
                case "cct": return state["cct"];
                case "cca": case "ccc": return KFactor(state[parts[0]]);
                case "+BTLE":
                    state["bluetooth"] = "on";
                    return "done\n\r";
                default: return "nak";
            }
        }

        /// <summary>cmM/cmV,Y,M,D,h,m set the calibration date (cmd) or the due date (cmv).</summary>
        private static string SetDate(string key, string[] parts)
        {
            try
            {
                int[] n = parts.Skip(1).Select(int.Parse).ToArray();
                state[key] = new DateTime(n[0], n[1], n[2], n[3], n[4], 0).ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture);
                return "ack";
            }
            catch (Exception)
            {
                return "nak";
            }
        }

        /// <summary>A K-factor written in tenths (older firmware, e.g. 11) reads back as 1.1.</summary>
        private static string KFactor(string stored)
        {
            return stored.Contains(".") ? stored : (int.Parse(stored) / 10.0).ToString(CultureInfo.InvariantCulture);
        }

        private static string Report()
        {
            string report = "\n\r" + state["variant"] + " " + state["fw"] + "\n\rSerial No: " + state["sn"] + "\n\rPIN: " + state["pin"] + "\n\r";
            if (state["sensor"] == "1")
            {
                report += "Span: " + state["span"] + "\n\rGas (ppb): " + state["gas"] + "\n\r";
            }
            return report + "K-factor: " + KFactor(state["cca"]) + " / " + KFactor(state["ccc"]) + "\n\rDue date: " + state["cmv"] + "\n\r";
        }

        /// <summary>A Multilyzer answers v (model digit), V (firmware), p (resource) and D (then receives the resource file).</summary>
        private static string Multilyzer(string command)
        {
            switch (command)
            {
                case "v": return state["model"] + "\r\n";
                case "V": return state["fw"] + "\r\n";
                case "p": return "P" + state["res"] + "\r\n";
                case "D": return "D\r\n";
                default: return "?\r\n";
            }
        }

        /// <summary>
        /// Receives the resource file by XMODEM (asking with 'C' for CRC-16 blocks), takes its version from the "V..." in
        /// its first 64 bytes, then restarts in DFU mode for the firmware stage.
        /// </summary>
        private static void Receive()
        {
            List<byte> file = new List<byte>();
            int b = -1;
            for (int tries = 0; tries < 60 && b != SOH; tries++)
            {
                Port.Write(new[] { (byte)'C' }, 0, 1);
                b = Port.ReadByte(1000);
            }
            while (b == SOH)
            {
                byte[] block = new byte[132];
                int got = 0;
                while (got < block.Length && (b = Port.ReadByte(1000)) >= 0)
                {
                    block[got++] = (byte)b;
                }
                byte[] data = block.Skip(2).Take(128).ToArray();
                bool good = got == 132 && block[0] + block[1] == 255 && TtyPort.Crc16(data) == (block[130] << 8 | block[131]);
                if (good && block[0] == (byte)(file.Count / 128 + 1))
                {
                    file.AddRange(data);
                }
                Port.Write(new[] { good ? ACK : NAK }, 0, 1);
                b = Port.ReadByte(10000);
            }
            if (b != EOT)
            {
                return;
            }
            Port.Write(new[] { ACK }, 0, 1);
            Match version = Regex.Match(Encoding.ASCII.GetString(file.Take(64).ToArray()), @"[Vv](\d+)");
            if (version.Success)
            {
                state["res"] = version.Groups[1].Value;
            }
            Thread.Sleep(1000);
            state["mode"] = "dfu";
            Save(name, state);
        }

        private static void Link(bool present)
        {
            if (present && !File.Exists(name))
            {
                symlink(slave, name);
            }
            else if (!present && File.Exists(name))
            {
                File.Delete(name);
            }
        }

        public static Dictionary<string, string> Load(string file)
        {
            return File.ReadAllLines(file).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
        }

        /// <summary>Writes the state whole (a new file renamed over the old), so that readers never see half of it.</summary>
        public static void Save(string port, Dictionary<string, string> values)
        {
            File.WriteAllLines(port + ".new", values.Select(v => v.Key + "=" + v.Value));
            rename(port + ".new", port + ".dev");
        }

        /// <summary>The running devices (state file and living process) in the working folder, by port name.</summary>
        public static Dictionary<string, Dictionary<string, string>> Running()
        {
            return Directory.GetFiles(".", "COM*.dev").Select(Load).Where(s => Directory.Exists("/proc/" + s["pid"]))
                .ToDictionary(s => s["port"], s => s);
        }
    }
}
