/*
 * Event handlers and helpers for the firmware update form, driven mostly by WinForms timers that
 * poll shared state and then stop or restart themselves. dfuTimer watches the detailstatus text
 * for an error or completion marker, then retries, fails, or moves stageOn to the next stage
 * ("kfactor", "dfu" or "finished") and restarts conTimer. conTimer2 starts a background device
 * check once a second. updateTimer and updateTimer2 start background firmware and application
 * update checks and wait for globalClass.doneFirmwareCheck and doneUpdateCheck to leave the
 * in-progress value 3. Other handlers write settings to the OleDb database or dump log tables to
 * desktop text files.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Net.Mail;
using WCSC.Commdrv;
using System.Data;
using System.Globalization;
using System.Net.NetworkInformation;
using System.IO.MemoryMappedFiles;
using System.Drawing;
using Telerik.WinControls;
using System.Management;
using System.Diagnostics;
using System.Linq;
using Telerik.WinControls.UI;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace FirmwareUpdate
{
    public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
    {
        private void dfuTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps ticks from piling up while a modal message box is open; only
            // the paths that keep waiting start the timer again.
            dfuTimer.Stop();
            // The lowercase match means the marker is found whatever its case in the status text.
            if (detailstatus.Text.ToLower().Contains("update_error"))
            {
                if (isNoBreathGD)
                {
                    // For the GD variant an error is retried instead of failing. flasherrorcnt
                    // reaches 1 to 4 on the first four errors, and each of those retries; the
                    // fifth error reaches 5 and falls through to the failure path.
                    flasherrorcnt++;
                    if (flasherrorcnt < 5)
                    {
                        // Clearing the text stops the same error from being counted again on the
                        // next tick.
                        detailstatus.Text = "";
                        dfuTimer.Start();
                        return;
                    }
                }

                detailstatus.Visible = false;
                statuslab.Text = getTrans("Failed To Update");
                conTimer.Stop();
                conTimer2.Stop();
                // Anything left after removing the marker is shown as the raw error. For example
                // "update_error timeout" leaves "timeout", while "update_error" alone shows only
                // the generic message.
                if (detailstatus.Text.Replace("update_error", "").Trim() != "")
                {
                    MessageBox.Show(getTrans("The firmware update failed, please restart and try again") + System.Environment.NewLine + System.Environment.NewLine + getTrans("The raw error message is") + ": " + detailstatus.Text.Replace("update_error", "").Trim(), getTrans("Failed"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(getTrans("The firmware update failed, please restart and try again"), getTrans("Failed"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                try
                {
                    // Removes recoverinfo.bxd from the user's Personal folder. Any exception is
                    // swallowed so the failure path still reaches closeTimer.
                    File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "recoverinfo.bxd"));
                }
                catch
                {
                }
                closeTimer.Start();
            }
            else if (detailstatus.Text.ToLower().Contains("programming complete"))
            {
                // bin over, start the kfactor
                if (isNoBreath && stageOn == "bin")
                {
                    // see if we need to start the config as well
                    if (isNoBreathGD)
                    {
                        // GD devices go straight from the bin stage to "kfactor". Other NoBreath
                        // devices go to "dfu" and wait for the device to load its config.
                        resetNoBreath();

                        stageOn = "kfactor";
                        conTimer.Start();
                        finishedLabel.Visible = true;
                        busyicon.Visible = true;
                        finishedLabel.Text = "<html>" + getTrans("Firmware Updated") + ".<p>" + getTrans("Setting default values, please wait") + ".</p><p><b><span style=\"font-size: 12pt; color: #ff0000\">" + getTrans("Please do not disconnect the USB cable") + "</span></b></p></html>";
                    }
                    else
                    {
                        resetNoBreath();

                        statuslab.Text = getTrans("See device screen, Please wait...");

                        finishedLabel.Text = "<html>" + getTrans("Config Updated") + ".<p>" + getTrans("The device will now power on and the configuration will load, once loaded") + "</p><p>" + getTrans("and the screen goes blank, the update process will continue") + "</p><p><b><span style=\"font-size: 12pt; color: #ff0000\">" + getTrans("Please do not disconnect the USB cable") + "</span></b></p></html>";
                        stageOn = "dfu";
                        
                        busyicon.Visible = true;

                        nobreathprep.Visible = false;
                        finishedLabel.Visible = true;
                        nextbut.Text = getTrans("Next");
                        nextbut.Visible = false;
                        nextbut.Enabled = false;
                        steppicture.Visible = false;

                        // Records that the bin stage finished while the dfu stage is still to
                        // come.
                        doneBinNeedDfu = true;
                        // Blocks the UI thread for one second before conTimer is restarted.
                        System.Threading.Thread.Sleep(1000);

                        conTimer.Start();
                    }
                }
                else
                {
                    // Reached when the device is not NoBreath or the stage was not "bin". stageOn
                    // is set to "finished" before setStage so that setStage sees the final stage.
                    statuslab.Text = getTrans("Finished Updating Firmware");
                    stageOn = "finished";
                    detailstatus.Visible = false;

                    setStage();

                    // NoBreath devices still go on to the "kfactor" stage after the firmware
                    // finishes, so the Close button is not offered yet.
                    if (isNoBreath)
                    {
                        resetNoBreath();

                        stageOn = "kfactor";
                        conTimer.Start();
                        finishedLabel.Visible = true;
                        busyicon.Visible = true;
                        finishedLabel.Text = "<html>" + getTrans("Firmware Updated") + ".<p>" + getTrans("Setting default values, please wait") + ".</p><p><b><span style=\"font-size: 12pt; color: #ff0000\">" + getTrans("Please do not disconnect the USB cable") + "</span></b></p></html>";
                    }
                    else
                    {
                        // Recovery mode is detected by an exact match on the title suffix,
                        // including its leading space.
                        if (Program.additionalTitle == " (Recovery Mode)")
                        {
                            finishedLabel.Text = "<html><p>" + getTrans("Firmware Updated") + ".</p><p>" + getTrans("Please unplug your device and make sure the") + " </p><p>" + getTrans("switch on your device is set back to 1.") + " </p><p><strong><span style=\"color: #ff0000\"></span></strong></p><p><strong><span style=\"color: #ff0000\">" + getTrans("Plug the device back in and power on the device before") + " </span></strong></p><p><strong><span style=\"color: #ff0000\">" + getTrans("continuing with recovery.") + "</span></strong> </p><p></p><p>" + getTrans("Click close below to finish") + "</p></html>";
                        }
                        else
                        {
                            if (Program.skipFWCheck)
                            {
                                // The restart button is offered only when the firmware check was
                                // skipped.
                                restartbutton.Visible = true;
                            }
                        }

                        finishedLabel.Visible = true;
                        nextbut.Text = getTrans("Close");
                        nextbut.Visible = true;
                        nextbut.Enabled = true;
                    }
                }
            }
            else
            {
                // Neither marker is present yet, so polling goes on.
                dfuTimer.Start();
            }
        }

        /// <summary>
        /// Cancels the process: removes the recovery file, stops both connection timers, waits one
        /// second, closes the "firmware" data, then hands off to closeTimer.
        /// </summary>
        private void radButton2_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "recoverinfo.bxd"));
            }
            catch
            {
            }
            conTimer.Stop();
            conTimer2.Stop();

            System.Threading.Thread.Sleep(1000);
            databits.closedata("firmware");
            closeTimer.Start();
        }

        private void conTimer2_Tick(object sender, EventArgs e)
        {
            // The timer stops itself so that no tick fires while a new check thread is being
            // started.
            conTimer2.Stop();

            // While doingChk is set, no new check thread is started on this tick, but the timer is
            // still rescheduled below.
            if (!doingChk)
            {
                if (isNoBreath)
                {
                    Thread DisconTh = new Thread(() => noBreathBootCheck());
                    // Background threads do not keep the process alive when the form exits.
                    DisconTh.IsBackground = true;
                    DisconTh.Start();
                }
                else
                {
                    Thread DisconTh = new Thread(() => dfudevCheck());
                    DisconTh.IsBackground = true;
                    DisconTh.Start();
                }
            }

            // Whatever the first interval was, every later tick runs one second apart.
            conTimer2.Interval = 1000;
            conTimer2.Start();
        }

        private void Languageid_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (languageid.SelectedIndex > -1)
            {
                // The statement has no WHERE clause, so every row of firmware_settings gets the
                // chosen language.
                OleDbCommand myCommand = new OleDbCommand("UPDATE firmware_settings set [languageid] = @languageid", globalClass.dbConn);
                myCommand.Parameters.AddWithValue("@languageid", languageid.SelectedItem.Value);
                myCommand.ExecuteNonQuery();
                myCommand.Dispose();
            }
            // transForm runs even when no language is selected.
            transForm(true);
        }

        private void firmwareUpdate_Load(object sender, EventArgs e)
        {
            // Only in the EZ build are the controls restyled and the Logo32 icon set from the
            // resources.
            if (Program.isEZ)
            {
                styleboxes(this.Controls);
                var resources = FirmwareUpdate.Properties.Resources.ResourceManager;
                var img = (System.Drawing.Icon)resources.GetObject("Logo32");
                this.Icon = img;
            }
        }

        private void restartbutton_Click(object sender, EventArgs e)
        {
            // commports is disposed before Application.Restart starts a new instance of the
            // program.
            commports.Dispose();
            Application.Restart();
            Application.Exit();
        }

        private void updateLastUsed()
        {
            // update the database for the last device used
            try
            {
                using (OleDbCommand myCommand = globalClass.dbConn.CreateCommand())
                {
                    // lastdevice is kept to a single row by deleting all rows before the insert.
                    myCommand.CommandText = "DELETE from lastdevice";
                    myCommand.ExecuteNonQuery();

                    myCommand.CommandText = "INSERT INTO lastdevice(lastused) VALUES (@lastused)";
                    myCommand.Parameters.AddWithValue("@lastused", this.devicetype.Text);
                    myCommand.ExecuteNonQuery();

                    // The in-memory copy changes only if both statements succeeded, because any
                    // exception skips this line.
                    lastDeviceUsed = this.devicetype.Text;
                }
            }
            catch
            {
            }
        }

        private void radLabel7_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The log export only runs when Program.doDebug is set.
            if (!Program.doDebug) return;

            try
            {
                System.Data.DataTable newtab = new System.Data.DataTable();
                using (OleDbCommand myCommand = globalClass.dbConn.CreateCommand())
                {
                    myCommand.CommandText = "SELECT logentry from DebugLogs";

                    using (OleDbDataAdapter da = new OleDbDataAdapter(myCommand))
                    {
                        da.Fill(newtab);
                    }
                }

                if (File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FWUpdateConnectionLog.txt")))
                {
                    try
                    {
                        File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FWUpdateConnectionLog.txt"));
                    }
                    catch
                    {
                    }
                }


                // didb writes a separator between entries but not before the first one, so three
                // rows give two separators. The leading "\n" adds a blank line above each
                // separator.
                bool didb = false;
                TextWriter tw = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FWUpdateConnectionLog.txt"), false);
                foreach (System.Data.DataRow dr in newtab.Rows)
                {
                    // write the line to the file 
                    if (didb) tw.WriteLine("\n--------------------------------------------------------------");
                    tw.WriteLine(dr[0].ToString());
                    didb = true;
                }

                tw.Close();
                tw.Dispose();


                // The shell opens the text file with the application associated with .txt files.
                System.Diagnostics.Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "FWUpdateConnectionLog.txt"));
            }
            catch
            {
            }
        }

        private void radButton3_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(debugtext.Text);
        }

        private void startFirmwareCheck()
        {
            // The Downloads folder is created under a folder in the user's Personal folder.
            // updateLatestFirmware later scans this same path.
            string dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Prinotra");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            dir = Path.Combine(dir, "Downloads");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Setting 3 before the thread starts stops updateTimer, which starts a check only when
            // it sees 0, from starting a second check on its next tick.
            globalClass.doneFirmwareCheck = 3;
            Thread DisconTh = new Thread(() => autoUpdate.checkForFirmware());
            DisconTh.IsBackground = true;
            DisconTh.Start();
        }

        private void updateTimer_Tick(object sender, EventArgs e)
        {
            // States: 0 starts a check, 1 loads the downloaded firmware list, 2 just stops. 3
            // means the check is still running, so the timer keeps ticking.
            if (globalClass.doneFirmwareCheck == 0)
            {
                this.pictureBox1.Visible = true;
                startFirmwareCheck();
            }
            else if (globalClass.doneFirmwareCheck == 1)
            {
                // The busy picture is hidden only when the other check (updates) has also ended
                // with 1 or 2.
                if (globalClass.doneUpdateCheck == 1 || globalClass.doneUpdateCheck == 2)
                    this.pictureBox1.Visible = false;

                updateLatestFirmware();

                updateTimer.Stop();
            }
            else if (globalClass.doneFirmwareCheck == 2)
            {
                if (globalClass.doneUpdateCheck == 1 || globalClass.doneUpdateCheck == 2)
                    this.pictureBox1.Visible = false;

                // we failed, do not override the folder
                updateTimer.Stop();
            }
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            proxySettings ps = new proxySettings();
            ps.ShowDialog();
            ps.Dispose();
        }

        private void startUpdateCheck()
        {
            showingFwUpdate = false;


            // Same guard as in startFirmwareCheck: 3 keeps updateTimer2 from starting another
            // check while this one runs.
            globalClass.doneUpdateCheck = 3;
            Thread DisconTh = new Thread(() => autoUpdate.checkForUpdates());
            DisconTh.IsBackground = true;
            DisconTh.Start();
        }

        /// <summary>
        /// Mirrors updateTimer_Tick for the application update check. A result of 1 offers the
        /// update and 2 just stops.
        /// </summary>
        private void updateTimer2_Tick(object sender, EventArgs e)
        {
            if (globalClass.doneUpdateCheck == 0)
            {
                startUpdateCheck();
            }
            else if (globalClass.doneUpdateCheck == 1)
            {
                if (globalClass.doneFirmwareCheck == 1 || globalClass.doneFirmwareCheck == 2)
                    this.pictureBox1.Visible = false;

                updateTimer2.Stop();

                populateUpdates();
            }
            else if (globalClass.doneUpdateCheck == 2)
            {
                if (globalClass.doneFirmwareCheck == 1 || globalClass.doneFirmwareCheck == 2)
                    this.pictureBox1.Visible = false;

                updateTimer2.Stop();
            }
        }

        private void populateUpdates()
        {
            // A non-empty updateFile means the update check found something to install.
            if (globalClass.updateFile != "")
            {
                showingFwUpdate = true;
                // showingFwUpdate stays true only while the prompt is open or the updater is being
                // launched.
                if (msgboxShow("Update available, would you like to update now?", "Update Available", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                {
                    showingFwUpdate = false;
                }
                else
                {
                    // Starts the updater executable from the startup folder with the quoted update
                    // file path, then exits so that this program can be replaced.
                    System.Diagnostics.Process.Start(Application.StartupPath + "\\PrinotraUpdate.exe", "\"" + globalClass.updateFile + "\" firmwareUpdate.exe framework \"\"");
                    Application.Exit();
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            saveGiInfo(false, null, false, false, "", "");
        }

        private void radLabel1_Click(object sender, EventArgs e)
        {
            try
            {
                System.Data.DataTable newtab = new System.Data.DataTable();
                using (OleDbCommand myCommand = globalClass.dbConn.CreateCommand())
                {
                    // Newest entries come first because of the descending logdate order.
                    myCommand.CommandText = "SELECT logdate, postupdate, logentry from NoBreathLogs order by logdate desc";

                    using (OleDbDataAdapter da = new OleDbDataAdapter(myCommand))
                    {
                        da.Fill(newtab);
                    }
                }

                if (File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathLog.txt")))
                {
                    try
                    {
                        File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathLog.txt"));
                    }
                    catch
                    {
                    }
                }


                bool didb = false;
                TextWriter tw = new StreamWriter(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathLog.txt"), false);
                foreach (System.Data.DataRow dr in newtab.Rows)
                {
                    // write the line to the file 
                    if (didb) tw.WriteLine("\n--------------------------------------------------------------");
                    // Each header shows the date and time in the current culture's short formats.
                    // The postupdate flag decides the "after" or "before" firmware update label.
                    tw.WriteLine("Log Entry - " + Convert.ToDateTime(dr[0]).ToShortDateString() + " " + Convert.ToDateTime(dr[0]).ToShortTimeString() + (Convert.ToBoolean(dr[1]) ? " (after firmware update)" : " (before firmware update)"));
                    // Null characters are stripped out before trimming.
                    tw.WriteLine(dr[2].ToString().Replace("\0", "").Trim());
                    didb = true;
                }

                tw.Close();
                tw.Dispose();


                System.Diagnostics.Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathLog.txt"));
            }
            catch
            {
            }
        }

        private void updateDebugTimer_Tick(object sender, EventArgs e)
        {
            using (OleDbCommand myCommand = globalClass.dbConn.CreateCommand())
            {
                myCommand.CommandText = "SELECT logentry from debuglogs";
                // ExecuteScalar returns only the first column of the first row. Convert.ToString
                // turns a null or DBNull result into an empty string.
                debugtext.Text = Convert.ToString(myCommand.ExecuteScalar());
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Takes the last token that ends with "%" as the progress figure. For "Download (2/2)
            // 45%" the text up to "%" contains a space, so the figure is "45%". For "(2/2)45%"
            // there is no space, so the figure is the text after ")", which is again "45%".
            string tmp = textBox1.Text;
            if (tmp.Contains("%"))
            {
                Console.WriteLine("raw: " + tmp);
                string rep = tmp.Substring(0, tmp.IndexOf('%') + 1);
                if (rep.Trim().Contains(" "))
                    rep = rep.Trim().Substring(rep.Trim().LastIndexOf(' ') + 1);
                else if (rep.Trim().Contains(")"))
                    rep = rep.Trim().Substring(rep.Trim().LastIndexOf(')') + 1);

                // Invoke runs updateDetailStatus on the thread that owns radGroupBox1, so the
                // label is changed on the UI thread.
                radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { rep });

                // update the step info
                if (tmp.Contains("2/2) 1"))
                {
                    // Text containing "2/2) 1" marks step 3 with true and step 4 with false.
                    updateStep(3, true);
                    updateStep(4, false);
                }
            }
            else
            {
                // With no percentage the label shows only " Please wait...".
                radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { "" });
            }
        }

        private void updateDetailStatus(string valin)
        {
            statuslab.Visible = true;
            // Refresh repaints the label at once instead of waiting for the next paint message.
            statuslab.Text = valin + " Please wait...";
            statuslab.Refresh();
        }

        private void firmwareUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void radButton4_Click(object sender, EventArgs e)
        {
            // A serial number that is blank or only spaces leaves the panel open and does nothing.
            if (!String.IsNullOrEmpty(this.deviceSN.Text.Trim()))
            {
                snPanel.Visible = false;
                radGroupBox1.Enabled = true;
                checkfw(true);
            }
        }

        private void updateLatestFirmware()
        {
            // The dictionary is rebuilt from scratch each time, so it only ever holds the highest
            // version of each family found on disk.
            firmwareAvailable.Clear();

            DirectoryInfo dir = new DirectoryInfo(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "Downloads"));
            FileInfo[] files = dir.GetFiles("*Firmware*");
            foreach (FileInfo curfile in files)
            {
                float curver = 0;
                string found = "";
                string ext = "";
                // The order of the checks matters. "fenobreathgd" contains "nobreathgd", and both
                // contain "nobreath", so the longer names must be tested first or files would be
                // filed under the wrong family.
                if (curfile.Name.ToLower().Contains("fenobreathgd"))
                {
                    found = "fenobreathgd";
                    ext = ".fbf";
                    if (firmwareAvailable.ContainsKey("fenobreathgd")) curver = firmwareAvailable["fenobreathgd"];
                }
                else if (curfile.Name.ToLower().Contains("nobreathgd"))
                {
                    found = "nobreathgd";
                    ext = ".nbf";
                    if (firmwareAvailable.ContainsKey("nobreathgd")) curver = firmwareAvailable["nobreathgd"];
                }
                else if (curfile.Name.ToLower().Contains("ezbreathgd"))
                {
                    found = "ezbreathgd";
                    ext = ".ebf";
                    if (firmwareAvailable.ContainsKey("ezbreathgd")) curver = firmwareAvailable["ezbreathgd"];
                }
                else if (curfile.Name.ToLower().Contains("fenobreath"))
                {
                    found = "fenobreath";
                    ext = ".fbf";
                    if (firmwareAvailable.ContainsKey(found)) curver = firmwareAvailable[found];
                }
                else if (curfile.Name.ToLower().Contains("nobreath"))
                {
                    found = "nobreath";
                    ext = ".nbf";
                    if (firmwareAvailable.ContainsKey(found)) curver = firmwareAvailable[found];
                }
                else if (curfile.Name.ToLower().Contains("ezbreath"))
                {
                    found = "ezbreath";
                    ext = ".ebf";
                    if (firmwareAvailable.ContainsKey(found)) curver = firmwareAvailable[found];
                }

                if (found != "")
                {
                    // The version is the text after the last "v", with the family's extension
                    // removed. For "nobreathgd_firmware_v1.25.nbf" this gives "1.25", which parses
                    // as 1.25.
                    string foundversion = curfile.Name.ToLower().Substring(curfile.Name.ToLower().LastIndexOf("v") + 1).Replace(ext, "");

                    try
                    {
                        // Parsing uses the invariant culture, so "." is always the decimal
                        // separator. A name that does not parse is skipped by the empty catch.
                        Single newver = Convert.ToSingle(foundversion, CultureInfo.InvariantCulture);
                        if (newver > curver)
                        {
                            // When no version is stored for a family, curver is 0 and the entry is
                            // added. Otherwise the larger version replaces the stored one.
                            if (curver > 0)
                                firmwareAvailable[found] = newver;
                            else
                                firmwareAvailable.Add(found, newver);
                        }
                    }
                    catch
                    {
                    }

                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only when disposing is true. The
            // base form is disposed in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
