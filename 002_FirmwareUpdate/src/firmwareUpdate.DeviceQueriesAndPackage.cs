/*
 * Queries connected devices over serial ports for their type and firmware versions, then checks a
 * user-chosen firmware zip against the detected device and extracts it. The NObreath helpers close
 * the passed SerialPort and reopen the same COM number through CdrvLibNet at 9600 baud for one
 * command and one reply; getDeviceFW and getDeviceBinFW write to the SerialPort directly and leave
 * it open. getDeviceType opens a port, stores it in devicePorts and picks a query path from the
 * device name. browsebut_Click picks a file filter, remembers the folder in prevpath.cfg and calls
 * checkfw. checkfw validates and extracts each zip entry, fills firmwareFiles, filebinVersion and
 * filedfuVersion, and enables radButton1; showSN opens the serial-number panel that checkfw falls
 * back to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Management;
using System.Security.Policy;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Themes.Decorators;
using ICSharpCode.SharpZipLib.Zip;
using System.IO.Ports;
using WCSC.Commdrv;

namespace FirmwareUpdate
{
	public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
	{
        /// <summary>
        /// Sends "gv\r" and returns the raw reply. Returns "" if the SerialPort cannot be closed,
        /// the CdrvLibNet port fails to open or the write fails. Each step appends a line to
        /// debugtxt with an unpadded H:M:S stamp, such as 9:5:3.
        /// </summary>
        private string getNObreathFW(SerialPort commIn, ref string debugtxt)
        {
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : Getting NObreath FW";
            if (commIn.IsOpen)
            {
                // The SerialPort is closed first because CdrvLibNet opens the same COM port by
                // number. If Close throws, the port is disposed and the method gives up with "".
                try { commIn.Close(); } catch { commIn.Dispose(); debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " :  NObreath FW: can't close port"; return ""; }
            }
            string retVal = "";
            CdrvLibNet cd = new CdrvLibNet();
            cd.SetBaud(9600);
            // The port number comes from stripping "COM", so "COM7" gives 7. A name in any other
            // form makes Convert.ToInt32 throw, and this method does not catch it.
            int portNum = Convert.ToInt32(commIn.PortName.Replace("COM", ""));
            CdrvLibNet.CommStatus cs = cd.OpenComPort(portNum, 1024, 1024);
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " :  NObreath FW: opening port";
            if (cs == CdrvLibNet.CommStatus.SUCCESS)
            {
                debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " :  NObreath FW: port open";
                // Both buffers are flushed and any pending operation aborted before sending, so
                // stale bytes are not read back as the reply.
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                debugtxt = debugtxt + "\r\n NObreath FW: sending string";
                // A PutString result of 0 counts as success. The method then waits a fixed 500 ms
                // and GetString returns whatever has arrived, with no end-of-reply detection, so a
                // slower reply comes back partial or empty.
                if (cd.PutString("gv\r") == 0) { System.Threading.Thread.Sleep(500); retVal = cd.GetString(); }
                debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " :  NObreath FW: got response: " + retVal;
            }
            // This cleanup runs whether or not the open succeeded, and its exceptions are
            // swallowed so the reply already read is still returned.
            try
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                cd.CloseComPort();
            }
            catch { }
            return retVal;
        }

		/// <summary>
		/// Sends "b\r" and returns true if the write reported success. The SerialPort is closed
		/// before the inBootMode check, so it ends up closed even when the command is skipped. This
		/// method reads inBootMode but never sets it.
		/// </summary>
		private bool setNObreathBootMode(SerialPort commIn)
        {
			if (commIn.IsOpen) {
				try { commIn.Close(); } catch { commIn.Dispose(); return false; }
			}
            if (inBootMode) { return true; }
                bool commandSent = false;
                CdrvLibNet cd = new CdrvLibNet();
                cd.SetBaud(9600);
                int portNum = Convert.ToInt32(commIn.PortName.Replace("COM", ""));
                CdrvLibNet.CommStatus cs = cd.OpenComPort(portNum, 1024, 1024);
                if (cs == CdrvLibNet.CommStatus.SUCCESS)
                {
                    cd.FlushTransmitBuffer();
                    cd.FlushReceiveBuffer();
                    cd.Abort();
                    // This wait is 2000 ms, longer than the 500 ms the queries use, and it runs
                    // before the port is flushed and closed.
                    if (cd.PutString("b\r") == 0) { System.Threading.Thread.Sleep(2000); commandSent = true; }
                }
                try
                {
                    cd.FlushTransmitBuffer();
                    cd.FlushReceiveBuffer();
                    cd.Abort();
                    cd.CloseComPort();
                }
                catch { }
                return commandSent;
		}

        /// <summary>
        /// Same pattern as getNObreathFW, with the command "gg\r". The reply is logged only after
        /// the CdrvLibNet port is closed.
        /// </summary>
        private string getNObreathBinFW(SerialPort commIn, ref string debugtxt)
        {
            if (commIn.IsOpen)
            {
                try { commIn.Close(); } catch { debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathfw - commport error"; commIn.Dispose(); return ""; }
            }
            string retVal = "";
            CdrvLibNet cd = new CdrvLibNet();
            cd.SetBaud(9600);
            int portNum = Convert.ToInt32(commIn.PortName.Replace("COM", ""));
            CdrvLibNet.CommStatus cs = cd.OpenComPort(portNum, 1024, 1024);
            if (cs == CdrvLibNet.CommStatus.SUCCESS)
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                if (cd.PutString("gg\r") == 0) { System.Threading.Thread.Sleep(500); retVal = cd.GetString(); }
            }
            try
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                cd.CloseComPort();
            }
            catch { }
            // The logged reply is the untrimmed string that the caller receives.
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathfw - returnval: " + retVal;
            return retVal;
        }

        /// <summary>
        /// Same close, reopen, query and close pattern, with the command "gh\r". Its log lines use
        /// the same getnobreathfw label as getNObreathBinFW, so debugtxt does not tell the two
        /// apart.
        /// </summary>
        private string getNObreathGD(SerialPort commIn, ref string debugtxt)
        {
            if (commIn.IsOpen) { 
                try { 
                    commIn.Close(); 
                } catch 
                { 
                    debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathfw - commport error"; 
                    commIn.Dispose(); 
                    return ""; 
                } 
            }
            string retVal = "";
            CdrvLibNet cd = new CdrvLibNet();
            cd.SetBaud(9600);
            int portNum = Convert.ToInt32(commIn.PortName.Replace("COM", ""));
            CdrvLibNet.CommStatus cs = cd.OpenComPort(portNum, 1024, 1024);
            if (cs == CdrvLibNet.CommStatus.SUCCESS)
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                if (cd.PutString("gh\r") == 0) { System.Threading.Thread.Sleep(500); retVal = cd.GetString(); }
            }
            try
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                cd.CloseComPort();
            }
            catch { }
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathfw - returnval: " + retVal;
            return retVal;
        }

        /// <summary>
        /// Same pattern, with the command "ga\r". getDeviceType appends a non-empty reply from this
        /// method to "NObreath_" to form the device type.
        /// </summary>
        private string getNObreathType(SerialPort commIn, ref string debugtxt)
        {
            if (commIn.IsOpen)
            {
                try { commIn.Close(); } catch { debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathtype - comport error"; commIn.Dispose(); return ""; }
            }
            string retVal = "";
            // This log line is written before the port number is parsed, so a bad port name still
            // leaves a trace in debugtxt.
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathtype - setting com port settings";
            CdrvLibNet cd = new CdrvLibNet();
            cd.SetBaud(9600);
            int portNum = Convert.ToInt32(commIn.PortName.Replace("COM", ""));
            CdrvLibNet.CommStatus cs = cd.OpenComPort(portNum, 1024, 1024);
            if (cs == CdrvLibNet.CommStatus.SUCCESS)
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                if (cd.PutString("ga\r") == 0) { System.Threading.Thread.Sleep(500); retVal = cd.GetString(); }
            }
            try
            {
                cd.FlushTransmitBuffer();
                cd.FlushReceiveBuffer();
                cd.Abort();
                cd.CloseComPort();
            }
            catch { }
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : getnobreathtype - returnval: " + retVal;
            return retVal;
        }

        /// <summary>
        /// Opens the SerialPort if needed, sends "V" plus Environment.NewLine, waits 200 ms and
        /// returns everything buffered by then. The port stays open for the next query. If the open
        /// fails, the port is disposed and "" is returned; write failures propagate to the caller.
        /// </summary>
        private string getDeviceFW(SerialPort commIn)
        {
            if(!commIn.IsOpen) { try { commIn.Open(); } catch { commIn.Dispose(); return ""; } }
            byte[] data = Encoding.ASCII.GetBytes("V" + Environment.NewLine);
            commIn.Write(data, 0, data.Length);
            Thread.Sleep(200);
            string retVal = commIn.ReadExisting();
            // Leftover bytes are discarded so they do not mix into the reply to the next command
            // sent on this port.
            commIn.DiscardInBuffer();
            commIn.DiscardOutBuffer();
            return retVal;
        }

        /// <summary>
        /// Same exchange as getDeviceFW, with the command "p". Unlike getDeviceFW, the reply is
        /// trimmed.
        /// </summary>
        private string getDeviceBinFW(SerialPort commIn)
        {
            if(!commIn.IsOpen) { try { commIn.Open(); } catch { commIn.Dispose(); return ""; } }
            byte[] data = Encoding.ASCII.GetBytes("p" + Environment.NewLine);
            commIn.Write(data, 0, data.Length);
            Thread.Sleep(200);
            string retVal = commIn.ReadExisting();
            commIn.DiscardInBuffer();
            commIn.DiscardOutBuffer();
            return retVal.Trim();
        }

        /// <summary>
        /// Builds a new 8-N-1 SerialPort with no handshake. It uses 9600 baud when devname equals
        /// "nobreath" ignoring case and 115200 otherwise, then resolves a display type from
        /// devname. Returns "" if the port cannot be opened; the exception message goes to
        /// debugtxt.
        /// </summary>
        private string getDeviceType(string commport, string devname, ref string debugtxt)
        {
            debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : Start of device type function";
            SerialPort ports = new SerialPort();
            ports.PortName = commport;
            if(devname.ToLower() == "nobreath") { ports.BaudRate = 9600; } else { ports.BaudRate = 115200; }
            
            ports.Parity = Parity.None;
            ports.DataBits = 8;
            ports.StopBits = StopBits.One;
            ports.Handshake = Handshake.None;
            // Under .NET, a ParityReplace of 0 turns off replacement of bytes received with parity
            // errors.
            ports.ParityReplace = 0;
            try
            {
                if(!ports.IsOpen)ports.Open();
            }
            catch (Exception e)
            {
                debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : unable to open port, raw:" + e.Message;
                return "";
            }
            // Add throws if commport is already a key; that is swallowed, so the first stored
            // SerialPort stays in devicePorts while this new one is still used below.
            try { devicePorts.Add(commport, ports); } catch { }
            // This test is a case-sensitive Contains, while the nobreath branch below uses exact
            // equality, unlike the case-insensitive baud choice above.
            if(devname.Contains("stmicroelectronics"))
            {
                byte[] data = Encoding.ASCII.GetBytes("v" + Environment.NewLine);
                ports.Write(data, 0, data.Length);
                Thread.Sleep(200);
                string devType = ports.ReadExisting();
                // The reply is tested for the digits 1 to 7 in that order and the first match
                // wins, so a reply containing "1" and "3" maps to the "1" case. Each branch also
                // sets the imgprefix field, and any other reply falls back to "_micro".
                if (devType.Contains("1")) { devType = "PiCO Simple_NEW"; imgprefix = "_pico"; }
                else if (devType.Contains("2")) { devType = "PiCO Baby_NEW"; imgprefix = "_picobaby"; }
                else if (devType.Contains("3")){devType = "Micro+_NEW"; imgprefix = "_micro"; }
                else if (devType.Contains("4")){devType = "ToxCO_NEW"; imgprefix = "_micro";}
                else if (devType.Contains("5")){devType = "Gastro+_NEW"; imgprefix = "_gastro";}
                else if (devType.Contains("6")){devType = "HydroGenius_NEW"; imgprefix = "_hydro";}
                else if (devType.Contains("7")){devType = "GastroSure_NEW"; imgprefix = "_gastro";}
                else { devType = "Unknown Device_NEW"; imgprefix = "_micro"; }
                // The port is left open and registered in devicePorts after its buffers are
                // cleared.
                ports.DiscardInBuffer();
                ports.DiscardOutBuffer();
                return devType;
            } else if(devname == "nobreath") {
                debugtxt = debugtxt + "\r\n" + System.DateTime.Now.Hour.ToString() + ":" + System.DateTime.Now.Minute.ToString() + ":" + System.DateTime.Now.Second.ToString() + " : Nobreath - finding variant";
                // getNObreathType closes the port just opened and queries through CdrvLibNet
                // instead. Its untrimmed reply becomes the suffix, so a reply "X" gives
                // "NObreath_X", and an empty reply gives plain "NObreath".
                string whichOne = getNObreathType(ports, ref debugtxt);
                if (whichOne != "")
                {
                    return "NObreath_" + whichOne;
                }
                else { return "NObreath"; }
            } else { return devname; }
        }

        /// <summary>
        /// Lets the user pick a firmware file and passes it to checkfw. The dialog starts in a
        /// Downloads folder under a fixed subfolder of Documents. Unless Program.standalone is set,
        /// it starts instead in the folder from the first line of prevpath.cfg in the startup
        /// folder.
        /// </summary>
        private void browsebut_Click(object sender, EventArgs e)
        {

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = getTrans("Locate Firmware File");
            string startDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra");
            startDir = Path.Combine(startDir, "Downloads");
            if (!Program.standalone)
            {
                try
                {
                    TextReader tr = new StreamReader(Path.Combine(Application.StartupPath, "prevpath.cfg"));
                    // If the file is missing or empty, ReadLine or Replace throws, and the catch
                    // keeps the default folder.
                    startDir = tr.ReadLine().Replace("\r", "").Replace("\n", "").Trim();
                    tr.Close();
                    tr.Dispose();
                }
                catch { }
            }
            try
            {
                // Falls back to the Documents folder if the saved path is rejected.
                openFileDialog1.InitialDirectory = startDir;
            }
            catch
            {
                openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            // ext is only checked later for devices other than the NObreath family.
            string ext = "bmf";
            if (isNoBreath)
            {
                // The EZ filter is chosen if the device text, Program.isEZ or lastDeviceUsed
                // mentions it. With skipFWCheck, the filter lists all three family extensions,
                // with the device's own type first.
                if (devicetype.Text.ToLower().Contains("ezbreath") || Program.isEZ || lastDeviceUsed.ToLower().Contains("ezbreath"))
                {
                    openFileDialog1.Filter = "EZbreath " + getTrans("Firmware") + " (*.ebf)|*.ebf";
                    ext = "ebf";
                    if (Program.skipFWCheck) openFileDialog1.Filter = "EZbreath " + getTrans("Firmware") + " (*.ebf)|*.ebf|FeNObreath " + getTrans("Firmware") + " (*.fbf)|*.fbf|NObreath " + getTrans("Firmware") + " (*.nbf)|*.nbf";
                }
                else if (devicetype.Text.ToLower().Contains("fenobreath") || lastDeviceUsed.ToLower().Contains("fenobreath"))
                {
                    openFileDialog1.Filter = "FeNObreath " + getTrans("Firmware") + " (*.fbf)|*.fbf";
                    ext = "fbf";
                    if (Program.skipFWCheck) openFileDialog1.Filter = "FeNObreath " + getTrans("Firmware") + " (*.fbf)|*.fbf|NObreath " + getTrans("Firmware") + " (*.nbf)|*.nbf|EZbreath " + getTrans("Firmware") + " (*.ebf)|*.ebf";
                }
                else
                {
                    openFileDialog1.Filter = "NObreath " + getTrans("Firmware") + " (*.nbf)|*.nbf";
                    ext = "nbf";
                    // An empty lastDeviceUsed also widens the filter, since the last device is
                    // unknown.
                    if (Program.skipFWCheck || string.IsNullOrEmpty(lastDeviceUsed)) openFileDialog1.Filter = "NObreath " + getTrans("Firmware") + " (*.nbf)|*.nbf|FeNObreath " + getTrans("Firmware") + " (*.fbf)|*.fbf|EZbreath " + getTrans("Firmware") + " (*.ebf)|*.ebf";
                }
            }
            else
            {
                openFileDialog1.Filter = "Elvavik " + getTrans("Firmware") + " (*.bmf)|*.bmf";
                ext = "bmf";
            }
            // Index 1 is the first filter entry, which in every branch is the device's own
            // firmware type.
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            // The dialog result is not checked; a cancel leaves FileName empty, and the test below
            // catches that.
            openFileDialog1.ShowDialog();
            if(openFileDialog1.FileName != null && !(openFileDialog1.FileName == ""))
            {
                if (!isNoBreath)
                {
                    // EndsWith takes ext without a dot, so "x.bmf" passes and any other ending is
                    // rejected unless skipFWCheck is set.
                    if (!openFileDialog1.FileName.ToLower().EndsWith(ext) && !Program.skipFWCheck) 
                    {
                        MessageBox.Show(getTrans("Invalid file selected"), getTrans("Invalid File"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        fwfile.Text = "";
                        checkfw(false);
                        return;
                    }
                }
                try
                {
                    // Overwrites prevpath.cfg with the chosen folder, even in standalone mode
                    // where the file is not read back. Write errors are ignored.
                    TextWriter tw = new StreamWriter(Path.Combine(Application.StartupPath, "prevpath.cfg"), false, System.Text.Encoding.Default);
                    tw.WriteLine(Path.GetDirectoryName(openFileDialog1.FileName));
                    tw.Close();
                    tw.Dispose();
                }
                catch { }
                fwfile.Text = openFileDialog1.FileName;
                checkfw(false);
            }
        }

        /// <summary>
        /// An empty fwfile clears the version labels and disables radButton1. Otherwise zip entries
        /// are read in order, and each entry name is checked against the device type before it is
        /// extracted. A failed check without skipFWCheck shows a message or the serial panel and
        /// returns early, leaving the labels and radButton1 as they were. With skipFWCheck, most
        /// mismatches only set doBinOverride.
        /// </summary>
        private void checkfw(bool overrideCheck=false)
        {
            if (fwfile.Text == null || fwfile.Text  == "")
            {
                filefw.Text = "";
                filebin.Text = "";
                radButton1.Enabled = false;
            }
            else
            {
                List<string> extractedFiles = new List<string>();
                bool goodFile = false;
                // File.OpenRead throws if the path does not exist, and nothing here catches it.
                using (ZipInputStream zf = new ZipInputStream(File.OpenRead(fwfile.Text)))
                {
                    ZipEntry entry;
                    while ((entry = zf.GetNextEntry()) != null)
                    {
                        // GetFileName drops the folder part of the entry name, so a directory
                        // entry gives "" and is not extracted. Two entries with the same name in
                        // different folders extract to the same file, and the later one wins.
                        string entryFileName = System.IO.Path.GetFileName(entry.Name);
                        if (devicetype.Text.Contains("Micro") || devicetype.Text.Contains("PiCO"))
                        {
                            if (!entryFileName.ToLower().Contains("elvavik")) 
                            { 
                                if (!Program.skipFWCheck) 
                                {
                                    MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    // fwfile is cleared only when Program.firmwareFile is empty,
                                    // so a path supplied to Program stays in the box.
                                    if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                    return;
                                }
                                doBinOverride = true;
                            }
                        } else if (devicetype.Text.Contains("Gastro")) {
                            if (!entryFileName.ToLower().Contains("gastro")) 
                            { 
                                if (!Program.skipFWCheck) 
                                {
                                    MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                    return;
                                }
                                doBinOverride = true;
                            }
                        } else if (devicetype.Text.Contains("Hydro")) {
                            if (!entryFileName.ToLower().Contains("obravia")) 
                            { 
                                if (!Program.skipFWCheck) 
                                {
                                    MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                    return;
                                }
                                doBinOverride = true;
                            }
                        } else if (devicetype.Text.Contains("ToxCO")) {
                            if (!entryFileName.ToLower().Contains("toxco")) 
                            { 
                                if (!Program.skipFWCheck) 
                                {
                                    MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                    return;
                                }
                                doBinOverride = true;
                            }
                        } else if (devicetype.Text.Contains("NObreath") || devicetype.Text.Contains("FeNObreath") || devicetype.Text.Contains("EZbreath")) {
                            // Without overrideCheck, device types containing "BM" are matched
                            // against lastDeviceUsed. The entry must contain it and must not
                            // contain "fenobreath" unless lastDeviceUsed does. For example,
                            // lastDeviceUsed "NObreath" with the entry "fenobreath_v1.hex" fails
                            // the second test, and showSN asks for the serial number instead of
                            // showing a message.
                            if (!overrideCheck)
                            {
                                // With skipFWCheck set, the BM branch is bypassed; the else branch
                                // then compares with the device type text and, on a mismatch, sets
                                // doBinOverride.
                                if (!Program.skipFWCheck && devicetype.Text.Contains("BM")) 
                                {
                                    if (lastDeviceUsed != "")
                                    {
                                        if (!entryFileName.ToLower().Contains(lastDeviceUsed.Trim().ToLower()) || (!lastDeviceUsed.Trim().ToLower().Contains("fenobreath") && entryFileName.ToLower().Contains("fenobreath")))
                                        {
                                            showSN();
                                            return;
                                        }
                                    }
                                    else {
                                        showSN();
                                        return;
                                    }
                                }
                                else
                                {
                                    if (!entryFileName.ToLower().Contains(devicetype.Text.Trim().ToLower()))
                                    {
                                        if (!Program.skipFWCheck)
                                        {
                                            showSN();
                                            return;
                                        }
                                        doBinOverride = true;
                                    }
                                }
                            } else {
                                // The serial-number prefix picks a substring the entry must
                                // contain and one it must not. NN requires "nobreath" without
                                // "fenobreath", since "fenobreath" itself contains "nobreath". NF
                                // and NE pair their name with "mmmm" as the excluded text, and an
                                // unrecognized prefix requires "something".
                                string checkfirst = "", checknext = "";
                                if (deviceSN.Text.ToUpper().StartsWith("NN"))
                                {
                                    checkfirst = "nobreath";
                                    checknext = "fenobreath";
                                }
                                else if (deviceSN.Text.ToUpper().StartsWith("NF"))
                                {
                                    checkfirst = "fenobreath";
                                    checknext = "mmmm";
                                }
                                else if (deviceSN.Text.ToUpper().StartsWith("NE"))
                                {
                                    checkfirst = "ezbreath";
                                    checknext = "mmmm";
                                }
                                else
                                {
                                    checkfirst = "something";
                                    checknext = "mmmm";
                                }
                                bool isbad = true;
                                if (entryFileName.ToLower().Contains(checkfirst.ToLower()) && !entryFileName.ToLower().Contains(checknext.ToLower())) isbad = false;
                                if (isbad)
                                {
                                    if (!Program.skipFWCheck)
                                    {
                                        MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                        return;
                                    }
                                    doBinOverride = true;
                                }
                            }
                        }
                        else
                        {
                            // Device types containing "DFU" accept any entry name.
                            if (devicetype.Text.Contains("DFU"))
                            {
                            }
                            else {
                                if (!Program.skipFWCheck)
                                {
                                    MessageBox.Show(getTrans("Unknown device connected, please try disconnecting and reconnecting the device"));
                                    if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                    return;
                                }
                                doBinOverride = true;
                            }
                        }
                        // A device firmware version must already be shown, except for DFU and BM
                        // types. With skipFWCheck, this check is passed over without setting
                        // doBinOverride.
                        if (devicefw.Text.Trim() == "" && !devicetype.Text.Contains("DFU") && !devicetype.Text.Contains("BM"))
                        {
                            if (!Program.skipFWCheck)
                            {
                                MessageBox.Show(getTrans("Unable to detect device firmware, please try disconnecting and reconnecting the device"));
                                if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                return;
                            }
                        }
                        if (entryFileName != string.Empty)
                        {
                            // Entries are written into a fixed subfolder of Documents. An existing
                            // file of the same name is deleted first, and folder errors are
                            // ignored.
                            string startDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra");
                            try
                            {
                                Directory.CreateDirectory(startDir);
                            }
                            catch { }
                            if (System.IO.File.Exists(Path.Combine(startDir, entryFileName)))
                            {
                                try
                                {
                                    File.Delete(Path.Combine(startDir, entryFileName));
                                }
                                catch { }
                            }
                            try
                            {
                                using (FileStream streamWriter = File.Create(Path.Combine(startDir, entryFileName)))
                                {
                                    // Copies the current entry in 2048-byte chunks until Read
                                    // returns 0, which marks the end of that entry.
                                    int size = 2048;
                                    byte[] data = new byte[2048];
                                    while (true)
                                    {
                                        size = zf.Read(data, 0, data.Length);
                                        if (size > 0)
                                        {
                                            streamWriter.Write(data, 0, size);
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Only files written without an exception are added to the list
                                // used below.
                                extractedFiles.Add(Path.Combine(startDir, entryFileName));
                            }
                            catch { }
                        }
                    }
                }
                // The versions and firmwareFiles are reset only after every entry has passed, so
                // an early return keeps the previous values.
                filebinVersion = "";
                filedfuVersion = "";
                firmwareFiles.Clear();
                if(isNoBreath || isNoBreathGD)
                {
                    // If both flags are set, the GD rule applies: the GD variant accepts at most
                    // one extracted file, while NObreath needs at least two.
                    if (isNoBreathGD)
                    {
                        if(extractedFiles.Count > 1)
                        {
                            MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            if (Program.firmwareFile == "") { fwfile.Text = ""; }
                            return;
                        }
                    }
                    else if (isNoBreath)
                    {
                        if (extractedFiles.Count < 2)
                        {
                            MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            if (Program.firmwareFile == "") { fwfile.Text = ""; }
                            return;
                        }
                    }
                }
                foreach (string file in extractedFiles)
                {
                    if (isNoBreath)
                    {
                        // For NObreath, only .hex files are used. A full path containing "config"
                        // goes under the "bin" key and any other path under "dfu".
                        if (file.ToLower().EndsWith(".hex"))
                        {
                            if (file.ToLower().Contains("config"))
                            {
                                // Add throws on a second "bin" file and that is swallowed, so
                                // firmwareFiles keeps the first one while filebinVersion follows
                                // the last.
                                try { firmwareFiles.Add("bin", file); } catch { }
                                string filename = Path.GetFileName(file).ToLower().Replace(".hex", "");
                                // The version is the text after the last 'v' in the lowercased
                                // name. For example, "config_v1.2" splits into "config_" and
                                // "1.2", giving "V1.2".
                                string[] fnSplit = filename.Split('v');
                                filebinVersion = fnSplit[fnSplit.Length - 1];
                                if(!filebinVersion.ToUpper().StartsWith("V")) { filebinVersion = "V" + filebinVersion; }
                            } else {
                                try { firmwareFiles.Add("dfu", file); } catch { }
                                string filename = Path.GetFileName(file).ToLower().Replace(".hex", "");
                                string[] fnSplit = filename.Split('v');
                                filedfuVersion = fnSplit[fnSplit.Length - 1];
                                // Parsed with the invariant culture, so "3.5" gives 3.5 and
                                // passes, while 4.0 or above is rejected unless isNoBreathGD is
                                // set. Non-numeric text throws FormatException, and nothing here
                                // catches it. On rejection, firmwareFiles may already hold some
                                // files.
                                if (Convert.ToDouble(filedfuVersion, CultureInfo.InvariantCulture) >= 4.000 && !isNoBreathGD)
                                {
                                    MessageBox.Show(getTrans("The selected firmware file is not compatible with the connected device"), getTrans("Incompatible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    if (Program.firmwareFile == "") { fwfile.Text = ""; }
                                    return;
                                }
                            }
                        }
                    } else {
                        // The whole file is read as text only so that the scan below can find a
                        // version.
                        string contents = File.ReadAllText(file);
                        if (file.ToLower().EndsWith(".bin"))
                        {
                            try { firmwareFiles.Add("bin", file); } catch { }
                            if (Path.GetFileName(file).ToLower().Contains("_")) {
                                // With an underscore, the version is the second part:
                                // "elvavik_v2.10.bin" gives "v2.10". That already starts with V
                                // once uppercased, so it stays "v2.10" in lowercase.
                                string[] filenameparts = Path.GetFileName(file).ToLower().Split('_');
                                filebinVersion = filenameparts[1].ToLower().Replace(".bin", "");
                                if (!filebinVersion.ToUpper().StartsWith("V")) { filebinVersion = "V" + filebinVersion; }
                            } else {
                                // Without an underscore, the first 64 characters are scanned for
                                // 'V' or 'v' and five characters are taken from there, such as
                                // "V1.23". The file text must be long enough for both Substring
                                // calls.
                                for (int index = 0; index < 64; index++)
                                {
                                    string ltr = contents.Substring(index, 1);
                                    if (ltr == "V" || ltr == "v")
                                    {
                                        filebinVersion = contents.Substring(index, 5);
                                        break;
                                    }
                                }
                            }
                        } else if (file.ToLower().EndsWith(".dfu")) {
                            try { firmwareFiles.Add("dfu", file); } catch { }
                            if (Path.GetFileName(file).ToLower().Contains("_"))
                            {
                                string[] filenameparts = Path.GetFileName(file).ToLower().Split('_');
                                // Both ".dfu" and every 'v' are removed, so "gastro_v1.4.dfu"
                                // gives "1.4"; the label adds "V" back.
                                filedfuVersion = filenameparts[1].ToLower().Replace(".dfu", "").Replace("v", "");
                            }
                            else
                            {
                                filedfuVersion = "Unknown";
                            }
                        }
                    }
                }
                filebin.Text = filebinVersion;
                // "Unknown" is shown as is, and any other value gets a "V" prefix, so an empty dfu
                // version displays as just "V".
                if (filedfuVersion != "Unknown") { filefw.Text = "V" + filedfuVersion; } else { filefw.Text = filedfuVersion; }
                // Reached only after every entry and file check has passed.
                radButton1.Enabled = true;
            }
        }

        /// <summary>
        /// Brings the serial-number panel to the front, disables radGroupBox1, and clears and
        /// focuses deviceSN. checkfw later reads the prefix entered there when it runs with
        /// overrideCheck.
        /// </summary>
        private void showSN()
        {
            snPanel.BringToFront();
            radGroupBox1.Enabled = false;
            deviceSN.Text = "";
            deviceSN.Focus();
            snPanel.Visible = true;
        }
	}
}
