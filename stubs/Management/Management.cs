// Stand-in for WMI (System.Management), compiled into the program (Mono's Get() throws): a query over
// Win32_PnPEntity with LIKE conditions joined by OR, answered from the devices that the device stand-in
// (stubs/Devices) presents. Each running device keeps a state file COMn.dev in the working folder; it is listed
// while its process lives, as the Plug and Play entity of its current mode.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        public ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        /// <summary>The object path, as WMI writes it: the class and its key, DeviceID.</summary>
        public string Path
        {
            get { return @"\\" + Environment.MachineName + @"\root\cimv2:Win32_PnPEntity.DeviceID=""" + ((string)this["DeviceID"]).Replace(@"\", @"\\") + @""""; }
        }

        public object this[string name]
        {
            get
            {
                object value;
                if (!this.properties.TryGetValue(name, out value))
                {
                    throw new ArgumentException("Not found: " + name);
                }
                return value;
            }
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public List<ManagementObject> Get()
        {
            Match where = Regex.Match(this.query, @"^\s*SELECT \* FROM Win32_PnPEntity(?:\s+WHERE\s+(.*))?$", RegexOptions.IgnoreCase);
            if (!where.Success)
            {
                throw new ArgumentException("Invalid query: " + this.query);
            }
            List<ManagementObject> found = new List<ManagementObject>();
            foreach (ManagementObject entity in Entities())
            {
                if (!where.Groups[1].Success || Regex.Split(where.Groups[1].Value, @"\s+or\s+", RegexOptions.IgnoreCase).Any(c => Like(entity, c)))
                {
                    found.Add(entity);
                }
            }
            return found;
        }

        /// <summary>One condition "Property LIKE 'pattern'": % is any text, _ one character, [..] one of a set; case is ignored.</summary>
        private static bool Like(ManagementObject entity, string condition)
        {
            Match m = Regex.Match(condition.Trim(), @"^(\w+)\s+like\s+'(.*)'$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                throw new ArgumentException("Invalid condition: " + condition);
            }
            string pattern = "^" + Regex.Replace(m.Groups[2].Value, @"\[[^\]]*\]|%|_|[^%_\[]+", t => t.Value == "%" ? ".*" : t.Value == "_" ? "." : t.Value.StartsWith("[") ? t.Value : Regex.Escape(t.Value)) + "$";
            object value = entity[m.Groups[1].Value];
            return value != null && Regex.IsMatch(value.ToString(), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>The entities of the devices whose process still runs, each in its current mode.</summary>
        private static IEnumerable<ManagementObject> Entities()
        {
            foreach (string file in Directory.GetFiles(Directory.GetCurrentDirectory(), "COM*.dev"))
            {
                Dictionary<string, string> state;
                try
                {
                    state = File.ReadAllLines(file).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
                }
                catch (IOException)
                {
                    continue;
                }
                if (!state.ContainsKey("pid") || !Directory.Exists("/proc/" + state["pid"]))
                {
                    continue;
                }
                string port = System.IO.Path.GetFileNameWithoutExtension(file), serial = state["sn"];
                bool nobreath = state["family"] == "NObreath";
                string mode = state["mode"];
                if (mode == "serial" && nobreath)
                {
                    yield return Entity("USB Serial Device (" + port + ")", @"USB\VID_1FC9&PID_0094\" + serial, "Ports");
                }
                else if (mode == "serial")
                {
                    yield return Entity("STMicroelectronics Virtual COM Port (" + port + ")", @"USB\VID_0483&PID_5740\" + serial, "Ports");
                }
                else if (mode == "boot")
                {
                    yield return Entity("USB Input Device", state["gd"] == "1" ? @"HID\VID_28E9&PID_0380\" + serial : @"HID\VID_15A2&PID_0073\" + serial, "HIDClass");
                }
                else if (mode == "dfu")
                {
                    yield return Entity("STM Device in DFU Mode", @"USB\VID_0483&PID_DF11\" + serial, "USB");
                }
            }
        }

        private static ManagementObject Entity(string name, string deviceId, string pnpClass)
        {
            return new ManagementObject(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "Caption", name }, { "Name", name }, { "DeviceID", deviceId }, { "PNPClass", pnpClass } });
        }
    }
}
