/*
 * A Telerik RadForm window that walks the user through a device firmware update. When the form is
 * shown it loads settings from an OleDb database, translates control captions and starts conTimer.
 * Each conTimer tick starts a background thread that checks for devices, and found devices are
 * handed back to the UI thread through Invoke. Boot-mode queries run blhost.exe. Its output and
 * error lines pass through OutputHandler into handleBlhostLine, which writes markers such as
 * "deviceInBootMode" or "deviceError" into textBox1. checkBootMode later reads that text to decide
 * the next step, so textBox1 serves as shared state between the process callbacks and the UI. The
 * flags doingChk and waitingForBootMode coordinate the polling thread, the blocking boot check and
 * the output handler.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using System.Diagnostics;

using System.Security.Principal;
using System.Threading;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;

namespace FirmwareUpdate
{
    public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
    {

        /// <summary>
        /// Shared port table, rebuilt by clearCommPorts; it must exist before device polling
        /// starts, which is why firmwareUpdate_Shown calls clearCommPorts before conTimer.Start.
        /// </summary>
        public static DataTable commports;
        public static string selectedCommPort;
        /// <summary>
        /// Assigns a fresh DataTable instead of clearing rows, so any reference taken to the
        /// previous table keeps its old rows; always returns true.
        /// </summary>
        public static bool clearCommPorts()
        {
            commports = new DataTable();
            commports.Columns.Add("commport", typeof(string));
            commports.Columns.Add("devicetype", typeof(string));
            commports.Columns.Add("curReading", typeof(string));
            commports.Columns.Add("newDevice", typeof(bool));
            commports.Columns.Add("firmwareVersion", typeof(string));
            commports.Columns.Add("shownMessage", typeof(bool));
            commports.Columns.Add("updateAvailableShown", typeof(string));
            commports.Columns.Add("doneDateCheck", typeof(string)); // add column to store DateCheck status
            return true;
        }

        private Windows8Theme windows8Theme1;
        private TelerikMetroBlueTheme telerikMetroBlueTheme1;
        private RadGroupBox radGroupBox1;
        private RadGroupBox radGroupBox3;
        private RadGroupBox radGroupBox2;
        private RadLabel radLabel3;
        private RadLabel radLabel2;
        private RadLabel radLabel1;
        private RadLabel radLabel4;
        private RadTextBoxControl fwfile;
        private RadButton radButton1;
        private RadButton browsebut;
        private RadGroupBox radGroupBox4;
        private RadLabel devicetype;
        private RadLabel devicestatus;
        private RadLabel devicefw;
        private RadLabel filefw;
        private System.Windows.Forms.Timer conTimer;
        private RadLabel binprepstatus;
        private RadButton nextbut;
        private PictureBox busyicon;
        private RadLabel statuslab;
        private RadLabel dfuprepstatus;
        private System.Windows.Forms.Timer closeTimer;
        private System.Windows.Forms.Timer dfuTimer;
        private RadLabel finishedLabel;
        private PictureBox steppicture;
        private RadButton radButton2;
        private RadLabel filebin;
        private RadLabel radLabel6;
        private RadLabel radLabel5;
        private RadLabel devicebin;
        private System.Windows.Forms.Timer conTimer2;
        private RadLabel nobreathprep;
        private TextBox textBox1;
        private RadLabel radLabel7;
        private RadDropDownList languageid;
        private RadCheckBox overrideResource;
        private RadButton restartbutton;
        private System.ComponentModel.IContainer components = null;
        private PictureBox pictureBox1;
        private System.Windows.Forms.Timer updateTimer;
        private PictureBox pictureBox2;
        private System.Windows.Forms.Timer updateTimer2;
        private RadGroupBox debugbox;
        private RadButton radButton3;
        private RadTextBoxControl debugtext;
        private RadLabel radLabel10;
        private System.Windows.Forms.Timer updateDebugTimer;
        private Panel noBreathPanel;
        private RadLabel step5Label;
        private RadLabel step4Label;
        private RadLabel step3Label;
        private RadLabel step2Label;
        private RadLabel step1Label;
        private RadCheckBox step1Check;
        private RadCheckBox step3Check;
        private RadCheckBox step2Check;
        private RadCheckBox step4Check;
        private RadCheckBox step5Check;
        private RadGroupBox snPanel;
        private RadButton radButton4;
        private RadTextBoxControl deviceSN;
        private RadLabel radLabel16;
        private RadLabel detailstatus;
        private RadLabel dateLabel;
        private Dictionary<string, SerialPort> devicePorts = new Dictionary<string, SerialPort>();

        /// <summary>
        /// Maps a control's Name to its text as designed, captured on the first translation pass so
        /// that later passes translate from the original wording rather than from already
        /// translated text.
        /// </summary>
        private Dictionary<string, string> origTrans = new Dictionary<string, string>();
        /// <summary>
        /// Counts transForm calls made with doit true; applyTrans records original captions only
        /// when this equals 1.
        /// </summary>
        private byte doneTrans = 0;

        public firmwareUpdate()
        {
            InitializeComponent();
        }

        private void transForm(bool doit = true)
        {

            // The inner join keeps only rows whose languageid matches firmware_settings, so the
            // table holds just the currently selected language.
            globalClass.translation = new DataTable();
            OleDbDataAdapter adpt = new OleDbDataAdapter("SELECT [label], [translation], [english], newtranslation.[languageid] from newtranslation inner join firmware_settings on newtranslation.languageid = firmware_settings.languageid", globalClass.dbConn);
            adpt.Fill(globalClass.translation);
            adpt.Dispose();
            
            // With doit false only the translation table and the title are refreshed; control
            // captions are left as they are.
            if (doit)
            {
                doneTrans++;
                applyTrans(this.Controls);
                nobreathprep.Text = "<html><p>" + getTrans("Please wait whilst the device is prepared.") + "</p><p>" + getTrans("Once ready the screen on the device will be blank and will not power on.") + "</p></html>";
            }

            System.Version l = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Only the skipFWCheck branch adds suffixes: additionalTitle always, preceded by
            // specialRelease when doDebug is set.
            if (Program.isEZ)
            {
                radGroupBox1.Text = getTrans("Elvavik Firmware Update Tool") + " v" + l.Minor.ToString() + "." + l.MinorRevision.ToString();
            }
            else if (Program.skipFWCheck)
            {
                if(!Program.doDebug) radGroupBox1.Text = getTrans("Elvavik Firmware Update Tool") + " v" + l.Minor.ToString() + "." + l.MinorRevision.ToString() + Program.additionalTitle;
                else radGroupBox1.Text = getTrans("Elvavik Firmware Update Tool") + " v" + l.Minor.ToString() + "." + l.MinorRevision.ToString() + Program.specialRelease + Program.additionalTitle;
            }
            else
            {
                radGroupBox1.Text = getTrans("Elvavik Firmware Update Tool") + " v" + l.Minor.ToString() + "." + l.MinorRevision.ToString();
            }
        }

        /// <summary>
        /// Walks the whole control tree recursively. Matching uses the exact type, so subclasses of
        /// these Rad controls are not translated, but their children still are. Because the first
        /// pass uses Dictionary.Add, two translated controls with the same Name would throw.
        /// </summary>
        private void applyTrans(Control.ControlCollection c)
        {
            foreach (Control a in c)
            {
                if (a.GetType() == typeof(RadGroupBox)) {
                    if (doneTrans == 1)
                    {
                        origTrans.Add(((RadGroupBox)a).Name, ((RadGroupBox)a).Text);
                    }
                    ((RadGroupBox)a).Text = getTrans(origTrans[((RadGroupBox)a).Name]);
                }
                else if(a.GetType() == typeof(RadButton)) {
                    if (doneTrans == 1)
                    {
                        origTrans.Add(((RadButton)a).Name, ((RadButton)a).Text);
                    }
                    ((RadButton)a).Text = getTrans(origTrans[((RadButton)a).Name]);
                }
                else if (a.GetType() == typeof(RadCheckBox)) {
                    if (doneTrans == 1)
                    {
                        origTrans.Add(((RadCheckBox)a).Name, ((RadCheckBox)a).Text);
                    }
                    ((RadCheckBox)a).Text = getTrans(origTrans[((RadCheckBox)a).Name]);
                }
                else if (a.GetType() == typeof(RadLabel)) {
                    if (doneTrans == 1)
                    {
                        origTrans.Add(((RadLabel)a).Name, ((RadLabel)a).Text);
                    }
                    ((RadLabel)a).Text = getTrans(origTrans[((RadLabel)a).Name]);
                }
                else if (a.GetType() == typeof(RadPageViewPage)) {
                    if (doneTrans == 1)
                    {
                        origTrans.Add(((RadPageViewPage)a).Name, ((RadPageViewPage)a).Text);
                    }
                    ((RadPageViewPage)a).Text = getTrans(origTrans[((RadPageViewPage)a).Name]);
                }
                // Recurses into every control, matched or not, so captions nested inside panels
                // and group boxes are reached.
                applyTrans(a.Controls);
            }
        }
        /// <summary>
        /// Looks up the English text in the loaded translation table and returns the first match's
        /// translation, or the input unchanged when there is none.
        /// </summary>
        private string getTrans(string origtext)
        {
            DataView r = new DataView(globalClass.translation);
            // Single quotes are doubled for the DataView filter syntax, e.g. Don't becomes english
            // = 'Don''t'.
            r.RowFilter = "english = '" + origtext.Replace("'","''") +"'";
            if (!(r.Count < 1))
            {
                return r[0]["translation"].ToString();
            }
            else
            {
                return origtext;
            }
        }

        /// <summary>
        /// Both the message and the caption are translated, so callers pass English text.
        /// </summary>
        private DialogResult msgboxShow(string messagetext, string messagecaption = "Message", MessageBoxButtons msgboxbuttons = MessageBoxButtons.OK, MessageBoxIcon msgboxicon = MessageBoxIcon.Asterisk)
        {
            return MessageBox.Show(getTrans(messagetext), getTrans(messagecaption), msgboxbuttons, msgboxicon);
        }

        private int flasherrorcnt = 0;
        /// <summary>
        /// True while a device check or boot-mode query is running. conTimer_Tick starts no new
        /// check while it is set, and handleBlhostLine uses it to tell a boot-query error from a
        /// programming error.
        /// </summary>
        private bool doingChk = false;

        private void firmwareUpdate_Shown(object sender, EventArgs e)
        {
            // Everything below depends on the database; if loading fails the user is warned and
            // closeTimer is started instead.
            if (databits.getdata())
            {
                using (OleDbCommand cmd = globalClass.dbConn.CreateCommand())
                {
                    cmd.CommandText = "SELECT lastused from lastdevice";
                    try
                    {
                        // If the query returns null, ToString throws and the catch leaves
                        // lastDeviceUsed unchanged.
                        lastDeviceUsed = cmd.ExecuteScalar().ToString();
                    }
                    catch { }

                    // Clears the log entry on every row of debuglogs at each start.
                    cmd.CommandText = "UPDATE debuglogs set logentry = null";
                    cmd.ExecuteNonQuery();
                }
                // check for bfu
                if (!File.Exists(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "noupdate.bfu")))
                {
                    // The update timers start only when the marker file is absent; when it is
                    // present it is deleted, so the skip lasts for one launch.
                    updateTimer.Start();
                    updateTimer2.Start();
                }
                else
                    File.Delete(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "noupdate.bfu"));

                // These flags are set before transForm runs, so the title built there already
                // reflects them.
                if (File.Exists(Path.Combine(Application.StartupPath,"bfint.bfu")))
                    Program.skipFWCheck = true;

                if (File.Exists(Path.Combine(Application.StartupPath, "debug.txt")))
                    Program.doDebug = true;

                // Default used when the settings query fails or returns null.
                string defaultLang = "1";

                OleDbCommand oleDbCommand1 = new OleDbCommand("SELECT languageid from firmware_settings", globalClass.dbConn);
                try
                {
                    defaultLang = oleDbCommand1.ExecuteScalar().ToString();
                }
                catch { };
                oleDbCommand1.Dispose();

                if (Program.isEZ)
                    defaultLang = "2";

                oleDbCommand1 = new OleDbCommand("SELECT [languageid], [language] from [languages] order by [language]", globalClass.dbConn);
                // ignoreme is raised only while the combo is filled, so code that checks it can
                // tell this programmatic selection from a user's choice.
                ignoreme = true;
                globalClass.popRadCombo(oleDbCommand1, ref languageid, false, defaultLang, false, false);
                ignoreme = false;
                // Runs after the language list is filled, so the translation join uses the stored
                // languageid.
                transForm();
                if (Program.isEZ == false) styleboxes(Controls);
                clearCommPorts();
                // When a firmware file was supplied, the browse button is hidden and the text box
                // is widened to end where the button ended.
                if (Program.firmwareFile != "")
                {
                    fwfile.Text = Program.firmwareFile;
                    browsebut.Visible = false;
                    fwfile.Width = browsebut.Right - fwfile.Left;
                }
                conTimer.Start();
            }
            else
            {
                MessageBox.Show(getTrans("Error loading data, please try restarting the software"), getTrans("Error Loading"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                closeTimer.Start();
            }
        }

        private void conTimer_Tick(object sender, EventArgs e)
        {
            // The timer stays stopped during the tick so ticks cannot pile up; a new check thread
            // starts only when none is marked as running.
            conTimer.Stop();
            if (!doingChk)
            {
                Thread di = new Thread(new ThreadStart(() => devCheck()));
                di.IsBackground = true;
                di.Start();
            }
            conTimer.Start();
        }

        /// <summary>
        /// Queries WMI for Plug and Play entities whose name contains DFU. On the first one whose
        /// lowercased name contains "st" anywhere, it calls startDFUMode on the UI thread and stops
        /// looking. doingChk is held for the whole search.
        /// </summary>
        private void dfudevCheck()
        {
            doingChk = true;
            string ds = "";
            ManagementObjectSearcher driveSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%DFU%'");
            foreach (ManagementObject drivesFound in driveSearcher.Get())
            {
                try
                {
                    // If reading Name throws, ds keeps the previous device's name, or stays empty
                    // for the first device.
                    ds = drivesFound["Name"].ToString();
                }
                catch { };
                if (ds.ToLower().Contains("st"))
                {
                    // Invoke blocks this background thread until the UI thread has run
                    // startDFUMode.
                    radGroupBox1.Invoke(new myDelegate(startDFUMode), null);
                    break;
                }
            }
            doingChk = false;
        }

        // called by the process when error or output data is available
        private void OutputHandler(Object sendingProcess, DataReceivedEventArgs outLine)
        {
            // Runs on a process-output thread, so the update is marshalled to the UI thread;
            // BeginInvoke keeps the reader thread from blocking on the UI. A null Data marks end
            // of stream and reaches handleBlhostLine as null.
            textBox1.BeginInvoke(new myDelegate2(handleBlhostLine), new object[] { outLine.Data });
        }

        /// <summary>
        /// Handles one blhost output line on the UI thread; the order of the tests matters. A line
        /// containing "%" is progress and wins over everything else, and a line with both "success"
        /// and "error" counts as success. A null line (end of stream) throws on ToString and is
        /// swallowed by the catch.
        /// </summary>
        public void handleBlhostLine(Object valin)
        {
            try
            {
                Console.WriteLine(valin.ToString());
                // Progress text is rewritten only when it changes, so repeated lines cause no
                // redraw.
                if(valin.ToString().Contains("%") && textBox1.Text != valin.ToString())
                {
                    textBox1.Text = valin.ToString();
                    textBox1.Refresh();
                }
                else if (valin.ToString().ToLower().Contains("current version"))
                {
                    textBox1.Text = "deviceInBootMode";
                    waitingForBootMode = false;
                }
                else if (valin.ToString().ToLower().Contains("success") )
                {
                    // A pending second command takes priority; its completion is handled when its
                    // own success line arrives.
                    if(nobreathsecond != "") {
                        startagain("blhost.exe", nobreathsecond);
                    }
                    else if (whichone == "dfu" && !isNoBreathGD)
                    {
                        // The DFU image is done only once the progress text shows the second of
                        // two stages, "2/2"; after an earlier stage the box is cleared to wait for
                        // the next progress line.
                        if (textBox1.Text.Contains("2/2"))
                        {
                            statusin = "programming firmware complete";
                            updateNOStatus();
                            statusin = "programming complete";
                            updateStatus();
                        }
                        else
                        {
                            textBox1.Text = "";
                            textBox1.Refresh();
                        }
                    }
                    else if (whichone == "bin" || (isNoBreathGD && whichone == "dfu"))
                    {
                        // Configuration images, and no-breath GD devices in dfu mode, complete
                        // after a single stage, "1/1".
                        if (textBox1.Text.Contains("1/1"))
                        {
                            if(isNoBreathGD)
                                statusin = "programming firmware complete";
                            else
                                statusin = "programming config complete";
                            updateNOStatus();
                            statusin = "programming complete";
                            updateStatus();
                        }
                        else
                        {
                            textBox1.Text = "";
                            textBox1.Refresh();
                        }
                    }
                }
                else if (valin.ToString().ToLower().Contains("error") && !valin.ToString().ToLower().Contains("flashaddresserror"))
                {
                    // During a boot check an error means the device is not yet in boot mode, so
                    // only the marker is set; otherwise the update is reported as failed.
                    if (doingChk)
                    {
                        textBox1.Text = "deviceError";
                        waitingForBootMode = false;
                    }
                    else
                    {
                        statusin = "update_error";
                        updateStatus();
                    }
                }
                else if (valin.ToString().ToLower().Contains("ram") && doingChk)
                {
                    textBox1.Text = "deviceInBootMode";
                    waitingForBootMode = false;
                }
            }
            catch { }
        }

        /// <summary>
        /// Sends a reset command to the device, with the USB id pair chosen by isNoBreathGD, and
        /// returns at once. Output is redirected but never read, and the process is not awaited.
        /// </summary>
        private void resetNoBreath()
        {
            Process p = new Process();
            p.StartInfo.FileName = "blhost.exe";
            if (isNoBreathGD)
                p.StartInfo.Arguments = "--usb 0x28E9,0x0380 reset";
            else
                p.StartInfo.Arguments = "--usb 0x15A2,0x0073 reset";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
        }

        /// <summary>
        /// Blocks until handleBlhostLine clears waitingForBootMode; DoEvents keeps messages pumping, and
        /// that is the only way the flag gets cleared. After 30 attempts, no query is run and an
        /// error is forced instead.
        /// </summary>
        private void noBreathBootCheck()
        {
            doingChk = true;
            waitingForBootMode = true;
            // notimes is reset only in checkBootMode. From 30 calls on, each call forces
            // "deviceError" without running blhost; at 120, checkBootMode shows the manual
            // boot-mode prompt and resets the count to 0.
            notimes++;
            if (notimes >= 30)
            {
                textBox1.Text = "deviceError";
                waitingForBootMode = false;
            }
            else
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = "blhost.exe";
                if (isNoBreathGD)
                    proc.StartInfo.Arguments = "--usb 0x28E9,0x0380 get-property 1";
                else
                    proc.StartInfo.Arguments = "--usb 0x15A2,0x0073 get-property 1";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;

                // Both output streams go to the same handler, so error text is parsed exactly like
                // normal output.
                proc.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
                proc.ErrorDataReceived += new DataReceivedEventHandler(OutputHandler);

                proc.Start();
                // Asynchronous line reading can only begin after Start; lines then reach
                // OutputHandler on background threads.
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();
            }
            do
            {
                Application.DoEvents();
            }
            while (waitingForBootMode);
            // By now textBox1 holds the marker written by handleBlhostLine, or the forced
            // "deviceError", and checkBootMode acts on it.
            radGroupBox1.Invoke(new myDelegate(checkBootMode), null);
        }

        /// <summary>
        /// Acts on the marker in textBox1. On an error it clears the state so polling can retry,
        /// and after 120 attempts it pauses conTimer2 while the user is asked to enter boot mode by
        /// hand. When the device is in boot mode it stops polling and advances through
        /// nextbut_Click with null arguments. Any other text is treated as not in boot mode and
        /// cleared.
        /// </summary>
        private void checkBootMode()
        {
            if (textBox1.Text == "deviceError")
            {
                textBox1.Text = "";
                inBootMode = false;
                doingChk = false;
                if (notimes >= 120)
                {
                    conTimer2.Stop();
                    MessageBox.Show(getTrans("Unable to set device to boot mode. Please manually put the device in boot mode and then click ok to continue"), getTrans("Unable To Set Boot Mode"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    notimes = 0;
                    conTimer2.Start();
                }
            }
            else if (textBox1.Text == "deviceInBootMode")
            {
                conTimer2.Stop();
                inBootMode = true;
                doingChk = false;
                statuslab.Text = "";
                busyicon.Visible = false;
                // Both branches advance to the next step. The plain case first enables the Next
                // button, while the pending-DFU case clears doneBinNeedDfu so the next boot
                // detection does not take this path again.
                if (doneBinNeedDfu || isNoBreathGD)
                {
                    doneBinNeedDfu = false;
                    nextbut_Click(null,null);
                }
                else
                {
                    nextbut.Enabled = true;
                    nextbut_Click(null, null);
                }
            }
            else
            {
                inBootMode = false;
                doingChk = false;
                textBox1.Text = "";
            }
        }

        /// <summary>
        /// Runs on the UI thread when a DFU device is found: stops conTimer2, clears the status
        /// text and enables Next so the user can continue.
        /// </summary>
        private void startDFUMode()
        {
            conTimer2.Stop();
            statuslab.Text = "";
            nextbut.Enabled = true;
        }
    }
}
