/*
 * Drives the form's firmware update wizard, starting when the start button reads and logs the
 * device's gi report and decides whether a resource or config stage ("bin") must run before the
 * firmware stage ("dfu"). setStage shows the instructions for the current stage and starts the
 * timers that wait for the device, and the next button sends the file for that stage. The file
 * goes either over the serial port by Xmodem or through the blhost or DfuSeCommand tools on a
 * worker thread. Worker threads report back only through Invoke, leaving their result in the
 * shared statusin field, which updateStatus and updateNOStatus turn into step ticks and translated
 * labels. The gi report is stored in the NoBreathLogs table and mailed on a background thread, and
 * closeTimer ends the application.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;
using ICSharpCode.SharpZipLib.Zip;
using System.Security.Cryptography;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;

using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;



using WCSC.Commdrv;

namespace FirmwareUpdate
{
    public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Sends the gi command, masks the PIN, checks the span and gas readings against the
        /// Program limits, writes the report to NoBreathLogs and mails it. It returns false when
        /// the port cannot be opened or nothing was collected. The port is closed at the end
        /// whether it was passed in or opened here, so a caller must not go on using one it passed.
        /// extraGi is placed ahead of the reply, and fromDate selects the date-check email, with
        /// datechkError marking that email as failed.
        /// </summary>
        private bool saveGiInfo(bool postUpdate, CdrvLibNet Port = null, bool fromDate = false, bool datechkError = false, string extraSubject = "", string extraGi = "")
        {
            string commandRes;
            bool ret = true;

            // closePort returns true on every path, so this exit is not taken. When isNoBreath is
            // not set, closePort first releases the listed serial ports so that the port can be
            // opened here.
            if (!closePort())
                return false;

            commandRes = "";
            // Text supplied by the caller goes first, separated from the device reply by a blank
            // line.
            if (extraGi != "")
                commandRes = extraGi + "\n\n";
            
            bool ok = false;

            if (Port == null)
            {
                Console.WriteLine("GI: Opening Port");
                Port = new CdrvLibNet();
                Port.SetBaud(9600);
                try
                {
                    // The port number comes from a name such as "COM7" by dropping the prefix,
                    // which gives 7. A name that does not parse throws into the catch, leaving ok
                    // false.
                    int commint = Convert.ToInt32(Convert.ToInt32(selectedCommPort.Replace("COM", "").Trim()));
                    CdrvLibNet.CommStatus cs = Port.OpenComPort(commint, 1024, 1024);
                    if (cs == CdrvLibNet.CommStatus.OK)
                        ok = true;
                }
                catch
                {
                    ok = false;
                }
            } else
            {
                Console.WriteLine("GI: Got Existing Port");
                ok = true;
            }

            if (ok)
            {
                Console.WriteLine("NObreath gi command: Port Open, sending command");

                byte trytime = 0;
                    trytime++;
                    // Both buffers are flushed and any transfer is aborted, so the packet read
                    // below holds only the answer to this gi command.
                    Port.FlushTransmitBuffer();
                    Port.FlushReceiveBuffer();
                    Port.Abort();
                    if (Port.PutString("gi\r")==0)
                    {
                        // The reply is not read line by line. After a fixed 2 s wait, one packet
                        // of up to 2000 bytes is read into a zeroed buffer, so the unused tail
                        // decodes to NUL characters.
                        System.Threading.Thread.Sleep(2000);
                        byte[] bytesout = new byte[2000];
                        Port.GetPacket(bytesout, 2000);
                        string resin = System.Text.Encoding.Default.GetString(bytesout);
                        commandRes += resin;
                       
                    }
                    // The 2000-byte buffer decodes to 2000 characters even when nothing arrived,
                    // so this test fails only when PutString did not return 0 and extraGi was
                    // empty.
                    if (commandRes != "")
                    {

                        // Folding \n\r pairs to \n keeps the Split calls below from leaving a
                        // stray \r in a field, and it makes each line break one <br/> in the HTML
                        // email.
                        commandRes = commandRes.Replace("\n\r", "\n");
                        // The PIN is masked before the text is stored or mailed. The tag is kept
                        // and the next five characters are replaced, so "PIN: 1234\n" becomes
                        // "PIN: XXXX\n"; the tag is matched case-insensitively through ToLower.
                        if (commandRes.ToLower().Contains("pin:"))
                            commandRes = commandRes.Substring(0, commandRes.ToLower().IndexOf("pin:") + 4) + " XXXX" + commandRes.Substring(commandRes.ToLower().IndexOf("pin:") + 9);
                        
                        string span = "";
                        string gasval = "";
                        string serialno = "";

                        bool gotIssue = false, missingSensor = false;

                        // Each field is found case-insensitively and read from its tag to the end
                        // of its line. The serial number is used only in the email subjects, so
                        // its absence sets no flag.
                        if (commandRes.ToLower().IndexOf("serial no:")>-1)
                        {
                            string serlist = commandRes.Substring(commandRes.ToLower().IndexOf("serial no:"));
                            // Each field is cut at the first "\n" or at the NUL padding that
                            // follows the last line.
                            serlist = serlist.Split('\n', '\0')[0];
                            serialno = serlist.ToLower().Replace("serial no:", "").Replace("\n", "").Replace("\r", "").Trim();
                        }

                        // A reply without a span line, or without a gas line, is treated as a
                        // missing sensor.
                        if (commandRes.ToLower().IndexOf("span:") > -1)
                        {
                            string spanlist = commandRes.Substring(commandRes.ToLower().IndexOf("span:"));
                            spanlist = spanlist.Split('\n', '\0')[0];
                            span = spanlist.ToLower().Replace("span:", "").Replace("\n", "").Replace("\r", "").Trim();
                        }
                        else
                        {
                            missingSensor = true;
                        }
                        if (commandRes.ToLower().IndexOf("gas (ppb):") > -1)
                        {
                            string gaslist = commandRes.Substring(commandRes.ToLower().IndexOf("gas (ppb):"));
                            gaslist = gaslist.Split('\n', '\0')[0];
                            gasval = gaslist.ToLower().Replace("gas (ppb):", "").Replace("\n", "").Replace("\r", "").Trim();
                        }
                        else
                        {
                            missingSensor = true;
                        }
                        
                        
                        // Readings are parsed with the invariant culture, so "12.5" reads the same
                        // under any regional setting. A value below the lower or above the higher
                        // Program limit marks an inconsistency; for example, with limits 0.5 to
                        // 2.0, a span of 0.4 is flagged.
                        if (span != "")
                        {
                            if (Convert.ToSingle(span, System.Globalization.CultureInfo.InvariantCulture) < Program.spanLowerLimit || Convert.ToSingle(span, System.Globalization.CultureInfo.InvariantCulture)> Program.spanHigherLimit)
                                gotIssue = true;
                        }
                        if (gasval != "")
                        {
                            if (Convert.ToSingle(gasval, System.Globalization.CultureInfo.InvariantCulture) < Program.gasLowerLimit || Convert.ToSingle(gasval, System.Globalization.CultureInfo.InvariantCulture) > Program.gasHigherLimit)
                                gotIssue = true;
                        }


                        // Both tags can appear. The missing-sensor tag is added last and so comes
                        // first, giving "*SENSOR NOT CONNECTED* *INCONSISTENCY* ...".
                        if (gotIssue)
                            commandRes = "*INCONSISTENCY* " + commandRes;
                        if (missingSensor)
                            commandRes = "*SENSOR NOT CONNECTED* " + commandRes;

                        // OleDb binds parameters by position, not by name, so the AddWithValue
                        // calls must follow the order of the placeholders in the VALUES list.
                        OleDbCommand editcmd2 = new OleDbCommand("INSERT INTO NoBreathLogs (logdate,postUpdate,logentry) VALUES (now(),@postUpdate,@logEntry)", globalClass.dbConn);
                        
                        editcmd2.Parameters.AddWithValue("@postUpdate", postUpdate);
                        // The NUL padding from the read buffer is stripped only from the stored
                        // copy; the text handed to the email still holds it.
                        editcmd2.Parameters.AddWithValue("@logEntry", commandRes.Replace("\0", ""));

                        editcmd2.ExecuteNonQuery();
                        editcmd2.Dispose();
                        // The email goes out on a background thread so the SMTP send does not hold
                        // up the caller, and as a background thread it does not keep the process
                        // alive at exit.
                        if (fromDate)
                        {
                            // For date checks, the datechkError flag takes the place of the range
                            // check when marking the email as failed.
                            Thread serv = new Thread(delegate () { sendEmailDateCheck(commandRes,datechkError, serialno,extraSubject); });
                            serv.IsBackground = true;
                            serv.Start();
                        } else
                        {
                            Thread serv = new Thread(delegate () { sendEmail(commandRes, gotIssue, missingSensor, postUpdate, serialno); });
                            serv.IsBackground = true;
                            serv.Start();
                        }
                    }
                    else
                    {
                        ret = false;
                    }
                
            }
            else
            {
                ret = false;
            }
            // Closing is wrapped, so a failure here is only logged and never changes the result.
            try
            {
                Port.FlushTransmitBuffer();
                Port.FlushReceiveBuffer();
                Port.Abort();
                Port.CloseComPort();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error closing port (gi): " + ex.Message);
            }
            return ret;

        }

        /// <summary>
        /// Builds a subject from the upper-cased serial number, adds a tag for each flag and one
        /// for before or after the update, then sends the report as both plain-text and HTML
        /// alternate views. Every failure, including an SMTP error, is caught and written to the
        /// console, because an exception left unhandled on its background thread would end the
        /// process.
        /// </summary>
        private void sendEmail(string emailText, bool gotIssue,bool missingSensor, bool postUpdate, string serialno)
        {
            Console.WriteLine("Trying To Send (gi) Email");
            try
            {
                // With serial "ab12" and both gotIssue and postUpdate set, the subject ends in
                // "S/N: AB12 *INCONSISTENCY* (after fw update)".
                string subject = "gi Response from NObreath S/N: " + serialno.ToUpper();
                if (gotIssue)
                    subject = subject + " *INCONSISTENCY*";
                if (missingSensor)
                    subject = subject + " *SENSOR NOT CONNECTED*";
                if (postUpdate)
                    subject = subject + " (after fw update)";
                else
                    subject = subject + " (before fw update)";

                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient("secure.emailsrvr.com");
                smtp.EnableSsl = true;
                // Credentials come from the smtpUser and smtpPassword app settings; a missing key
                // gives a null value.
                smtp.Credentials = new System.Net.NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["smtpUser"], System.Configuration.ConfigurationManager.AppSettings["smtpPassword"]);
                System.Net.Mail.MailMessage m = new System.Net.Mail.MailMessage("updates@sender.example", Program.emailGiCommand);

                m.Subject = subject;
                // Either flag raises the priority. The | operator on two bools evaluates both
                // sides but gives the same result as ||.
                if (gotIssue|missingSensor)
                    m.Priority = System.Net.Mail.MailPriority.High;

                // With empty text no body view is added, and the message goes out with only its
                // subject.
                if (!string.IsNullOrEmpty(emailText))
                {
                    System.Net.Mail.AlternateView plainText = System.Net.Mail.AlternateView.CreateAlternateViewFromString(emailText, null, "text/plain");
                    m.AlternateViews.Add(plainText);
                    // Newlines become <br/> so that the HTML view keeps the report's line layout.
                    string emailTextHtml = emailText.Replace("\n", "<br/>");
                    System.Net.Mail.AlternateView htmlView = System.Net.Mail.AlternateView.CreateAlternateViewFromString(emailTextHtml, null, "text/html");
                    m.AlternateViews.Add(htmlView);
                }
                Console.WriteLine("Sending (gi) Email");
                smtp.Send(m);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error sending (gi) email: " + ex.Message);
            }
        }



        /// <summary>
        /// Mails the gi report from a date check. gotIssue adds a failed tag and raises the
        /// priority, and a non-empty additionalError "X" makes the subject end in "*FAILED* - X".
        /// Failures are caught and logged as in sendEmail.
        /// </summary>
        private void sendEmailDateCheck(string emailText, bool gotIssue, string serialno, string additionalError)
        {
            Console.WriteLine("Trying To Send (gi date) Email");
            try
            {
                string subject = "Date Check gi Response from NObreath S/N: " + serialno.ToUpper();
                if (gotIssue)
                    subject = subject + " *FAILED*";
                if (!string.IsNullOrEmpty(additionalError))
                    subject = subject + " - " + additionalError;
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient("secure.emailsrvr.com");
                smtp.EnableSsl = true;
                smtp.Credentials = new System.Net.NetworkCredential(System.Configuration.ConfigurationManager.AppSettings["smtpUser"], System.Configuration.ConfigurationManager.AppSettings["smtpPassword"]);
                System.Net.Mail.MailMessage m = new System.Net.Mail.MailMessage("updates@sender.example", Program.emailGiCommand);

                m.Subject = subject;
                if (gotIssue)
                    m.Priority = System.Net.Mail.MailPriority.High;

                if (!string.IsNullOrEmpty(emailText))
                {
                    System.Net.Mail.AlternateView plainText = System.Net.Mail.AlternateView.CreateAlternateViewFromString(emailText, null, "text/plain");
                    m.AlternateViews.Add(plainText);
                    string emailTextHtml = emailText.Replace("\n", "<br/>");
                    System.Net.Mail.AlternateView htmlView = System.Net.Mail.AlternateView.CreateAlternateViewFromString(emailTextHtml, null, "text/html");
                    m.AlternateViews.Add(htmlView);
                }
                Console.WriteLine("Sending (gi date) Email");
                smtp.Send(m);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error sending (gi date) email: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts an update. For isNoBreath devices it clears the boot-mode log on the desktop and
        /// shows the step panel, then either switches the device mode (firmware V3.x or V4.x) or
        /// records the pre-update gi report. It then locks the selection controls and decides
        /// whether the bin stage must run before the dfu stage. An early return after a failure
        /// leaves the selection controls unchanged.
        /// </summary>
        private void radButton1_Click(object sender, EventArgs e)
        {
            // conTimer stays stopped for the rest of the update unless setStage restarts it after
            // a failed boot-mode switch.
            conTimer.Stop();

            if (isNoBreath)
            {
                if (System.IO.File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathBootModeLog.txt")))
                {
                    try
                    {
                        System.IO.File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NobreathBootModeLog.txt"));
                    }
                    catch { }
                }
                // showNoBreathPanel runs on a background thread and marshals to the UI thread
                // through Invoke, so the panel change is made when the UI thread next processes
                // messages.
                Thread showpanel = new Thread(delegate () { showNoBreathPanel(); });
                showpanel.IsBackground = true;
                showpanel.Start();

                // Devices reporting V3.x or V4.x firmware are switched with setNObreathMode
                // instead of having their gi report saved here.
                if ((devicefw.Text.ToUpper().StartsWith("V3.") ||devicefw.Text.ToUpper().StartsWith("V4.")))
                {
                    conTimer.Stop();
                    if (!setNObreathMode())
                    {                       
                        MessageBox.Show(getTrans("Failed to Update"), getTrans("Failed"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                } else
                {
                    
                    // A failed gi read stops the update unless the device type contains "BM", in
                    // which case the update carries on without the report.
                    if (!saveGiInfo(false))
                    {
                        if (!devicetype.Text.Contains("BM"))
                        {
                            MessageBox.Show(getTrans("Failed to Update"), getTrans("Failed"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
            }

            radGroupBox3.Enabled = false;
            radGroupBox4.Enabled = true;
            radButton1.Enabled = false;

            radButton2.Visible = false;

            // With isNoBreath set, closePort returns at once and leaves
            // devicePorts[selectedCommPort] in place, which setStage needs for the boot-mode
            // switch.
            if (closePort())
            {
                devicestatus.Text = getTrans("Updating Firmware");
                bool doboth = false;

                // Recovery mode is detected from the title suffix in the current language, and it
                // forces both stages and sets doBinOverride.
                if (Program.additionalTitle == " (" + getTrans("Recovery Mode") + ")")
                {
                    doboth = true;
                    doBinOverride = true;
                }

                // When both the file and the device report a bin version, the bin stage is added
                // only if the file's version is newer. DFU-type devices never get the bin stage
                // through this check.
                if (filebinVersion != "" && binVersion != "" && !devicetype.Text.Contains("DFU"))
                {
                    if (isNoBreath)
                    {
                        try
                        {
                            // isNoBreath versions are whole numbers once the V is removed: file
                            // "V12" against device "V9" compares 12 > 9 and adds the bin stage. A
                            // value that fails to parse also adds it.
                            if (Convert.ToInt32(filebinVersion.Replace("V", "").Replace("v", "")) > Convert.ToInt32(binVersion.Replace("V", "").Replace("v", "")))
                            {
                                doboth = true;
                            }
                        } catch
                        {
                            doboth = true;
                        }
                    } else
                    {
                        // Other devices compare the major number, then the minor: "V2.10" against
                        // "V2.9" has equal majors and 10 > 9, so the bin stage is added. When the
                        // majors are equal and either version has no dot, the [1] index throws and
                        // the catch adds the bin stage too.
                        string[] vMajor = filebinVersion.Replace("V", "").Replace("v", "").Split('.');
                        string[] vMajor2 = binVersion.Replace("V", "").Replace("v", "").Split('.');
                        try
                        {
                            if (Convert.ToInt32(vMajor[0]) > Convert.ToInt32(vMajor2[0]) || (Convert.ToInt32(vMajor[0]) == Convert.ToInt32(vMajor2[0]) && Convert.ToInt32(vMajor[1]) > Convert.ToInt32(vMajor2[1])))
                            {
                                doboth = true;
                            }
                        } catch
                        {
                            doboth = true;
                        }
                    }
                } else if (filebinVersion != "" && !devicetype.Text.Contains("DFU") )
                {
                    doboth = true;
                }
                // The skip-check setting adds the bin stage only when doBinOverride is already
                // set, for example by the recovery-mode check above.
                if (Program.skipFWCheck && !devicetype.Text.Contains("DFU") && doBinOverride)
                    doboth = true;

                if (overrideResource.Checked)
                {
                    doboth = true;
                }
                // isNoBreathGD is tested last, so it removes the bin stage even when every rule
                // above asked for it.
                if (isNoBreathGD)
                    doboth = false;

                // Stage names are appended to stages in the order they run, and stageOn names the
                // stage that setStage shows.
                if (doboth)
                {
                    stages.Add("bin");
                    stages.Add("dfu");
                    stageOn = "bin";
                    setStage();
                }
                else
                {
                    // With only the dfu stage, steps 1 and 2 of the panel are ticked at once and
                    // step 3 becomes the current step.
                    if (isNoBreath)
                    {
                        updateStep(1, true);
                        updateStep(2, true);
                        updateStep(3, false);
                    }
                    stageOn = "dfu";
                    stages.Add("dfu");
                    setStage();
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. Invoke blocks that thread until showNoBreathPanel2 has run on
        /// the control's UI thread.
        /// </summary>
        private void showNoBreathPanel()
        {
            radGroupBox1.Invoke(new myDelegate(showNoBreathPanel2));
        }

        /// <summary>
        /// When isNoBreathGD is set, step 1 is left as it is; otherwise step 1 is shown as the step
        /// in progress.
        /// </summary>
        private void showNoBreathPanel2()
        {
            noBreathPanel.Visible = true;
            noBreathPanel.BringToFront();
            noBreathPanel.Refresh();
            if (!isNoBreathGD) updateStep(1, false);
            nextbut.Visible = false;
        }

        /// <summary>
        /// Releases the serial ports of listed devices, apart from the two device types excluded
        /// below. It deletes their commports rows, then disposes each one's SerialPort and removes
        /// it from devicePorts. With isNoBreath set it does nothing unless closenobreath is true.
        /// It returns true on every path and leaves doingChk set.
        /// </summary>
        private bool closePort(bool closenobreath = false)
        {
            if (isNoBreath && !closenobreath)
            {
                return true;
            }
            doingChk = true;
            var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM[0-9]%'");
            // Ports are gathered first and deleted in a second pass, because deleting a row
            // removes it from a CurrentRows view and shifts the indexes that the first loop walks.
            List<string> deletes = new List<string>();
            DataView view = new DataView(commports);
            view.RowStateFilter = DataViewRowState.CurrentRows;

            for (int i = 0; i < view.Count; i++)
            {
                // Rows whose device type is one of these two keep their port open.
                if (view[i]["devicetype"].ToString().ToLower() != "pico" && view[i]["devicetype"].ToString().ToLower() != "gastrocheck")
                {
                    deletes.Add(view[i]["commport"].ToString());
                }
            }

            foreach (string dev in deletes)
            {
                for (int i = 0; i < view.Count; i++)
                {
                    if (view[i]["commport"].ToString() == dev)
                    {
                        DataRow dr = view[i].Row;
                        dr.Delete();
                        // A port with no entry in devicePorts throws KeyNotFoundException. The
                        // exception is swallowed, so the row deletion still stands.
                        try
                        {
                            SerialPort sp = devicePorts[dev.ToUpper()];
                            try
                            {
                                sp.Dispose();
                            }
                            catch
                            {
                            }
                            devicePorts.Remove(dev);
                        }
                        catch
                        {

                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Resets every stage widget, then shows the widgets for stageOn. For the bin stage on
        /// other devices it shows a picture and waits for the next press. For the dfu stage on
        /// other devices, and for both stages on isNoBreath devices, it starts conTimer2 to wait
        /// for the device. isNoBreath devices are first put into boot mode unless inBootMode is
        /// already set; if that switch fails, the widgets are cleared again and conTimer is
        /// restarted. It sets control properties directly, so it must run on the UI thread.
        /// </summary>
        private void setStage()
        {
            doingUpdate = true;
            binprepstatus.Visible = false;
            dfuprepstatus.Visible = false;
            nobreathprep.Visible = false;
            busyicon.Visible = false;
            nextbut.Visible = false;

            statuslab.Visible = false;
            detailstatus.Text = "";
            statuslab.Text = "";
            steppicture.Visible = false;
            if (stageOn == "bin")
            {
                if (!isNoBreath)
                {
                    binprepstatus.Visible = true;
                    nextbut.Enabled = true;
                    nextbut.Visible = true;
                    System.Resources.ResourceManager res_man = FirmwareUpdate.Properties.Resources.ResourceManager;
                    // The resource name combines the stage with imgprefix; a missing resource
                    // gives null and leaves the picture box empty.
                    Bitmap Picture = (Bitmap)res_man.GetObject("binmode" + imgprefix);
                    steppicture.Image = Picture;
                    steppicture.Visible = true;
                } else
                {
                    nextbut.Enabled = false;
                    nextbut.Visible = false;
                    nobreathprep.Visible = true;
                    System.Resources.ResourceManager res_man = FirmwareUpdate.Properties.Resources.ResourceManager;
                    Bitmap Picture = (Bitmap)res_man.GetObject("NObreathBootMode");
                    steppicture.Image = Picture;
                    // The boot-mode picture is loaded but kept hidden; busyicon and the waiting
                    // label are shown instead.
                    steppicture.Visible = false;
                    statuslab.Text = getTrans("Waiting For") + " " + getTrans("Device");
                    busyicon.Visible = true;
                    statuslab.Visible = true;
                    doingChk = false;
                    conTimer.Stop();
                    // Refresh paints the waiting state before the synchronous setNObreathBootMode
                    // call below.
                    Refresh();
                    // A device already in boot mode skips the switch. On either success path,
                    // notimes is zeroed and conTimer2 is started.
                    if (inBootMode)
                    {
                        notimes = 0;
                        conTimer2.Start();
                    } else if (setNObreathBootMode(devicePorts[selectedCommPort]))
                    {
                        notimes = 0;
                        conTimer2.Start();
                    } else
                    {
                        // A failed switch undoes the waiting display and hands control back to
                        // conTimer.
                        binprepstatus.Visible = false;
                        dfuprepstatus.Visible = false;
                        nobreathprep.Visible = false;
                        busyicon.Visible = false;
                        nextbut.Visible = false;

                        statuslab.Visible = false;
                        detailstatus.Text = "";
                        statuslab.Text = "";
                        steppicture.Visible = false;
                        conTimer.Start();
                    }
                }
            }
            else if (stageOn == "dfu")
            {
                // In the dfu stage the next button starts disabled, and other devices see a
                // waiting label that names a DFU device.
                nextbut.Enabled = false;
                nextbut.Visible = true;
                if (!isNoBreath)
                {
                    dfuprepstatus.Visible = true;
                    System.Resources.ResourceManager res_man = FirmwareUpdate.Properties.Resources.ResourceManager;
                    Bitmap Picture = (Bitmap)res_man.GetObject("dfumode" + imgprefix);
                    steppicture.Image = Picture;
                    steppicture.Visible = true;
                    statuslab.Text = getTrans("Waiting For") + " DFU " + getTrans("Device");
                    statuslab.Visible = true;
                    doingChk = false;
                    // doingChk is lowered here before conTimer2 starts; closePort is what raises
                    // it.
                    conTimer2.Start();
                } else
                {
                    nextbut.Visible = false;
                    nobreathprep.Visible = true;
                    System.Resources.ResourceManager res_man = FirmwareUpdate.Properties.Resources.ResourceManager;
                    Bitmap Picture = (Bitmap)res_man.GetObject("NObreathBootMode");
                    steppicture.Image = Picture;
                    steppicture.Visible = false;
                    statuslab.Text = getTrans("Waiting For") + " " + getTrans("Device");
                    busyicon.Visible = true;
                    statuslab.Visible = true;
                    doingChk = false;
                    conTimer.Stop();
                    Refresh();
                    if (inBootMode)
                    {
                        notimes = 0;
                        conTimer2.Start();
                    } else if (setNObreathBootMode(devicePorts[selectedCommPort]))
                    {
                        notimes = 0;
                        conTimer2.Start();
                    }
                    else
                    {
                        binprepstatus.Visible = false;
                        dfuprepstatus.Visible = false;
                        nobreathprep.Visible = false;
                        busyicon.Visible = false;
                        nextbut.Visible = false;

                        statuslab.Visible = false;
                        detailstatus.Text = "";
                        statuslab.Text = "";
                        steppicture.Visible = false;
                        conTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Advances the wizard. For the bin stage on other devices, it sends the resource file over
        /// serial on the UI thread and moves to dfu on success. For isNoBreath devices, and for the
        /// dfu stage, it starts dfuTimer and runs the flashing on a worker thread. When no known
        /// stage is set, it closes the application through closeTimer.
        /// </summary>
        private void nextbut_Click(object sender, EventArgs e)
        {
            if (isNoBreath)
            {
                noBreathOnly = true;
                // Once doneBinNeedDfu is set, a press on an isNoBreath device only puts the device
                // back into boot mode and restarts conTimer2. The next button stays disabled even
                // when the switch fails.
                if (doneBinNeedDfu)
                {
                    nextbut.Enabled = false;
                    if (inBootMode)
                    {
                        notimes = 0;
                        conTimer2.Start();
                    }
                    else if (setNObreathBootMode(devicePorts[selectedCommPort]))
                    {
                        notimes = 0;
                        conTimer2.Start();
                    }
                    return;
                }
            }
            nextbut.Enabled = false;
            if (stageOn == "bin")
            {
                if (!isNoBreath)
                {
                    statuslab.Text = getTrans("Updating resources file, please wait") + "...";
                    statuslab.Visible = true;
                    busyicon.Visible = true;
                    // sendFile runs here on the UI thread, so the window does not respond until
                    // the Xmodem transfer ends.
                    if (!sendFile(firmwareFiles["bin"]))
                    {
                        statuslab.Text = getTrans("Failed To Update");
                        MessageBox.Show(getTrans("The firmware update failed, please restart and try again"), getTrans("Failed"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        // On failure, the recoverinfo.bxd file in the Personal folder is removed
                        // with errors ignored, and closeTimer then ends the application.
                        try
                        {
                            System.IO.File.Delete(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "recoverinfo.bxd"));
                        }
                        catch { }
                        closeTimer.Start();
                    }
                    else
                    {
                        stageOn = "dfu";
                        setStage();
                    }
                } else
                {
                    //nobreath
                    dfuTimer.Start();
                    statuslab.Text = getTrans("Updating config file, please wait") + "...";
                    statuslab.Visible = true;
                    busyicon.Visible = true;
                    // whichone tells donobreathfile which entry of firmwareFiles to flash. It is
                    // set before the thread starts, and the thread reads it once at entry.
                    whichone = "bin";
                    Thread cnfg = new Thread(new ThreadStart(donobreathfile));
                    cnfg.IsBackground = true;
                    cnfg.Start();
                }
            }
            else if (stageOn == "dfu")
            {
                devicefw.Text = "";
                // dfuTimer is started before the flashing thread for both kinds of device.
                dfuTimer.Start();
                busyicon.Visible = true;
                statuslab.Text = getTrans("Updating firmware, please wait") + "...";
                statuslab.Visible = true;
                detailstatus.Visible = true;
                if (isNoBreath)
                {
                    whichone = "dfu";
                    Thread cnfgdfu = new Thread(new ThreadStart(donobreathfile));
                    cnfgdfu.IsBackground = true;
                    cnfgdfu.Start();
                }
                else
                {
                    busyicon.Visible = true;
                    Thread dfudo = new Thread(new ThreadStart(doDFUmode));
                    dfudo.IsBackground = true;
                    dfudo.Start();
                }
            } else
            {
                closeTimer.Start();
            }
        }

        /// <summary>
        /// Sends filename to the selected serial device by Xmodem after a "D" command and returns
        /// true on success. An empty port name gives false, and a port named "pico" returns true
        /// without sending anything. conTimer is disabled here and is not re-enabled by this
        /// method.
        /// </summary>
        public bool sendFile(string filename)
        {
            if (selectedCommPort == null || selectedCommPort.Trim() == "")
                return false;

            conTimer.Enabled = false;
            bool res = true;
            if (selectedCommPort.ToLower() == "pico")
            {
                return res;
            }
            DataView view = new DataView(commports);
            view.RowStateFilter = DataViewRowState.CurrentRows;

            bool isnew = false;
            for (int i = 0; i < view.Count; i++)
            {
                if (view[i]["commport"].ToString() == selectedCommPort)
                {
                    isnew = Convert.ToBoolean(view[i]["newDevice"]);
                    break;
                }
            }

            CdrvLibNet Port = new CdrvLibNet();
            Port.SetBaud(9600);
            // The port is opened at 9600 baud with 1024-byte buffers, and a name like "COM3"
            // becomes port 3. A name that does not parse throws to the caller.
            CdrvLibNet.CommStatus cs = Port.OpenComPort(Convert.ToInt32(selectedCommPort.Replace("COM", "").Trim()), 1024, 1024);
            if (cs == CdrvLibNet.CommStatus.OK)
            {
                byte trytime = 0;
                // The loop allows one retry of a failed transfer: attempt 1 fails and continues,
                // and attempt 2 fails and gives false. A failed "D" send gives false at once, with
                // no retry.
                while (true)
                {
                    trytime++;
                    if (Port.PutString("D" + Environment.NewLine) == 0)
                    {
                        Thread.Sleep(1000);
                        // The answer to "D" is read, which takes it out of the receive buffer
                        // ahead of the transfer; its text is not used.
                        string line = Port.GetString();
                        CdrvLibNet.CommStatus cs2 = Port.SendFiles(CdrvLibNet.FileXferProt.Xmodem, filename, false);
                        if (cs2 == CdrvLibNet.CommStatus.OK)
                        {
                            res = true;
                        }
                        else
                        {
                            if (trytime < 2)
                                continue;
                            else
                                res = false;
                        }
                    }
                    else
                    {
                        res = false;
                        break;
                    }
                    break;
                }

            }
            else
            {
                res = false;


            }

            // Closing errors are ignored, so the result reflects only the transfer.
            try
            {
                Port.FlushTransmitBuffer();
                Port.FlushReceiveBuffer();
                Port.Abort();
                Port.CloseComPort();
            } catch { }
            return res;
        }

        /// <summary>
        /// Stopping the timer first makes this tick run only once. A set Program.frameworkExe is
        /// launched from the startup folder, and the application exits afterwards even if the
        /// launch failed and its message was shown.
        /// </summary>
        private void closeTimer_Tick(object sender, EventArgs e)
        {
            closeTimer.Stop();
            if (Program.frameworkExe != "")
            {
                try
                {
                    System.Diagnostics.Process.Start(Application.StartupPath + "\\" + Program.frameworkExe);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            Application.Exit();
        }


        /// <summary>
        /// Runs on a worker thread. It picks the bin or dfu file by whichone, sets statusin,
        /// updates the step panel and status labels through Invoke, then starts blhost to flash the
        /// file with an erase. The USB id passed to blhost depends on isNoBreathGD. The call
        /// returns as soon as the tool starts, and the tool's output arrives through OutputHandler.
        /// </summary>
        private void donobreathfile()
        {
            string fileconfg = firmwareFiles[whichone];

            if (whichone == "dfu")
            {
                statusin = "Programming Firmware";

                if (isNoBreathGD)
                    nobreathsecond = "--usb 0x28E9,0x0380 flash-image \"" + fileconfg + "\" erase";
                else
                    nobreathsecond = "--usb 0x15A2,0x0073 flash-image \"" + fileconfg + "\"";
            }
            else
            {
                statusin = "Updating Config";
                nobreathsecond = "";
            }


            // Both Invokes block this thread until the UI thread has applied them, so the panel
            // shows the new step before blhost starts.
            radGroupBox1.Invoke(new myDelegate(updateNOStatus));
            radGroupBox1.Invoke(new myDelegate(updateStatus));
            if (isNoBreathGD)
                runBlhost("--usb 0x28E9,0x0380 flash-image \"" + fileconfg + "\" erase");
            else
                runBlhost("--usb 0x15A2,0x0073 flash-image \"" + fileconfg + "\" erase");
 
        }

        /// <summary>
        /// Starts blhost.exe from the startup folder with paramsin, without a window and with both
        /// output streams sent to OutputHandler. It neither waits for the tool nor checks its exit
        /// code. BeginOutputReadLine and BeginErrorReadLine must come after Start, and output lines
        /// then arrive on thread-pool threads.
        /// </summary>
        private void runBlhost(string paramsin)
        {
            Process cmdd = new Process();
            cmdd.StartInfo.FileName = System.IO.Path.Combine(Application.StartupPath, "blhost.exe");
            cmdd.StartInfo.Arguments = paramsin;
            cmdd.StartInfo.UseShellExecute = false;
            cmdd.StartInfo.RedirectStandardOutput = true;
            cmdd.StartInfo.RedirectStandardError = true;
            cmdd.StartInfo.CreateNoWindow = true;
            cmdd.OutputDataReceived += new
DataReceivedEventHandler(OutputHandler);
            cmdd.ErrorDataReceived += new
DataReceivedEventHandler(OutputHandler);
            cmdd.Start();
            cmdd.BeginOutputReadLine();
            cmdd.BeginErrorReadLine();
        }

        /// <summary>
        /// Clears textBox1, runs blhost again with paramsin without waiting for it, and clears
        /// nobreathsecond once the tool has started.
        /// </summary>
        private void startagain(string filein, string paramsin)
        {
            textBox1.Text = "";

            runBlhost(paramsin);
            nobreathsecond = "";
        }

        /// <summary>
        /// Runs on a worker thread. It flashes firmwareFiles["dfu"] with DfuSeCommand.exe and
        /// blocks until the tool exits. An exit code of zero sets statusin to "programming
        /// complete" and any other sets "update_error", and updateStatus then shows the translated
        /// text through Invoke.
        /// </summary>
        private void doDFUmode()
        {
            statusin = "Programming Firmware";
            radGroupBox1.Invoke(new myDelegate(updateStatus));
            string filenamein = firmwareFiles["dfu"];
           
                Process dfuProcess = new Process();
                dfuProcess.StartInfo.FileName = System.IO.Path.Combine(Application.StartupPath, "DfuSeCommand.exe");
                dfuProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                dfuProcess.StartInfo.Arguments = "-c -d --fn \"" + filenamein + "\"";

                dfuProcess.Start();
            dfuProcess.WaitForExit();
            if (dfuProcess.ExitCode != 0)
            {
                statusin = "update_error";
            }
            else
            {
                statusin = "programming complete";
            }
            radGroupBox1.Invoke(new myDelegate(updateStatus));
        }

        private void dfuProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
        }

        /// <summary>
        /// statusin is a translation key, so getTrans turns the raw status into the label text. On
        /// isNoBreath devices the detail label is hidden.
        /// </summary>
        private void updateStatus()
        {
            if (isNoBreath)
                detailstatus.Visible = false;
            detailstatus.Text = getTrans(statusin);
        }

        /// <summary>
        /// Maps statusin to the panel's steps. Firmware programming ticks steps 1 and 2 and makes 3
        /// current, and a config update makes 1 current. Firmware complete ticks 1 to 4 and makes 5
        /// current, and config complete ticks 1, makes 2 current and swaps statusin for a wait
        /// message. Matching is exact and case-sensitive, so any other text, such as "programming
        /// complete", only sets the label.
        /// </summary>
        private void updateNOStatus()
        {                        
            Console.WriteLine("UPDATING TICKS: " + statusin);
            if (statusin == "Programming Firmware")
            {
                updateStep(1, true);
                updateStep(2, true);
                updateStep(3, false);
            }
            else if (statusin == "Updating Config")
            {
                updateStep(1, false);
            } else if (statusin== "programming firmware complete")
            {
                updateStep(1, true);
                updateStep(2, true);
                updateStep(3, true);
                updateStep(4, true);
                updateStep(5, false);
            } else if (statusin == "programming config complete")
            {
                updateStep(1, true);
                updateStep(2, false);
                // Rewriting statusin also changes what a later updateStatus call shows.
                statusin = "See device screen, please wait";
            }
            statuslab.Text = getTrans(statusin);
        }

        /// <summary>
        /// Shows progress on the five-step panel: a done step is ticked, and the step in progress is
        /// unticked with its label in bold.
        /// </summary>
        private void updateStep(int step, bool done)
        {
            // step is one-based: step 3 selects index 2, and a value outside 1 to 5 throws
            // IndexOutOfRangeException.
            var check = new[] { step1Check, step2Check, step3Check, step4Check, step5Check }[step - 1];
            var label = new[] { step1Label, step2Label, step3Label, step4Label, step5Label }[step - 1];
            check.Checked = done;
            // A new Font is built from the current one with only the style changed.
            label.Font = new Font(label.Font, done ? FontStyle.Regular : FontStyle.Bold);
        }
    }
}
