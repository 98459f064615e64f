/*
 * Detects the attached device and keeps the commports table and the form's labels in step with it.
 * devCheck asks WMI in turn for HID boot-mode devices, DFU devices and serial ports, reads
 * firmware through the SerialPort objects in devicePorts, adds or updates rows, and deletes rows
 * whose port has gone. It then uses Invoke to run updateDebug and updateDevices on the thread that
 * owns the form. updateDevices acts only when exactly one current row exists. Depending on stageOn
 * and the row's flag columns, it continues a boot-mode step, starts a k-factor or date-check
 * thread, or offers an update through startUpdate. styleboxes colours the group-box borders, and
 * updateFinal shows the end screen.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Threading;
using System.IO.Ports;
using System.Management;
using Telerik.WinControls.UI;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using Telerik.WinControls;
using System.Runtime.InteropServices;
using System.Linq;
namespace FirmwareUpdate
{
    public partial class firmwareUpdate : RadForm
    {
        /// <summary>
        /// Runs one full detection pass. Progress is collected in newDeviceInfo as timestamped
        /// lines and handed to updateDebug at the end. The flag fields lastDevName and
        /// isNoBreathGD, and the version fields binVersion and dfuVersion, stay set after the call
        /// and are read by later code.
        /// </summary>
        private void devCheck()
        {
            // doingChk stays true for the whole pass. It is cleared only after the two Invoke
            // calls below, so an exception caught inside the try still lets it reset.
            doingChk = true;
            string newDeviceInfo = "";

            try
            {
                // Timestamps are built from the raw Hour, Minute and Second values with no zero
                // padding, so 09:05:03 is logged as "9:5:3".
                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Starting device lookup";

                string dfuDevName = "";
                bool gotdfu = false;
                bool gotBootMode = false;
                string dispName = "";

                // Looks at every PnP entity whose class contains HID. A match on the device path
                // marks a device that is already in boot mode.
                ManagementObjectSearcher hids = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity where pnpclass like '%HID%'");
                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Searching human interface devices";
                foreach (ManagementObject dev in hids.Get())
                {
                    try
                    {
                        // Caption is tried first, then Name, and a failure to read either is
                        // ignored. The name is only used for the log line.
                        dispName = dev["Caption"].ToString();
                    }
                    catch
                    {
                        try
                        {
                            dispName = dev["Name"].ToString();
                        }
                        catch
                        {

                        }
                    }
                    newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found human interface device: " + dispName;

                    // The device path is lower-cased and must contain both substrings. The first
                    // pair clears isNoBreathGD and the second sets it, and updateDevices later
                    // reads that flag. break stops at the first match, so only one boot device is
                    // ever recorded.
                    if ( dev.Path.ToString().ToLower().Contains("15a2") && dev.Path.ToString().ToLower().Contains("0073") )
                    {
                        isNoBreathGD = false;
                        gotBootMode = true;
                        break;
                    }
                    if (dev.Path.ToString().ToLower().Contains("28e9") && dev.Path.ToString().ToLower().Contains("0380"))
                    {
                        isNoBreathGD = true;
                        gotBootMode = true;
                        break;
                    }

                }
                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Finished human interface devices, found boot device: " + gotBootMode.ToString();

                // The DFU search is skipped when a boot device was already seen or when
                // noBreathOnly is set. A device counts only if its Name contains "DFU" and, in
                // lower case, "st".
                if (!gotBootMode && !noBreathOnly)
                {
                    ManagementObjectSearcher myDFUScope = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%DFU%'");
                    foreach (ManagementObject dev in myDFUScope.Get())
                    {
                        try
                        {
                            dfuDevName = dev["Name"].ToString();
                        }
                        catch
                        {

                        }
                        if (dfuDevName.ToLower().Contains("st"))
                        {
                            gotdfu = true;
                            break;
                        }
                    }
                }

                // Serial devices are picked either by a caption holding "(COM" followed by a
                // digit, or by a DeviceID containing the given fragment. The query is built here
                // but only run when the COM scan below takes place.
                ManagementObjectSearcher myComScope = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption LIKE '%(COM[0-9]%' or deviceid like '%1Fc9%'");
                // removeDevs begins with the port of every current row whose type is neither pico
                // nor gastrocheck. Each port found again during the scan is taken out, so what is
                // left at the end are rows for devices that have gone, and those rows are deleted.
                // Pico and gastrocheck rows are never deleted by this method.
                List<string> removeDevs = new List<string>();
                // CurrentRows leaves out rows already marked deleted. The view is live, so rows
                // added later in this pass show up in it, and the next port's lookups see them.
                DataView dv = new DataView(commports);
                dv.RowStateFilter = DataViewRowState.CurrentRows;
                for (int x = 0; x < dv.Count; x++)
                {
                    if (dv[x]["devicetype"].ToString().ToLower() != "pico" && dv[x]["devicetype"].ToString().ToLower() != "gastrocheck") removeDevs.Add(dv[x]["commport"].ToString());
                }
                string comName = "";
                // The COM scan runs only when no DFU or boot device was found. The removal loop
                // still runs either way, so finding such a device deletes every non-pico,
                // non-gastrocheck row and leaves the single DFU or boot row added at the end.
                if ((!gotdfu) && (!gotBootMode))
                {
                    newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Searching com devices";

                    foreach (ManagementObject dev in myComScope.Get())
                    {
                        // comName is cleared for each device, so one port's caption never carries
                        // over to the next.
                        comName = "";
                        try
                        {
                            comName = dev["Caption"].ToString();
                        }
                        catch
                        {
                            try
                            {
                                comName = dev["Name"].ToString();
                            }
                            catch
                            {

                            }
                        }

                        newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found com device: " + comName;
                        // An entry without a Name is read here as an empty name.
                        if ((dev["DeviceID"].ToString().ToLower().Contains("vid_1b45") && (dev["DeviceID"].ToString().ToLower().Contains("pid_1014") || dev["DeviceID"].ToString().ToLower().Contains("pid_abba"))) ||
                            (Convert.ToString(dev["Name"]).ToLower().Contains("elvavik") || Convert.ToString(dev["Name"]).ToLower().Contains("stmicroelectronics virtual com port")) || Convert.ToString(dev["Name"]).ToLower().Contains("mantis"))
                        {
                            // A device is taken for this branch by its DeviceID vid/pid pair or by
                            // one of three name fragments. Because of the else-if, a device
                            // matching here is never checked against the second family below.
                            newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found multilyzer";

                            // With noBreathOnly set, these ports are logged but stay in
                            // removeDevs, so any existing row for them is deleted below.
                            if (!noBreathOnly)
                            {
                                // Found multilyzer variant
                                string name = comName.Substring(comName.IndexOf("(") + 1).Replace(")", "").Trim();
                                // Reduces the caption to a normalised port name. It takes the text
                                // after the first "(", drops ")" and keeps the first run of
                                // digits. For example, "USB Serial Device (COM07)" becomes
                                // "COM07", then "07", then 7, then "COM7". Parsing and printing
                                // the number removes leading zeros so the name compares equal with
                                // stored commport values.
                                name = System.Text.RegularExpressions.Regex.Match(name, @"\d+").Value;
                                int tmpi = int.Parse(name);
                                name = "COM" + tmpi.ToString();
                                bool gotit = false;
                                // Looks for an existing row with this port, skipping only pico
                                // rows. If one is found, the port is taken off the delete list and
                                // the row is kept.
                                for (int x = 0; x < dv.Count; x++)
                                {
                                    if (dv[x]["devicetype"].ToString().ToLower() != "pico")
                                    {
                                        if (dv[x]["commport"].ToString() == name)
                                        {
                                            removeDevs.Remove(dv[x]["commport"].ToString());
                                            gotit = true;
                                            break;
                                        }
                                    }
                                }
                                if (!gotit)
                                {
                                    // Device not showing, so add it
                                    string devtype = getDeviceType(name, comName.ToLower(), ref newDeviceInfo);

                                    // getDeviceType's result decides what happens. An empty result
                                    // adds nothing. A non-empty result without "_NEW" also adds
                                    // nothing, so only a "_NEW" result creates a row.
                                    if (devtype != "")
                                    {
                                        if (devtype.Contains("_NEW"))
                                        {
                                            // A new row starts with its flags at "0".
                                            // updateDevices compares them with "1" to run the date
                                            // check and the update prompt once per row.
                                            DataRow dr = commports.Rows.Add();
                                            dr["shownMessage"] = false;
                                            dr["updateAvailableShown"] = "0";
                                            dr["doneDateCheck"] = "0";

                                            // Both reads index devicePorts directly with the
                                            // normalised name, so an entry must already exist for
                                            // that port or the exception ends the whole pass.
                                            string fw = getDeviceFW(devicePorts[name]);
                                            string binfw = getDeviceBinFW(devicePorts[name]);

                                            devtype = devtype.Replace("_NEW", "");
                                            dr["newDevice"] = true;
                                            if (binfw != "")
                                            {
                                                // Cleans the bin version by upper-casing it and
                                                // removing "P", CR/LF, several name tokens and NUL
                                                // characters, then trimming. A "V" is added when one
                                                // is missing. For example, "p1.23\r\n" becomes
                                                // "1.23" and then "V1.23".
                                                binVersion = binfw.ToUpper().Replace("P", "").Replace("\r", "").Replace("\n", "").Replace("ELVAVIK", "").Replace("GASTRO", "").Replace("CALDAREN", "").Replace("OBRAVIA", "").Replace("\0", "").Replace("SYDERIX", "").Trim();
                                                if (binVersion != "" && !binVersion.Contains("V")) binVersion = "V" + binVersion;
                                                // Any doubled "VV" collapses, so "VV3.01" becomes
                                                // "V3.01". The row then stores "bin / dfu", which
                                                // updateDevices splits at '/'.
                                                dfuVersion = fw.Replace("\r", "").Replace("\n", "");
                                                dfuVersion = dfuVersion.Replace("VV", "V");
                                                dr["firmwareVersion"] = binVersion + " / " + dfuVersion;
                                            }
                                            else
                                            {
                                                binVersion = "";
                                                dfuVersion = fw.Replace("\r", "").Replace("\n", "");
                                                dfuVersion = dfuVersion.Replace("VV", "V");
                                                dr["firmwareVersion"] = dfuVersion;
                                            }

                                            dr["commport"] = name;

                                            dr["devicetype"] = devtype;
                                            lastDevName = devtype;
                                            // AcceptChanges marks the row Unchanged. It stays
                                            // visible to views filtered on CurrentRows, and a
                                            // later Delete marks it deleted instead of dropping it
                                            // outright.
                                            dr.AcceptChanges();
                                        }
                                    }
                                }
                                else
                                {
                                    // For a port already known, the type is asked for again only
                                    // when the stored type contains "unknown". The firmware text
                                    // is left as it is.
                                    for (int x = 0; x < dv.Count; x++)
                                    {
                                        if (dv[x]["commport"].ToString() == name)
                                        {
                                            DataRow dr = dv[x].Row;
                                            if (dr["devicetype"].ToString().ToLower().Contains("unknown"))
                                            {
                                                string devtype = getDeviceType(name, comName.ToLower(), ref newDeviceInfo);

                                                if (devtype != "")
                                                {
                                                    // AcceptChanges also ends the edit opened by
                                                    // BeginEdit. newDevice then reflects whether the new
                                                    // type carried "_NEW".
                                                    dr.BeginEdit();
                                                    if (devtype.Contains("_NEW"))
                                                    {
                                                        devtype = devtype.Replace("_NEW", "");
                                                        dr["newDevice"] = true;
                                                    }
                                                    else
                                                    {
                                                        dr["newDevice"] = false;
                                                    }
                                                    dr["devicetype"] = devtype;
                                                    lastDevName = devtype;
                                                    dr.AcceptChanges();
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (dev["DeviceID"].ToString().ToLower().Contains("vid_1fc9") && dev["DeviceID"].ToString().ToLower().Contains("pid_0094"))
                        {
                            // The second device family is matched on its DeviceID vid/pid pair
                            // alone.
                            newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant";

                            // Found NObreath variant
                            string name = comName.Substring(comName.IndexOf("(") + 1).Replace(")", "").Trim();
                            name = System.Text.RegularExpressions.Regex.Match(name, @"\d+").Value;
                            int tmpi;
                            // Unlike the first branch, a caption with no digits makes this device
                            // be skipped instead of throwing.
                            if (!int.TryParse(name, out tmpi)) continue;
                            name = "COM" + tmpi.ToString();
                            bool gotit = false;
                            // Uses the same existing-row lookup as the first branch, keeping a
                            // found port off the delete list.
                            for (int x = 0; x < dv.Count; x++)
                            {
                                if (dv[x]["devicetype"].ToString().ToLower() != "pico")
                                {
                                    if (dv[x]["commport"].ToString() == name)
                                    {
                                        removeDevs.Remove(dv[x]["commport"].ToString());
                                        gotit = true;
                                        break;
                                    }
                                }
                            }
                            newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - comports checked, gotit = " + gotit.ToString();
                            if (!gotit)
                            {
                                // comName is replaced with fixed text before getDeviceType is
                                // called, so the type does not depend on the WMI caption. The row
                                // is added whatever type comes back.
                                comName = "NObreath";
                                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - getting device type";

                                string devtype = getDeviceType(name, comName.ToLower(), ref newDeviceInfo);

                                // updateAvailableShown and doneDateCheck are not set for this row.
                                // updateDevices compares them as text with "1", so any value other
                                // than "1" still lets the date check and update prompt run.
                                DataRow dr = commports.Rows.Add();
                                dr["shownMessage"] = false;
                                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - getting firmware versions (1)";

                                string fw = getNObreathFW(devicePorts[name], ref newDeviceInfo);
                                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - getting firmware versions (2)";
                                string binfw = getNObreathBinFW(devicePorts[name], ref newDeviceInfo);
                                dr["newDevice"] = true;

                                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - getting device chipset";

                                string chiptype = getNObreathGD(devicePorts[name], ref newDeviceInfo);
                                // A chip string containing "gd", in any case, sets isNoBreathGD.
                                // updateDevices uses it to add "gd" to the firmware key and to
                                // hide radLabel6 and overrideResource.
                                if (chiptype.ToLower().Contains("gd")) isNoBreathGD = true;
                                else isNoBreathGD = false;
                                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - firmware versions: " + fw + " - " + binfw;

                                if (binfw != "")
                                {
                                    // Keeps the part after the first comma, upper-cases it, strips
                                    // "1,", CR/LF and every "V", then adds a single "V" back. For
                                    // example, "1,v628\r\n" becomes "v628\r\n", then "628", then
                                    // "V628".
                                    if (binfw.IndexOf(",") > -1)
                                    {
                                        string tmpver = binfw.Substring(binfw.IndexOf(",") + 1);
                                        binVersion = tmpver.ToUpper().Replace("1,", "").Replace("\r", "").Replace("\n", "").Replace("V", "").Trim();
                                    }
                                    else
                                    {
                                        binVersion = binfw.ToUpper().Replace("1,", "").Replace("\r", "").Replace("\n", "").Replace("V", "").Trim();
                                    }
                                    if (binVersion != "" && !binVersion.Contains("V")) binVersion = "V" + binVersion;
                                }
                                else
                                {
                                    binVersion = "";
                                }
                                // Fixed substitutions on the freshly read versions. For types
                                // containing "feno", the exact pair V3.01 with V628 is stored as
                                // V702. For all other types, a dfu of V3.00 sets the bin to V701
                                // whatever was read.
                                if (devtype.ToLower().Contains("feno"))
                                {
                                    if (fw == "V3.01" && binVersion == "V628")
                                    {
                                        binVersion = "V702";
                                    }
                                }
                                else
                                {
                                    if (fw == "V3.00") binVersion = "V701";
                                }

                                // Four outcomes: "bin / dfu", "-1 / dfu", "bin / -1", or "" when
                                // neither part was read. "-1" marks a missing half that
                                // updateDevices does not copy into its labels.
                                if (fw != "")
                                {
                                    dfuVersion = fw.Replace("\r", "").Replace("\n", "");
                                    dfuVersion = dfuVersion.Replace("VV", "V");
                                    if (binVersion != "")
                                    {
                                        dr["firmwareVersion"] = binVersion + " / " + dfuVersion;
                                    }
                                    else
                                    {
                                        dr["firmwareVersion"] = "-1 / " + dfuVersion;
                                    }
                                }
                                else
                                {
                                    // fw is empty on this path, so dfuVersion ends up empty too.
                                    dfuVersion = fw.Replace("\r", "").Replace("\n", "");
                                    dfuVersion = dfuVersion.Replace("VV", "V");
                                    if (binVersion != "")
                                    {
                                        dr["firmwareVersion"] = binVersion + " / -1";
                                    }
                                    else
                                    {
                                        dr["firmwareVersion"] = "";
                                    }
                                }

                                dr["commport"] = name;
                                lastDevName = devtype;
                                dr["devicetype"] = devtype;
                                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - saving device details";

                                dr.AcceptChanges();
                            }
                            else
                            {
                                // dv3 uses the default CurrentRows state, so deleted rows are not
                                // counted. The refresh only happens when exactly one row has this
                                // port.
                                DataView dv3 = new DataView(commports);
                                dv3.RowFilter = "commport = '" + name + "'";
                                if (dv3.Count == 1)
                                {
                                    DataRow dr3 = dv3[0].Row;
                                    newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Found NObreath variant - existing device already plugged in";

                                    // An empty version, or one containing "-1", is read again on
                                    // each pass until both halves are filled. The V3.00 and V3.01
                                    // substitutions and the chip-type read are not repeated here.
                                    if (dr3["firmwareVersion"].ToString() == "" || dr3["firmwareVersion"].ToString().Contains("-1"))
                                    {
                                        string fw = getNObreathFW(devicePorts[name], ref newDeviceInfo);
                                        string binfw = getNObreathBinFW(devicePorts[name], ref newDeviceInfo);

                                        if (binfw != "")
                                        {
                                            if (binfw.IndexOf(",") > -1)
                                            {
                                                string tmpver = binfw.Substring(binfw.IndexOf(",") + 1);
                                                binVersion = tmpver.ToUpper().Replace("1,", "").Replace("\r", "").Replace("\n", "").Replace("V", "").Trim();
                                            }
                                            else
                                            {
                                                binVersion = binfw.ToUpper().Replace("1,", "").Replace("\r", "").Replace("\n", "").Replace("V", "").Trim();
                                            }
                                            if (binVersion != "" && !binVersion.Contains("V")) binVersion = "V" + binVersion;
                                        }
                                        else
                                        {
                                            binVersion = "";
                                        }
                                        if (fw != "")
                                        {
                                            dfuVersion = fw.Replace("\r", "").Replace("\n", "");
                                            dfuVersion = dfuVersion.Replace("VV", "V");
                                            if (binVersion != "")
                                            {
                                                dr3["firmwareVersion"] = binVersion + " / " + dfuVersion;
                                            }
                                            else
                                            {
                                                dr3["firmwareVersion"] = "-1 / " + dfuVersion;
                                            }
                                        }
                                        else
                                        {
                                            dfuVersion = fw.Replace("\r", "").Replace("\n", "");
                                            dfuVersion = dfuVersion.Replace("VV", "V");
                                            if (binVersion != "")
                                            {
                                                dr3["firmwareVersion"] = binVersion + " / -1";
                                            }
                                            else
                                            {
                                                dr3["firmwareVersion"] = "";
                                            }
                                        }

                                        dr3.AcceptChanges();
                                    }
                                }
                            }
                        }
                    }
                    newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Finished Com Devices";
                }
                // Deletes the row of every port not seen again and disposes its SerialPort. The
                // lookup uses the upper-cased name, but Remove uses the name as stored. Any
                // failure here, such as a port missing from devicePorts, is swallowed and the row
                // stays deleted.
                foreach (string i in removeDevs)
                {
                    for (int x = 0; x < dv.Count; x++)
                    {
                        if (dv[x]["commport"].ToString() == i)
                        {
                            DataRow dr = dv[x].Row;
                            dr.Delete();
                            try
                            {
                                SerialPort p = devicePorts[i.ToUpper()];
                                try
                                {
                                    p.Dispose();
                                }
                                catch
                                {

                                }
                                devicePorts.Remove(i);
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                // A DFU device gets one row with an empty port and a fixed type. Its flags are
                // "0", like other new rows.
                if (gotdfu)
                {
                    DataRow dr = commports.Rows.Add();
                    dr["shownMessage"] = false;
                    dr["updateAvailableShown"] = "0";
                    dr["doneDateCheck"] = "0";

                    dr["newDevice"] = true;
                    dr["firmwareVersion"] = "";
                    dr["commport"] = "";
                    dr["devicetype"] = "DFU Mode Device";
                    dr.AcceptChanges();
                }
                else if (gotBootMode)
                {
                    // A boot-mode row has both flags at "1", so updateDevices never runs the date
                    // check or the update prompt for it. Its port is empty.
                    DataRow dr = commports.Rows.Add();
                    dr["shownMessage"] = false;
                    dr["newDevice"] = true;
                    dr["updateAvailableShown"] = "1";
                    dr["doneDateCheck"] = "1";
                    dr["firmwareVersion"] = "";
                    dr["commport"] = "";
                    // lastDevName is a field set by earlier passes, so the boot row is named after
                    // the last type seen, as "NObreath BM_" plus that type. updateDevices shows
                    // only the text after the first '_'.
                    if (lastDevName != "")
                    {
                        dr["devicetype"] = "NObreath BM_" + lastDevName;
                    }
                    else
                    {
                        dr["devicetype"] = "NObreath BM";
                    }
                    dr.AcceptChanges();
                }

                // Rows.Count also counts rows that were Unchanged and have just been marked
                // deleted, so it can be higher than the number updateDevices shows.
                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Updating displayed information, found " + commports.Rows.Count.ToString();

            }
            catch (Exception ex)
            {
                // Any exception ends the rest of the pass. Its message goes into the log, and the
                // Invoke calls below still run.
                newDeviceInfo += "\r\n" + DateTime.Now.Hour.ToString() + ":" + DateTime.Now.Minute.ToString() + ":" + DateTime.Now.Second.ToString() + " : Error in device lookup, raw error: " + ex.Message;
            }

            // Invoke blocks until each delegate finishes on the thread that owns radGroupBox1.
            // updateDevices therefore reads the table before doingChk is cleared, and a new pass
            // is not started from this one.
            this.radGroupBox1.Invoke(new myDelegate3(updateDebug), newDeviceInfo);
            this.radGroupBox1.Invoke(new myDelegate(this.updateDevices));
            doingChk = false;
        }

        /// <summary>
        /// Walks the whole control tree recursively. Only controls whose type is exactly
        /// RadGroupBox are changed; subclasses are not. The border is the element at
        /// Children[1].Children[1] of the group-box element, and the cast throws if that element is
        /// not a BorderPrimitive. Checks run in order, and "fenobreath" is tested before "nobreath"
        /// because both contain "nobreath". Any other type keeps its current colour.
        /// </summary>
        private void styleboxes(Control.ControlCollection c)
        {
            foreach (Control ctx in c)
            {
                if (ctx.GetType() == typeof(RadGroupBox))
                {
                    Telerik.WinControls.Primitives.BorderPrimitive p =
                        (Telerik.WinControls.Primitives.BorderPrimitive)((RadGroupBox)ctx).GroupBoxElement.Children[1].Children[1];

                    if (devicetype.Text.ToLower().Contains("ezbreath") || Program.isEZ)
                    {
                        p.TopColor = Color.FromArgb(232, 119, 34);
                        p.TopShadowColor = Color.FromArgb(232, 119, 34);
                    }
                    else if (devicetype.Text.ToLower().Contains("fenobreath"))
                    {
                        p.TopColor = Color.FromArgb(104, 92, 83);
                        p.TopShadowColor = Color.FromArgb(104, 92, 83);
                    }
                    else if (devicetype.Text.ToLower().Contains("nobreath"))
                    {
                        p.TopColor = Color.FromArgb(120, 28, 72);
                        p.TopShadowColor = Color.FromArgb(120, 28, 72);
                    }
                    else
                    {
                    }

                }
                // Recursion covers the children of every control, group boxes included, so nested
                // group boxes are styled too.
                styleboxes(ctx.Controls);
            }
        }

        /// <summary>
        /// Appends a log block to the single text stored in debuglogs, and only when
        /// Program.doDebug is set.
        /// </summary>
        private void updateDebug(string paramsin)
        {
            if (Program.doDebug)
            {
                try
                {
                    using (OleDbCommand cmd = globalClass.dbConn.CreateCommand())
                    {
                        cmd.CommandText = "SELECT logentry from debuglogs";
                        string old = "";
                        try
                        {
                            // ExecuteScalar reads the first column of the first row. When there is
                            // no row or the value cannot be read, old stays empty and no separator
                            // is written.
                            old = cmd.ExecuteScalar().ToString();
                        }
                        catch
                        {

                        }
                        if (old != "") old += "\r\n==========================================\r\n";
                        old += paramsin;
                        // The UPDATE has no WHERE, so every row receives the same text. When the
                        // table is empty, nothing is stored. Any database error is swallowed.
                        cmd.CommandText = "UPDATE debuglogs set logentry = @logentry";
                        cmd.Parameters.AddWithValue("@logentry", old);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Marks step 5, waits two seconds, then shows the end message and turns nextbut into an
        /// enabled Close button. The code sets control properties directly, so the caller must be
        /// on the thread that owns them, and the Sleep blocks that thread for the two seconds.
        /// </summary>
        private void updateFinal(bool success)
        {
            this.updateStep(5, true);
            System.Threading.Thread.Sleep(2000);
            statuslab.Text = "";
            noBreathPanel.Visible = false;
            if (success)
            {
                busyicon.Visible = false;
                // Each sentence is translated separately through getTrans and wrapped in HTML
                // markup for the label.
                finishedLabel.Text = "<html>" + getTrans("Firmware Updated") + ".<p>" + getTrans("Please unplug your device") + ".</p><p>" + getTrans("The new firmware version will be shown") + "</p><p>" + getTrans("on the information screen") + ".</p><p>" + getTrans("Click close below to finish") + "</p></html>";
                finishedLabel.Visible = true;
                nextbut.Text = getTrans("Close");
                nextbut.Visible = true;
                nextbut.Enabled = true;
                if (Program.skipFWCheck)
                {
                    restartbutton.Visible = true;
                }
            }
            else
            {
                busyicon.Visible = false;
                // The failure text matches the success text except for an added bold line saying
                // the default values could not be set.
                finishedLabel.Text = "<html>" + getTrans("Firmware Updated") + ".<p><b>" + getTrans("Failed setting default values") + ".</b></p><p>" + getTrans("Please unplug your device") + ".</p><p>" + getTrans("The new firmware version will be shown") + "</p><p>" + getTrans("on the information screen") + ".</p><p>" + getTrans("Click close below to finish") + "</p></html>";
                finishedLabel.Visible = true;
                nextbut.Text = getTrans("Close");
                nextbut.Visible = true;
                nextbut.Enabled = true;
                if (Program.skipFWCheck)
                {
                    restartbutton.Visible = true;
                }
            }
        }

        /// <summary>
        /// Runs on the form's thread through Invoke from devCheck. It acts only when exactly one
        /// current row exists; zero or several rows clear the labels and reset the per-device
        /// state.
        /// </summary>
        private void updateDevices()
        {
            busyicon.Visible = false;
            DataView dv = new DataView(commports);
            dv.RowStateFilter = DataViewRowState.CurrentRows;
            if (dv.Count == 1)
            {
                DataRow dr = dv[0].Row;
                // The stored text is split at '/'. For example, "V1.23 / V3.01" sets devicebin to
                // "V1.23" and devicefw to "V3.01". A "-1" half leaves that label at its earlier
                // text, and text without '/' goes only to devicefw.
                string[] fws = dr["firmwareversion"].ToString().Split('/');
                if (fws.Length > 1)
                {
                    if (fws[0].ToString().Trim() != "-1") devicebin.Text = fws[0].Trim();
                    if (fws[1].ToString().Trim() != "-1") devicefw.Text = fws[1].Trim();
                }
                else
                {
                    if (fws[0].ToString().Trim() != "-1") devicefw.Text = fws[0].Trim();
                }
                devicestatus.Text = getTrans("Connected");

                // The port is empty for DFU and boot-mode rows.
                selectedCommPort = dr["commport"].ToString().Trim();

                // The type's column name differs from the stored column only in case, which
                // DataTable lookups accept. Text after the first '_' becomes the label, so
                // "NObreath BM_X" shows as "X".
                if (dr["deviceType"].ToString().Contains("_") )
                {
                    devicetype.Text = dr["deviceType"].ToString().Substring(dr["deviceType"].ToString().IndexOf('_') + 1);

                    if (devicetype.Text.ToLower().Contains("nobreath_nobreath") )
                        devicetype.Text = "NObreath BM";
                    if (devicetype.Text.ToLower().Contains("nobreath_fenobreath"))
                        devicetype.Text = "FeNObreath BM";
                    
                }
                else
                {
                    devicetype.Text = dr["deviceType"].ToString();
                }

                // Types containing "nobreath", in any case, go through the boot, k-factor,
                // date-check and update-prompt steps below. When isNoBreathGD is set, the override
                // controls are hidden.
                if (dr["deviceType"].ToString().ToLower().Contains("nobreath"))
                {
                    isNoBreath = true;
                    if (isNoBreathGD)
                    {
                        radLabel6.Visible = false;
                        overrideResource.Visible = false;
                    }
                    else
                    {
                        radLabel6.Visible = true;
                        overrideResource.Visible = true;
                    }
                    // Any type containing "bm", in any case, counts as boot mode. At the "dfu"
                    // stage the timer stops and nextbut_Click is called directly to move on, and
                    // the early return skips re-enabling radGroupBox3 and checkfw.
                    if (dr["deviceType"].ToString().ToLower().Contains("bm"))
                    {
                        inBootMode = true;
                        if (stageOn == "dfu")
                        {
                            conTimer.Stop();
                            if (!Program.isEZ) styleboxes(this.Controls);
                            nextbut.Enabled = true;
                            nextbut_Click(null, null);
                            return;
                        }
                    }
                    else
                    {
                        // At the "kfactor" stage, the firmware labels are refreshed from the row
                        // so the version test below uses this device's text.
                        if (stageOn == "kfactor")
                        {
                            busyicon.Visible = true;

                            conTimer.Stop();
                            updateLastUsed();
                            string[] fwb = dr["firmwareversion"].ToString().Split('/');
                            if (fwb.Length > 1)
                            {
                                if (fwb[0].ToString().Trim() != "-1") devicebin.Text = fwb[0].Trim();
                                if (fwb[1].ToString().Trim() != "-1") devicefw.Text = fwb[1].Trim();
                            }
                            else
                            {
                                if (fwb[0].ToString().Trim() != "-1") devicefw.Text = fwb[0].Trim();
                            }
                            
                            bool v3 = false;
                            bool doBluetooth = false;
                            // The version test works like this. A V3., V4., T3. or T4. prefix sets
                            // v3. Removing V and T and parsing with the invariant culture decides
                            // Bluetooth, which is on from 4.05 upward. For example, "V4.05" gives
                            // 4.05 and true, while "T3.10" gives 3.1 and false. Text that does not
                            // parse, such as "V4.1.2", leaves 0 and false.
                            if (devicefw.Text.StartsWith("V3.") || devicefw.Text.StartsWith("V4.") || devicefw.Text.StartsWith("T3.") || devicefw.Text.StartsWith("T4."))
                            {
                                v3 = true;
                                double ntver = 0;
                                string sntver = devicefw.Text.Trim().ToUpper().Replace("V", "").Replace("T","");
                                double.TryParse(sntver, NumberStyles.Float, CultureInfo.InvariantCulture, out ntver);
                                if (ntver >= 4.05) doBluetooth = true;

                            }
                            // setNObreathKFactor runs on a background thread. The return leaves
                            // conTimer stopped and skips the rest of this method.
                            System.Threading.Thread k = new System.Threading.Thread(() => setNObreathKFactor(v3, doBluetooth));
                            k.IsBackground = true;
                            k.Start();

                            return;

                        }
                        else if (dr["doneDateCheck"].ToString() != "1" && !doneDateCheck)
                        {
                            doneDateCheck = true;
                            dr.BeginEdit();
                            dr["doneDateCheck"] = "1";
                            dr.AcceptChanges();

                            try
                            {
                                // Only firmware from 4.0 to 4.02 inclusive starts
                                // runNObreathDateCheck. For example, "V4.01" gives 4.01 and it
                                // runs, while "V4.1" gives 4.1 and it does not. Text that fails to
                                // convert, such as one starting with "T", is ignored.
                                float fv = Convert.ToSingle(devicefw.Text.Replace("V", "").Trim(), CultureInfo.InvariantCulture);
                                if (fv >= 4f && fv <= 4.02)
                                {
                                    busyicon.Visible = true;
                                    dateLabel.Visible = true;
                                    radGroupBox3.Enabled = false;
                                    conTimer.Stop();

                                    System.Threading.Thread t = new System.Threading.Thread(() => runNObreathDateCheck());
                                    t.IsBackground = true;
                                    t.Start();
                                }
                            }
                            catch
                            {
                            }
                            
                        }
                        else if (dr["updateAvailableShown"].ToString() != "1" && Program.firmwareFile == "" && !showingFwUpdate)
                        {
                            dr.BeginEdit();
                            dr["updateAvailableShown"] = "1";
                            dr.AcceptChanges();

                            //check that firmware needs updating                            
                            string gdString = "";
                            if (isNoBreathGD) gdString = "gd";
                            // Only the dfu half after '/' is used. The loop keeps digits and the
                            // first '.' that follows a digit, and stops at a second '.'. For
                            // example, "V4.05.2" gives "4.05" and "-1" gives "1".
                            string ptp = dr["firmwareVersion"].ToString();
                            if (ptp.Contains("/")) ptp = ptp.Substring(ptp.IndexOf('/') + 1).Trim();
                            
                            bool foundPeriod = false;
                            string finalVersion = "";
                            
                            for (int x = 0; x < ptp.Length; x++)
                            {
                                string f = ptp.Substring(x, 1);
                                if (f == "." )
                                {
                                    if (foundPeriod)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        if (finalVersion != "")
                                        {
                                            foundPeriod = true;
                                            finalVersion += ".";
                                        }
                                    }
                                }
                                else
                                {
                                    int tint = -1;
                                    if (int.TryParse(f, out tint))
                                    {
                                        finalVersion += tint.ToString();
                                    }
                                }
                            }
                            // When the digits fail to convert, for example when the string is
                            // empty, curVer stays 100. No update is then offered unless the
                            // available version is above 100.
                            float curVer = 100;
                            try
                            {
                                curVer = Convert.ToSingle(finalVersion, CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                            }
                            // "feno" is tested first because those types also contain "nobreath".
                            // Each key ends in "gd" when isNoBreathGD is set, and the prompt shows
                            // only when that key exists and its version is higher than curVer.
                            if (devicetype.Text.ToLower().Contains("feno"))
                            {
                                if (firmwareAvailable.ContainsKey("fenobreath" + gdString))
                                {
                                    if (curVer < firmwareAvailable["fenobreath" + gdString])
                                    {
                                        if (MessageBox.Show(getTrans("New firmware available") + ":" + Environment.NewLine + getTrans("Current Version") + ": " + curVer.ToString("N2") + Environment.NewLine + getTrans("New Version") + ": " + firmwareAvailable["fenobreath" + gdString].ToString("N2") + Environment.NewLine + getTrans("Update Now") + "?", getTrans("New Firmware"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            startUpdate("fenobreath" + gdString);
                                        }
                                    }
                                }
                            }
                            else if (devicetype.Text.ToLower().Contains("nobreath"))
                            {
                                if (firmwareAvailable.ContainsKey("nobreath" + gdString))
                                {
                                    if (curVer < firmwareAvailable["nobreath" + gdString])
                                    {
                                        if (MessageBox.Show(getTrans("New firmware available") + ":" + Environment.NewLine + getTrans("Current Version") + ": " + curVer.ToString("N2") + Environment.NewLine + getTrans("New Version") + ": " + firmwareAvailable["nobreath" + gdString].ToString("N2") + Environment.NewLine + getTrans("Update Now") + "?", getTrans("New Firmware"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                        {
                                            startUpdate("nobreath" + gdString);
                                        }
                                    }
                                }
                            }

                            // Both remaining paths record the device as last used and clear
                            // inBootMode.
                            updateLastUsed();
                            inBootMode = false;
                        }
                        else
                        {
                            updateLastUsed();
                            inBootMode = false;
                        }
                    }
                }
                else
                {
                    // Types not containing "nobreath" always show the override controls.
                    radLabel6.Visible = true;
                    overrideResource.Visible = true;
                }
                
                // radGroupBox3 is enabled for a single device unless an update is running. A
                // firmware file supplied to the program is checked straight away.
                if (!doingUpdate) radGroupBox3.Enabled = true;
                if (Program.firmwareFile != "")
                {
                    checkfw(false);
                }
            }
            else
            {
                // With no device or more than one, all per-device state is cleared. This also
                // clears doneDateCheck, so the date check can run again on the next single device.
                doneDateCheck = false;
                isNoBreath = false;
                inBootMode = false;
                devicetype.Text = "";
                devicefw.Text = "";
                devicebin.Text = "";
                devicestatus.Text = "";
                radGroupBox3.Enabled = false;
                imgprefix = "_micro";
                radLabel6.Visible = true;
                overrideResource.Visible = true;
            }

            // Borders are recoloured after each change of device, except when Program.isEZ is set.
            if (!Program.isEZ) styleboxes(this.Controls);

        }

        private void startUpdate(string deviceType)
        {
            // The update files are looked for under Personal\Prinotra\Downloads, with the key and
            // version in the file name. If no file matches, nothing happens. A missing folder
            // throws.
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "Downloads"));
            // The pattern is the key, then "Firmware", then the available version as printed by
            // ToString() in the current culture. For example, key "nobreath" with version 3.05
            // gives "nobreath*Firmware*3.05*", and a comma decimal separator gives "3,05". A
            // version of 3.1 is printed as "3.1", not "3.10".
            FileInfo[] files = dir.GetFiles(deviceType + "*Firmware*" + firmwareAvailable[deviceType].ToString() + "*");
            if (files.Length > 0)
            {
                // The first file in GetFiles' order is used. The update only starts if checkfw
                // leaves radButton1 enabled.
                fwfile.Text = files[0].FullName;
                checkfw(false);
                if (radButton1.Enabled)
                {
                    radButton1_Click(null, null);
                }
            }
        }

    }
}
