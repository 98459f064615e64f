/*
 * Configures a serial-attached device by sending a fixed chain of text commands, each ended with a
 * carriage return, and judging each reply after a one-second wait. The v3 flag chooses one of two
 * sequences. Both write settings, store them with ccS, and then send a second chain that reads the
 * values back and compares them with what was written. Every step is gated on the previous reply
 * and on the shared finalresult flag, so the first mismatch stops all further sends while later
 * steps only append failure lines. Progress and the outcome reach the form through Invoke on
 * radGroupBox1, and updateDebugOut can dump the collected log to a text file.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Management;
using System.Threading;

namespace FirmwareUpdate
{
	public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
	{
        /// <summary>
        /// Runs the K-factor sequence on the selected serial port, then, if asked, switches on
        /// Bluetooth and sends GI info. The v3 branch writes Program.adultKFactor and
        /// Program.childKFactor and reads them back. The other branch writes the orig* values and
        /// checks the readback against the orig*FW strings. It always ends by reporting finalresult
        /// to the UI, and the whole method blocks for about a second per command.
        /// </summary>
        private void setNObreathKFactor(bool v3, bool doBluetooth)
        {
            // Progress shown is currentProgressBaseValue plus progressIncrement per successful
            // send. A v3 run with Bluetooth starts at 10 and steps by 5. Sixteen v3 steps plus one
            // Bluetooth step gives 10 + 17*5 = 95 before the final 100%.
            int currentProgressBaseValue = 0;
            // Without v3 the base is 0 and each step adds 10, or 9 with Bluetooth. That branch
            // adds progressIncrement nine times after its first send, so it shows 9*10 = 90%
            // without Bluetooth, or 10*9 = 90% with the Bluetooth step, before the closing 100%.
            int progressIncrement = 10;
            if (v3)
            {
                progressIncrement = 6;
                currentProgressBaseValue = 10;
            }

            // Bluetooth adds one more progress step, so each step shrinks by one to keep the total
            // under 100.
            if (doBluetooth)
                progressIncrement--;

            // Every append first adds a newline when logmessage is not empty, so lines are
            // separated by newlines and there is none before the first.
            string logmessage = "";
            // Each failing step sets finalresult to false and no step sets it back to true, so the
            // first failure decides the outcome of the whole run.
            bool finalresult = true;


            // With neither K factor nor Bluetooth requested, the port is never touched and
            // finalresult stays true, so the UI is told about a success.
            if (!Program.doKFactor && !doBluetooth)
            {
                //do nothing
            }
            else if (!closePort(true))
            {
                // The port could not be released beforehand, so nothing is sent. The failure is
                // reported without any log text.
                finalresult = false;
            }
            else
            {
                System.Console.WriteLine("K Factor: Opening Port");

                // myData holds the latest reply. It is replaced only when a send succeeds, so
                // after a non-zero PutString the next check still sees the reply to the command
                // before it. Because it starts empty, a failed first send in the v3 branch fails
                // the first "ack" check.
                string myData = "";

                // The driver object lives only for this call, and the same object is later handed
                // to saveGiInfo whether or not its port opened.
                WCSC.Commdrv.CdrvLibNet comPort1 = new WCSC.Commdrv.CdrvLibNet();
                comPort1.SetBaud(9600);

                // selectedCommPort is expected in the form "COMx". Any other text makes
                // Convert.ToInt32 throw, and nothing here catches it.
                int current_port = Convert.ToInt32(Convert.ToInt32(firmwareUpdate.selectedCommPort.Replace("COM", "").Trim()));

                // current_port is selectedCommPort with "COM" removed and trimmed, so "COM12"
                // opens port 12. Replace matches case exactly, so "com12" keeps its prefix and the
                // conversion throws. Only the returned status decides whether any command is sent.
                WCSC.Commdrv.CdrvLibNet.CommStatus portStatus = comPort1.OpenComPort(current_port, 1024, 1024);


                // If the port does not open, the K-factor and Bluetooth steps are skipped, but the
                // GI-info send below still runs with this port object.
                if (portStatus == WCSC.Commdrv.CdrvLibNet.CommStatus.OK)
                {
                    // With doKFactor off but doBluetooth on, both command sequences are skipped,
                    // and only the Bluetooth step and the GI-info send run.
                    if (Program.doKFactor)
                    {
                        // The v3 writes are xs,1960, smL, xc,1960, ccT,50, ccA, ccC and ccS. The
                        // checks are xs,1960, smc, xc,1960, cct, cca, ccc, smE and ro. On the
                        // happy path that is 15 sends with a one-second wait each, about 15 s,
                        // before any Bluetooth step.
                        if (v3)
                        {
                            // Each step logs its attempt before sending, so the log records the
                            // command even when PutString then fails.
                            System.Console.WriteLine("K Factor: Port Open, sending 1st command (xs,1960)");
                            if (logmessage != "") logmessage += "\n";
                            logmessage += "K Factor: Port Open, sending 1st command (xs,1960)";
                            // Each command is preceded by flushing both buffers and aborting
                            // pending I/O. This keeps a late reply to the previous command from
                            // being read as the answer to this one.
                            comPort1.FlushTransmitBuffer();
                            comPort1.FlushReceiveBuffer();
                            comPort1.Abort();
                            // PutString returning 0 is treated as a successful send. The reply is
                            // read after a fixed one-second wait, with no polling.
                            if (comPort1.PutString("xs,1960" + "\r") == 0)
                            {
                                // The first step reports the base value unchanged. Only later
                                // steps add progressIncrement.
                                radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                // Invoke runs updateDetailStatus on the thread that owns
                                // radGroupBox1 and blocks until it returns, so the percentage is
                                // shown before the one-second wait starts.
                                Thread.Sleep(1000);
                                // GetString is called once after the fixed wait. A reply that
                                // arrives later stays in the buffer until the next step's
                                // FlushReceiveBuffer discards it.
                                myData = comPort1.GetString();
                            }


                            // Replies are compared case-insensitively and must be exactly "ack".
                            // Any trailing whitespace or CR in the reply fails the match.
                            if (myData.ToLower() == "ack")
                            {
                                // Each success message names both the step just confirmed and the
                                // command about to be sent.
                                System.Console.WriteLine("K Factor: Port Open, 1st command success, sending 2nd command (smL)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Port Open, 1st command success, sending 2nd command (smL)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // Every later step follows this shape: log, flush and abort, send,
                                // and only on a zero return add progressIncrement, show the new
                                // percentage, wait one second and read myData.
                                if (comPort1.PutString("smL" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                            }
                            else
                            {
                                // This else also runs when the xs,1960 send failed, because myData
                                // is then still empty.
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // Once finalresult is false, every later step falls to its else
                            // branch. Each of those appends another "LAST COMMAND FAILED", so one
                            // failure shows up several times in the log.
                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Port Open, 2nd command success, sending 3rd command (xc,1960)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Port Open, 2nd command success, sending 3rd command (xc,1960)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("xc,1960" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                            }
                            else
                            {
                                // From here on each condition also requires finalresult, so this
                                // else runs both for a wrong reply and for any earlier failure.
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Port Open, 3rd command success, sending 4th command (ccT,50)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Port Open, 3rd command success, sending 4th command (ccT,50)";

                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("ccT,50" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();

                                }
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Port Open, 4th command success, sending 5th command (ccA," + Program.adultKFactor + ")");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Port Open, 4th command success, sending 5th command (ccA," + Program.adultKFactor + ")";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // Program.adultKFactor is placed after the comma exactly as
                                // stored, with no trimming, so any surrounding spaces are sent to
                                // the device too.
                                if (comPort1.PutString("ccA," + Program.adultKFactor + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();

                                }
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Port Open, 5th command success, sending 6th command (ccC," + Program.childKFactor + ")");
                                if (logmessage != "") logmessage += "\n";
                                // This log line carries the 4th/5th wording of the previous step,
                                // while the console line says 5th/6th. Anyone parsing the log
                                // should not rely on the step numbers.
                                logmessage += "K Factor: Port Open, 4th command success, sending 5th command (ccC," + Program.childKFactor + ")";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // Program.childKFactor is sent the same way, verbatim after the
                                // comma.
                                if (comPort1.PutString("ccC," + Program.childKFactor + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();

                                }
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The ccS step waits up to three one-second reads for a reply to the
                            // previous command. An empty read means "not yet", so it retries. Any
                            // non-empty reply other than "ack" fails at once without retrying.
                            byte resendCount = 0;
                            // The loop ends only through one of its three breaks: after sending
                            // ccS, on a non-empty reply other than "ack", or after the third empty
                            // reply.
                            while (true)
                            {
                                // On the first pass myData is the reply to ccC. If finalresult is
                                // already false, an "ack" still goes to the non-empty branch and
                                // breaks at once. An empty reply still costs the extra one-second
                                // reads before the loop gives up.
                                if (myData.ToLower() == "ack" && finalresult)
                                {
                                    System.Console.WriteLine("K Factor: Port Open, 6th command success, sending 7th command (ccS)");
                                    if (logmessage != "") logmessage += "\n";
                                    logmessage += "K Factor: Port Open, 6th command success, sending 7th command (ccS)";
                                    comPort1.FlushTransmitBuffer();
                                    comPort1.FlushReceiveBuffer();
                                    comPort1.Abort();
                                    // ccS is sent only once. The waiting in this loop is for the
                                    // reply to ccC, not for ccS.
                                    if (comPort1.PutString("ccS" + "\r") == 0)
                                    {
                                        currentProgressBaseValue += progressIncrement;
                                        radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                        Thread.Sleep(1000);
                                        myData = comPort1.GetString();
                                    }
                                    // The buffers are flushed after reading the ccS reply. This
                                    // discards extra output before the readback phase starts.
                                    comPort1.FlushTransmitBuffer();
                                    comPort1.FlushReceiveBuffer();
                                    break;
                                }
                                else if (myData != "")
                                {
                                    finalresult = false;
                                    if (logmessage != "") logmessage += "\n";
                                    logmessage += "LAST COMMAND FAILED";
                                    break;
                                }
                                else
                                {
                                    // Nothing is sent again here, and the counter only counts
                                    // empty reads. Trace: an empty reply gives 1, then wait and
                                    // read; empty again gives 2, then wait and read; empty a third
                                    // time gives 3 and the step fails. At most two extra seconds
                                    // are spent.
                                    resendCount++;
                                    if (resendCount >= 3)
                                    {
                                        finalresult = false;
                                        if (logmessage != "") logmessage += "\n";
                                        logmessage += "LAST COMMAND FAILED";
                                        break;
                                    }
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                            }

                            // The readback phase repeats the unlock/select sequence and then
                            // queries each stored value so it can be compared with what was
                            // written.
                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                // The verification chain starts only if ccS itself answered "ack",
                                // since its reply is the myData checked here.
                                System.Console.WriteLine("K Factor: Checking..., sending 1st command (xs,1960)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., sending 1st command (xs,1960)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // Unlike the first xs,1960 of the run, this one adds
                                // progressIncrement before its wait.
                                if (comPort1.PutString("xs,1960" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                // Each verification step flushes both buffers again right after
                                // reading its reply, and the next step flushes them once more
                                // before sending.
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 1st command success, sending 2nd command (smc)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 1st command success, sending 2nd command (smc)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("smc" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The smc reply only has to contain "locked", unlike the exact matches
                            // used elsewhere.
                            if (myData.ToLower().Contains("locked") && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 2nd command success (locked), sending 3rd command (xc,1960)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 2nd command success (locked), sending 3rd command (xc,1960)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // This is the same xc,1960 as in the write phase, sent only after
                                // smc reported locked and expected to answer "ack".
                                if (comPort1.PutString("xc,1960" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 3rd command success, sending 4th command (cct)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 3rd command success, sending 4th command (cct)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("cct" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The cct readback must equal "50" exactly, matching the ccT,50 value
                            // written earlier.
                            if (myData.ToLower() == "50" && finalresult)
                            {

                                System.Console.WriteLine("K Factor: Checking..., 4th command success (50), sending 5th command (cca)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 4th command success (50), sending 5th command (cca)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // cca is expected to answer with the adult value itself rather
                                // than "ack", and the next check compares it.
                                if (comPort1.PutString("cca" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The adult and child readbacks are compared case-insensitively with
                            // the same strings that were sent. Any formatting the device applies
                            // to the value makes the check fail.
                            if (myData.ToLower() == Program.adultKFactor.ToLower() && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 5th command success (" + Program.adultKFactor + "), sending 6th command (ccc)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 5th command success (" + Program.adultKFactor + "), sending 6th command (ccc)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // ccc is expected to answer with the child value, which the next
                                // check compares with Program.childKFactor.
                                if (comPort1.PutString("ccc" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == Program.childKFactor.ToLower() && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 6th command success (" + Program.childKFactor + "), sending 7th command (smE)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 6th command success (" + Program.childKFactor + "), sending 7th command (smE)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // smE is sent only after both stored values have matched, and its
                                // reply must be exactly "ack".
                                if (comPort1.PutString("smE" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 7th command success, sending 8th command (ro)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 7th command success, sending 8th command (ro)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // ro is the last command of the v3 branch. Its reply stays in
                                // myData until the Bluetooth step, if there is one, clears it.
                                if (comPort1.PutString("ro" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The reply to "ro" is read but never checked. Success here depends
                            // only on the earlier steps.
                            if (finalresult)
                            {
                                // This branch is reached only when every earlier v3 check passed,
                                // since each failure cleared finalresult.
                                System.Console.WriteLine("K Factor: Checking..., 8th command success");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 8th command success";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }
                        }
                        else
                        {
                            // Without v3 the writes are xc,1960, ccA and ccC with the orig values,
                            // and ccS. The checks are xc,1960, cca, ccc, xs,1960, smE and ro.
                            // There is no smL, ccT, smc or cct step, and the happy path is 10
                            // sends, about 10 s.
                            System.Console.WriteLine("K Factor: Port Open, sending 1st command (xc,1960)");
                            if (logmessage != "") logmessage += "\n";
                            logmessage += "K Factor: Port Open, sending 1st command (xc,1960)";
                            comPort1.FlushTransmitBuffer();
                            comPort1.FlushReceiveBuffer();
                            comPort1.Abort();
                            // In this branch a failed first send sets finalresult directly. In the
                            // v3 branch, the failure is only caught by the later "ack" check.
                            if (comPort1.PutString("xc,1960" + "\r") == 0)
                            {
                                // This first step also reports the unchanged base value, which is
                                // 0 because this branch runs only when v3 is false.
                                radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });

                                Thread.Sleep(1000);
                                myData = comPort1.GetString();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The first reply must be exactly "ack" before the original adult
                            // value is sent.
                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                // The console and log text omit the comma after ccA, but the
                                // command that is actually sent includes it.
                                System.Console.WriteLine("K Factor: Port Open, 1st command success, sending 2nd command (ccA" + Program.origAdultKFactor + ")");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Port Open, 1st command success, sending 2nd command (ccA" + Program.origAdultKFactor + ")";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("ccA," + Program.origAdultKFactor + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                            }
                            else
                            {
                                // After a failed first send, finalresult is already false, so this
                                // else adds a second failure line for the same send.
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }


                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Port Open, 2nd command success, sending 3rd command (ccC" + Program.origChildKFactor + ")");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Port Open, 2nd command success, sending 3rd command (ccC" + Program.origChildKFactor + ")";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("ccC," + Program.origChildKFactor + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // Same wait-and-retry rule as the v3 ccS step: up to three one-second
                            // reads while the reply is empty.
                            byte resendCount = 0;
                            while (true)
                            {
                                // On the first pass myData is the reply to ccC with the original
                                // child value.
                                if (myData.ToLower() == "ack" && finalresult)
                                {
                                    System.Console.WriteLine("K Factor: Port Open, 3rd command success, sending 4th command (ccS)");
                                    if (logmessage != "") logmessage += "\n";
                                    logmessage += "K Factor: Port Open, 3rd command success, sending 4th command (ccS)";
                                    comPort1.FlushTransmitBuffer();
                                    comPort1.FlushReceiveBuffer();
                                    comPort1.Abort();
                                    // As in v3, ccS is sent once, after the wait for the ccC
                                    // reply.
                                    if (comPort1.PutString("ccS" + "\r") == 0)
                                    {
                                        currentProgressBaseValue += progressIncrement;
                                        radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                        Thread.Sleep(1000);
                                        myData = comPort1.GetString();
                                    }
                                    comPort1.FlushTransmitBuffer();
                                    comPort1.FlushReceiveBuffer();
                                    break;
                                }
                                else if (myData != "")
                                {
                                    finalresult = false;
                                    if (logmessage != "") logmessage += "\n";
                                    logmessage += "LAST COMMAND FAILED";
                                    break;
                                }
                                else
                                {
                                    resendCount++;
                                    if (resendCount >= 3)
                                    {
                                        finalresult = false;
                                        if (logmessage != "") logmessage += "\n";
                                        logmessage += "LAST COMMAND FAILED";
                                        break;
                                    }
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking... sending 1st command (xc,1960)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking... sending 1st command (xc,1960)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // Verification opens with the same xc,1960 that opened the write
                                // phase, and it must answer "ack".
                                if (comPort1.PutString("xc,1960" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 1st command success, sending 2nd command (cca)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 1st command success, sending 2nd command (cca)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // As in v3, cca answers with a value rather than "ack".
                                if (comPort1.PutString("cca" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            // The readback is compared with origAdultKFactorFW rather than
                            // origAdultKFactor, the value sent. The two strings are expected to be
                            // the device's and the host's forms of the same value.
                            if (myData.ToLower() == Program.origAdultKFactorFW.ToLower() && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 2nd command success (" + Program.origAdultKFactorFW + "), sending 3rd command (ccc)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 2nd command success (" + Program.origAdultKFactorFW + "), sending 3rd command (ccc)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // The ccc reply must equal origChildKFactorFW, ignoring letter
                                // case.
                                if (comPort1.PutString("ccc" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == Program.origChildKFactorFW.ToLower() && finalresult)
                            {
                                // Console and log numbering skips from the 4th to the 6th command
                                // in the steps that follow.
                                System.Console.WriteLine("K Factor: Checking..., 3rd command success (" + Program.origChildKFactorFW + "), sending 4th command (xs,1960)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 3rd command success (" + Program.origChildKFactorFW + "), sending 4th command (xs,1960)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // Here xs,1960 follows the readbacks, whereas v3 sends it before
                                // them. Both it and smE must answer "ack".
                                if (comPort1.PutString("xs,1960" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 4th command success, sending 5th command (smE)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 4th command success, sending 5th command (smE)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                if (comPort1.PutString("smE" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (myData.ToLower() == "ack" && finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 6th command success, sending 7th command (ro)");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 6th command success, sending 7th command (ro)";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                                comPort1.Abort();
                                // ro closes this branch too, and only finalresult, not the reply
                                // to ro, decides the success line below.
                                if (comPort1.PutString("ro" + "\r") == 0)
                                {
                                    currentProgressBaseValue += progressIncrement;
                                    radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                                    Thread.Sleep(1000);
                                    myData = comPort1.GetString();
                                }
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                finalresult = false;
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "LAST COMMAND FAILED";
                            }

                            if (finalresult)
                            {
                                System.Console.WriteLine("K Factor: Checking..., 7th command success");
                                if (logmessage != "") logmessage += "\n";
                                logmessage += "K Factor: Checking..., 7th command success";
                                comPort1.FlushTransmitBuffer();
                                comPort1.FlushReceiveBuffer();
                            }
                            else
                            {
                                // Only this branch leaves no "LAST COMMAND FAILED" line when the
                                // run fails.
                                finalresult = false;
                            }
                        }
                    }
                    // Bluetooth runs even when the K-factor steps failed, because it only depends
                    // on the port having opened.
                    if (doBluetooth)
                    {
                        //Turn on Bluetooth (BLE)
                        myData = "";
                        // myData was just cleared so that a reply left over from the K-factor
                        // steps cannot satisfy the "done" check below.
                        System.Console.WriteLine("Setting bluetooth  (+BTLE)");
                        if (logmessage != "") logmessage += "\n";
                        logmessage += "Setting bluetooth (+BTLE)";
                        comPort1.FlushTransmitBuffer();
                        comPort1.FlushReceiveBuffer();
                        comPort1.Abort();
                        // When finalresult is already false, +BTLE is still sent and the 17-second
                        // wait still happens, but neither the "done" check nor the success line
                        // runs.
                        if (comPort1.PutString("+BTLE" + "\r") == 0)
                        {
                            currentProgressBaseValue += progressIncrement;
                            radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { currentProgressBaseValue.ToString() + "%" });
                            // After +BTLE the code waits a fixed 17 s, then reads a single raw
                            // packet of up to 2000 bytes. The packet is decoded with the system
                            // ANSI code page, so any unused tail of the buffer stays as NUL
                            // characters in the string.
                            Thread.Sleep(17000);
                            byte[] tmpByte = new byte[2000];

                            comPort1.GetPacket(tmpByte, 2000);
                            // ToLower and Contains below scan the whole decoded buffer, so "done"
                            // anywhere in the packet, in any letter case, passes.
                            myData = System.Text.Encoding.Default.GetString(tmpByte);
                        }
                        else
                        {
                            // A failed +BTLE send is logged and clears finalresult.
                            finalresult = false;
                            if (logmessage != "") logmessage += "\n";
                            logmessage += "LAST COMMAND FAILED (failed to send command)";
                        }

                        // A missing "done" is also logged and clears finalresult, so "Setting
                        // bluetooth Success" only follows a successful Bluetooth step.
                        if (!myData.ToLower().Contains("done") && finalresult)
                        {
                            finalresult = false;
                            if (logmessage != "") logmessage += "\n";
                            logmessage += "LAST COMMAND FAILED (failed to receive done after 15s)";
                        }

                        if (finalresult)
                        {
                            if (logmessage != "") logmessage += "\n";
                            logmessage += "Setting bluetooth Success";
                        }
                        // The buffers are flushed whether the Bluetooth step passed or not.
                        comPort1.FlushTransmitBuffer();
                        comPort1.FlushReceiveBuffer();
                    }
                }

                // Pending I/O is cleared before the port is handed to saveGiInfo. Any exception
                // here is swallowed, including when the port never opened.
                try
                {
                    comPort1.FlushTransmitBuffer();
                    comPort1.FlushReceiveBuffer();
                    comPort1.Abort();

                }
                catch { }

                //Send GI Info
                if (logmessage != "") logmessage += "\n";
                // GI info is attempted even after a K-factor or Bluetooth failure, and its own
                // outcome gets a separate log line.
                logmessage += "Sending GI Info";
                // saveGiInfo gets the same driver object, fixed flags and two empty strings, and
                // only its Boolean result is used here.
                bool one = saveGiInfo(true, comPort1, false, false, "", "");

                // one is the GI-info result. It is logged here and merged into finalresult just
                // below.
                if (one)
                {
                    if (logmessage != "") logmessage += "\n";
                    logmessage += "Sending GI Info Success";
                }
                else
                {
                    if (logmessage != "") logmessage += "\n";
                    logmessage += "Sending GI Info FAILED";
                }

                // The GI-info result can turn a success into a failure, but it never turns a
                // failure into a success.
                if (finalresult)
                    finalresult = one;

                // 100% is shown on pass and fail alike, and the outcome itself reaches the form
                // through updateFinal.
                radGroupBox1.Invoke(new myDelegate3(updateDetailStatus), new object[] { "100%" });
                // Clears stageOn before the final log line.
                stageOn = "";

                // Both the console and the log end with the final result written as True or False.
                System.Console.WriteLine("K Factor: Finished, result: " + finalresult.ToString());
                if (logmessage != "") logmessage += "\n";
                logmessage += "K Factor: Finished, result: " + finalresult.ToString();
            }
            // Runs on every path, including the early exits, so the UI always gets a final result.
            // The debug log is written only on failure, and only when both skipFWCheck and doDebug
            // are set.
            radGroupBox1.Invoke(new myDelegate4(updateFinal), new object[] { finalresult });
            if (!finalresult && Program.skipFWCheck && Program.doDebug)
                radGroupBox1.Invoke(new myDelegateDebug(updateDebugOut), new object[] { logmessage });
        }

        /// <summary>
        /// Writes the log to FWUpdateDebugLog.txt in the Prinotra folder under the user's
        /// documents, replacing any earlier file, and opens it with the default handler. If any
        /// step throws, for example because the folder is missing, the log is shown in a message
        /// box instead.
        /// </summary>
        private void updateDebugOut(string logmessage)
        {
            try
            {
                // The same path is rebuilt for every file call: the user's Personal folder, a
                // fixed subfolder and the fixed file name.
                if (File.Exists(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "FWUpdateDebugLog.txt")))
                {
                    try
                    {
                        // A failed delete is ignored. The StreamWriter below opens with append set
                        // to false, so it overwrites the file anyway.
                        File.Delete(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "FWUpdateDebugLog.txt"));
                    }
                    catch { }
                }
                TextWriter tw = new StreamWriter(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "FWUpdateDebugLog.txt"), false);
                tw.Write(logmessage);
                // Close releases the file before Process.Start asks another program to open it,
                // and the Dispose that follows adds nothing.
                tw.Close();
                tw.Dispose();
                // Process.Start on a .txt path opens it with whatever program is associated with
                // that file type.
                System.Diagnostics.Process.Start(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra"), "FWUpdateDebugLog.txt"));
            }
            catch (Exception)
            {
                // The message box carries the whole log, however long, after a fixed first line.
                MessageBox.Show("Unable to show debug file, the log is shown below:\n" + logmessage, "Unable to Show Debug", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        } //end updateDebugOut


    }
}
