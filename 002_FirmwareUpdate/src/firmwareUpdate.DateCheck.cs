/*
 * Runs two serial-port routines against a device on the port named by selectedCommPort, plus the
 * UI step that ends the date check. setNObreathMode releases the port through closePort, opens its
 * own 9600-baud connection, sends three commands with the last one sent only after the second
 * answered "ack", and then records the outcome through saveGiInfo. runNObreathDateCheck also
 * releases and reopens the port. It reads and compares the device's dates, may write new ones,
 * ends with a save command, closes the port, and hands a report to restartTimer through Invoke.
 * restartTimer logs that report through saveGiInfo, restores the controls, clears doingChk and
 * restarts conTimer, while hasCurrentYear is the year test both date steps use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using WCSC.Commdrv;

namespace FirmwareUpdate
{
    public partial class firmwareUpdate : RadForm
    {
        /// <summary>
        /// Returns true at once when Program.doKFactor is false, and false when closePort(false)
        /// fails. Otherwise it sends rc and waits one second without reading a reply, then sends
        /// xs,1960. Only if that answers "ack" (case ignored) does it send smC, which must answer
        /// "ack" too. Any missing ack makes the result false.
        /// </summary>
        private bool setNObreathMode()
        {
            String robotStatusString = "";
            bool bNoError = true;

            if (!Program.doKFactor)
                return true;

            if (!closePort(false))
            {
                return false;
            }
            else
            {
                Console.WriteLine("K Factor: Opening Port");

                bNoError = true;
                robotStatusString = "";

                CdrvLibNet commSTDPort = new CdrvLibNet();
                commSTDPort.SetBaud(9600);
                // selectedCommPort has "COM" removed and is trimmed, so "COM4" gives port 4; a
                // name that does not reduce to an integer makes Convert throw.
                Int32 CommammPort = Convert.ToInt32(Convert.ToInt32((selectedCommPort.Replace("COM", "")).Trim()));
                CdrvLibNet.CommStatus comStatus1;
                comStatus1 = commSTDPort.OpenComPort(CommammPort, 1024, 1024);

                if (comStatus1 == CdrvLibNet.CommStatus.STATUS_OK)
                {
                    Console.WriteLine("NObreath Mode: Port Open, sending 1st command");

                    // Flushing both buffers and calling Abort before each command drops leftover
                    // bytes, so the GetString after the next command returns only that command's
                    // reply.
                    commSTDPort.FlushTransmitBuffer();
                    commSTDPort.FlushReceiveBuffer();
                    commSTDPort.Abort();

                    // A PutString result of 0 is treated as a successful send, and only then does
                    // the code wait and, for later commands, read. The rc reply is never read; the
                    // next flush discards it.
                    if (commSTDPort.PutString("rc" + Convert.ToChar(13)) == 0)
                    {
                        Thread.Sleep(1000);
                    }

                    commSTDPort.FlushTransmitBuffer();
                    commSTDPort.FlushReceiveBuffer();
                    commSTDPort.Abort();
                    Console.WriteLine("NObreath Mode: 1st command sent, sending 2nd command");

                    // If this send fails, robotStatusString stays empty, the ack test below fails
                    // and the result becomes false.
                    if (commSTDPort.PutString("xs,1960" + Convert.ToChar(13)) == 0)
                    {
                        Thread.Sleep(500);
                        robotStatusString = commSTDPort.GetString();
                    }

                    if (robotStatusString.ToLower() == "ack")
                    {
                        Console.WriteLine("NObreath Mode: Port Open, 2nd command success, sending 3rd command");
                        commSTDPort.FlushTransmitBuffer();
                        commSTDPort.FlushReceiveBuffer();
                        commSTDPort.Abort();

                        if (commSTDPort.PutString("smC" + Convert.ToChar(13)) == 0)
                        {
                            Thread.Sleep(500);
                            robotStatusString = commSTDPort.GetString();
                        }
                    }
                    else
                    {
                        bNoError = false;
                    }

                    // This tests the smC reply; when xs,1960 was not acknowledged, smC was never
                    // sent and bNoError is already false.
                    if (robotStatusString.ToLower() == "ack" && bNoError)
                    {
                        Console.WriteLine("NObreath Mode: 3rd command success");
                        commSTDPort.FlushTransmitBuffer();
                        commSTDPort.FlushReceiveBuffer();
                        commSTDPort.Abort();
                    }
                    else
                    {
                        bNoError = false;
                    }
                }
                // The port is flushed again whether or not it opened, and any exception from these
                // calls is swallowed.
                try
                {
                    commSTDPort.FlushTransmitBuffer();
                    commSTDPort.FlushReceiveBuffer();
                    commSTDPort.Abort();
                }
                catch
                {

                }
                // The value returned to the caller is true only if the mode was set and saveGiInfo
                // succeeded. The port object is passed to it whether or not it opened.
                bNoError = this.saveGiInfo(false, commSTDPort, false, false, "", "") && bNoError;
                return bNoError;
            }
        }

        /* NoBreath specific code to update date during a faultUDF load */
        private void runNObreathDateCheck()
        {
            // The outcome is gathered in three values passed to restartTimer at the end: result,
            // the before/after report; bNoError; and errMsg, the status text. A later failure
            // overwrites errMsg, so the last failure reached is the one reported.
            string result = "";
            String robotStatusString = "";
            bool bNoError = true;
            // Set only after a write to the device was acknowledged; together with bNoError it
            // chooses between "Completed" and "Not Required".
            bool bNoBreathDateUpdated = false;
            // Set when rc was sent after the rg reply; it makes the save step finish with ro and a
            // two-second wait.
            bool bf0074Cleared = false;
            string errMsg = "";

            if (!closePort(true))
            {
                errMsg = "Error closing port";
                bNoError = false;
            }
            else
            {     
                robotStatusString = "";

                CdrvLibNet comPort = new CdrvLibNet();   // create object
                comPort.SetBaud(9600);   // set baud rate
                // A name such as "COM3" becomes port number 3.
                int commPort = Convert.ToInt32((selectedCommPort.Replace("COM", "")).Trim());
                CdrvLibNet.CommStatus comStatus;         // variable for returning com port status
                comStatus = comPort.OpenComPort(commPort, 1024, 1024);
                // Holds the date text that later becomes the base of the computed due date: the
                // smd reply when it was copied, or the cmd reply when that already held a recent
                // year.
                string smdValue = "";

                // Each command whose reply appears in the final report gets one entry with its
                // reply before and after any change; postvalue is patched later by finding the
                // entry by command name.
                List<NoBreathDateInfo> nbInfoList = new List<NoBreathDateInfo>();

                   // If the port does not open, nothing is sent and no close is attempted. The
                   // callback at the end still runs, with an empty result and an error message.
                   if (comStatus == CdrvLibNet.CommStatus.STATUS_OK)
                {
                    Console.WriteLine("Date Check: Port Open, sending 1st command");

                    // flush the transmit and receive buffers and abort any pending characters
                    comPort.FlushTransmitBuffer();
                    comPort.FlushReceiveBuffer();
                    comPort.Abort();

                    // Get F0074 bit status
                    if (comPort.PutString("rg" + Convert.ToChar(13)) == 0)
                    {
                        Thread.Sleep(1000);
                        robotStatusString = comPort.GetString();
                    }
                    // rc is sent only when rg gave a non-empty reply that does not contain "29";
                    // an empty reply skips it.
                    if (robotStatusString != "")
                    {
                        if (robotStatusString.Contains("29") == false)
                        {
                            //Clear F0074

                            comPort.FlushTransmitBuffer();
                            comPort.FlushReceiveBuffer();
                            comPort.Abort();

                            if (comPort.PutString("rc" + Convert.ToChar(13)) == 0)
                            {
                                Thread.Sleep(2000);
                                // The flag is set only when the send succeeded, so a failed rc
                                // also skips the later ro.
                                bf0074Cleared = true;
                            }
                        }
                    }

                    comPort.FlushTransmitBuffer();
                    comPort.FlushReceiveBuffer();
                    comPort.Abort();
                    // do a 1960 transmit
                    if (comPort.PutString("xc,1960" + Convert.ToChar(13)) == 0)
                    {
                        Thread.Sleep(1000);
                        robotStatusString = comPort.GetString();
                    }

                    if (robotStatusString.ToLower() != "ack")
                    {
                        bNoError = false;
                        errMsg = "xc 1960 error (no ack)";
                    }

                    comPort.FlushTransmitBuffer();
                    comPort.FlushReceiveBuffer();
                    comPort.Abort();

                    if (comPort.PutString("xs,1960" + Convert.ToChar(13)) == 0)
                    {
                        Thread.Sleep(1000);
                        robotStatusString = comPort.GetString();
                    }

                    // Only an ack to xs,1960 lets the date steps run; otherwise errMsg becomes "xc
                    // 1960 error" and control falls through to the save step.
                    if (robotStatusString.ToLower() == "ack")
                    {
                        Console.WriteLine("Date Check: Port Open, 1st command success, sending 2nd command");
                        comPort.FlushTransmitBuffer();
                        comPort.FlushReceiveBuffer();
                        comPort.Abort();

                        
                        // The cmd reply is stored as its own before value ahead of any change; a
                        // failed send of cmd reports "cmd error" and skips to the save step.
                        if (comPort.PutString("cmd" + Convert.ToChar(13)) == 0)
                        {
                            Thread.Sleep(1000);
                            robotStatusString = comPort.GetString();

                            NoBreathDateInfo nbinfo = new NoBreathDateInfo();
                            nbinfo.command = "cmd";
                            nbinfo.prevalue = robotStatusString;
                            nbInfoList.Add(nbinfo);

                            // If the reply holds a year from 2022 to this year anywhere, the cmd
                            // date is taken as current, and smd is neither read nor copied.
                            if (!hasCurrentYear(robotStatusString))
                            {
                                // flush the transmit and receive buffers and abort any pending characters
                                comPort.FlushTransmitBuffer();
                                comPort.FlushReceiveBuffer();
                                comPort.Abort();

                                if (comPort.PutString("smd" + Convert.ToChar(13)) == 0)
                                {
                                    Thread.Sleep(1000);
                                    robotStatusString = comPort.GetString();
                                }

                                // A blank smd reply ends the date steps with "smd error", and a
                                // reply without a recent year ends them with "smd date invalid".
                                if (robotStatusString.Trim() != "")
                                {
                                    nbinfo = new NoBreathDateInfo();
                                    nbinfo.command = "smd";
                                    nbinfo.prevalue = robotStatusString;
                                    nbinfo.postvalue = robotStatusString;
                                    nbInfoList.Add(nbinfo);

                                    if (!hasCurrentYear(robotStatusString))
                                    {
                                        errMsg = "smd date invalid";
                                        bNoError = false;
                                        goto errorHere;
                                    }
                                    smdValue = robotStatusString;
                                    comPort.FlushTransmitBuffer();
                                    comPort.FlushReceiveBuffer();
                                    comPort.Abort();

                                    // The smd reply's separators become commas before it is sent
                                    // as the cmM argument, so "2024/05/20 14:30" becomes
                                    // "2024,05,20,14,30"; line breaks are removed after that.
                                    string newdate = robotStatusString.Replace("/", ",").Replace(" ", ",").Replace(":", ",");
                                    newdate = newdate.Trim();
                                    if (comPort.PutString("cmM," + newdate.Replace("\r", "").Replace("\n", "").Trim() + Convert.ToChar(13)) == 0)
                                    {
                                        Thread.Sleep(1000);
                                        robotStatusString = comPort.GetString();
                                    }

                                    if (robotStatusString.ToLower() == "ack")
                                    {
                                        // After cmM is acknowledged, the cmd entry's after value
                                        // becomes the smd text it was set from.
                                        nbinfo = nbInfoList.Find(a => a.command == "cmd");
                                        if (nbinfo != null) nbinfo.postvalue = smdValue;
                                        comPort.FlushTransmitBuffer();
                                        comPort.FlushReceiveBuffer();
                                        comPort.Abort();

                                        if (comPort.PutString("cmS" + Convert.ToChar(13)) == 0)
                                        {
                                            Thread.Sleep(1000);
                                            robotStatusString = comPort.GetString();
                                            if (robotStatusString.ToLower() == "ack")
                                            {
                                                bNoBreathDateUpdated = true;
                                                goto read_cmd;
                                            }
                                            else
                                            {
                                                errMsg = "cmS error (no ack)";
                                                bNoError = false;
                                                goto errorHere;
                                            }
                                        }
                                        else
                                        {
                                            errMsg = "cmS error";
                                            bNoError = false;
                                            goto errorHere;
                                        }
                                    }
                                    else
                                    {
                                        errMsg = "cmM error (no ack)";
                                        bNoError = false;
                                        goto errorHere;
                                    }
                                }
                                else
                                {
                                    bNoError = false;
                                    errMsg = "smd error";
                                    goto errorHere;
                                }
                            }
                            else
                            {
                                // cmd already held a recent year, so its reply is kept unchanged
                                // as the after value and as the base date for the due-date step.
                                nbinfo = nbInfoList.Find(a => a.command == "cmd");
                                if (nbinfo != null) nbinfo.postvalue = robotStatusString;
                                smdValue = robotStatusString;
                            }
                            // flush the transmit and receive buffers and abort any pending characters
                        read_cmd:
                            comPort.FlushTransmitBuffer();
                            comPort.FlushReceiveBuffer();
                            comPort.Abort();

                            // Both cmd paths meet here. A failed send of cmv ends the date steps
                            // with "cmv error", and so does a blank reply.
                            if (comPort.PutString("cmv" + Convert.ToChar(13)) == 0)
                            {
                                Thread.Sleep(1000);
                                robotStatusString = comPort.GetString();
                            }
                            else
                            {
                                errMsg = "cmv error";
                                bNoError = false;
                                goto errorHere;
                            }

                            if (robotStatusString.Trim() != "")
                            {
                                nbinfo = new NoBreathDateInfo();
                                nbinfo.command = "cmv";
                                nbinfo.prevalue = robotStatusString;
                                nbinfo.postvalue = robotStatusString;
                                nbInfoList.Add(nbinfo);

                                // The first four characters of the trimmed cmv reply are read as
                                // its year, so a reply not starting with four digits makes
                                // Substring or Convert throw. Only a year before 2024 leads to the
                                // due-date rewrite; otherwise no more commands run before the
                                // save.
                                int year = Convert.ToInt32((robotStatusString.Trim()).Substring(0, 4));
                                if (year < 2024)
                                {
                                    comPort.FlushTransmitBuffer();
                                    comPort.FlushReceiveBuffer();
                                    comPort.Abort();

                                    if (comPort.PutString("scc" + Convert.ToChar(13)) == 0)
                                    {
                                        Thread.Sleep(1000);
                                        robotStatusString = comPort.GetString();
                                    }
                                    else
                                    {
                                        errMsg = "scc error";
                                        bNoError = false;
                                        goto errorHere;
                                    }

                                    if (robotStatusString.Trim() != "")
                                    {
                                        nbinfo = new NoBreathDateInfo();
                                        nbinfo.command = "scc";
                                        nbinfo.prevalue = robotStatusString;
                                        nbinfo.postvalue = robotStatusString;
                                        nbInfoList.Add(nbinfo);

                                        // After its separators become commas, the scc reply's
                                        // first three fields give year, month and day of mfgDate,
                                        // so "2023/01/10" gives 10 January 2023.
                                        string manf_date = robotStatusString.Replace("/", ",").Replace(" ", ",").Replace(":", ",");
                                        string[] date_parts1 = manf_date.Trim().Split(',');
                                        DateTime mfgDate = new DateTime(Convert.ToInt32(date_parts1[0]), Convert.ToInt32(date_parts1[1]), Convert.ToInt32(date_parts1[2]));

                                        comPort.FlushTransmitBuffer();
                                        comPort.FlushReceiveBuffer();
                                        comPort.Abort();

                                        if (comPort.PutString("xd,7854" + Convert.ToChar(13)) == 0)
                                        {
                                            Thread.Sleep(1000);
                                            robotStatusString = comPort.GetString();
                                        }
                                        else
                                        {
                                            errMsg = "xd 7854 error";
                                            bNoError = false;
                                            goto errorHere;
                                        }


                                        // Only an empty reply to xd,7854 lets the step continue;
                                        // any text reports "xd 7854 error (no ack)".
                                        if (robotStatusString.Trim() == "")
                                        {
                                            comPort.FlushTransmitBuffer();
                                            comPort.FlushReceiveBuffer();
                                            comPort.Abort();

                                            if (comPort.PutString("dr" + Convert.ToChar(13)) == 0)
                                            {
                                                Thread.Sleep(1000);
                                                robotStatusString = comPort.GetString();
                                            }

                                            if (robotStatusString.Trim() != "")
                                            {
                                                // The label is removed and the first 17 characters
                                                // are kept and then trimmed; a remainder shorter
                                                // than 17 characters makes Substring throw.
                                                robotStatusString = robotStatusString.Replace("Due date    :", "");
                                                robotStatusString = robotStatusString.Substring(0, 17).Trim();

                                                nbinfo = new NoBreathDateInfo();
                                                nbinfo.command = "dr";
                                                nbinfo.prevalue = robotStatusString;
                                                nbinfo.postvalue = robotStatusString;
                                                nbInfoList.Add(nbinfo);


                                                string manf_smd = smdValue.Replace("/", ",").Replace(" ", ",").Replace(":", ",");
                                                string[] date_partssmd = manf_smd.Trim().Split(',');

                                                string existing_due = robotStatusString.Replace("/", ",").Replace(" ", ",").Replace(":", ",");
                                                string[] date_parts2 = existing_due.Trim().Split(',');

                                                // Only the first two characters of the third smd
                                                // field are kept as the day. existingDueDate is
                                                // built from smdValue, while newDueDate starts out
                                                // as the date read from dr.
                                                date_partssmd[2] = date_partssmd[2].Substring(0, 2);
                                                DateTime existingDueDate = new DateTime(Convert.ToInt32(date_partssmd[0]), Convert.ToInt32(date_partssmd[1]), Convert.ToInt32(date_partssmd[2]));

                                                DateTime newDueDate = new DateTime(Convert.ToInt32(date_parts2[0]), Convert.ToInt32(date_parts2[1]), Convert.ToInt32(date_parts2[2]));


                                                // Counts months from mfgDate to the dr date,
                                                // ignoring days. Example: mfgDate 2023/01/10 and dr
                                                // date 2023/12/01 give 0*12 + 11 = 11, which is at
                                                // most 13, so the new due date is the smd date plus
                                                // 60 months; with an smd date of 2024/05/20 that is
                                                // 2029/05/20. A difference of 14 or more adds 66
                                                // months instead.
                                                int monthDiff = ((newDueDate.Year - mfgDate.Year) * 12) + (newDueDate.Month - mfgDate.Month);
                                                if (monthDiff <= 13)
                                                    newDueDate = existingDueDate.AddMonths(60);
                                                else
                                                    newDueDate = existingDueDate.AddMonths(66);

                                                // Month, hour and minute are zero-padded to two
                                                // digits but the day is not, so 5 May 2029 at 9:07
                                                // gives "2029,05,5,09,07". The hour and minute come
                                                // from the PC clock, not from the device.
                                                string duedate4Robot = newDueDate.Year.ToString() + "," +
                                                     (newDueDate.Month < 10 ? "0" + newDueDate.Month : newDueDate.Month.ToString()) + "," +
                                                     newDueDate.Day + "," +
                                                     (DateTime.Now.Hour < 10 ? "0" + DateTime.Now.Hour : DateTime.Now.Hour.ToString()) + "," +
                                                     (DateTime.Now.Minute < 10 ? "0" + DateTime.Now.Minute : DateTime.Now.Minute.ToString());
                                                comPort.FlushTransmitBuffer();
                                                comPort.FlushReceiveBuffer();
                                                comPort.Abort();

                                                if (comPort.PutString("cmV," + duedate4Robot + Convert.ToChar(13)) == 0)
                                                {
                                                    Thread.Sleep(1000);
                                                    robotStatusString = comPort.GetString();
                                                }
                                                if (robotStatusString.ToLower() != "ack")
                                                {
                                                    errMsg = "cmV error (no ack)";
                                                    bNoError = false;
                                                }
                                                else
                                                {
                                                    // On ack the cmv entry's after value becomes the
                                                    // same date in slash form; DateTime.Now is read
                                                    // again here, so its minute can differ from the one
                                                    // sent if the clock moved on.
                                                    nbinfo = nbInfoList.Find(a => a.command == "cmv");
                                                    if (nbinfo != null) nbinfo.postvalue = newDueDate.Year.ToString() + "/" +
                                                        (newDueDate.Month < 10 ? "0" + newDueDate.Month : newDueDate.Month.ToString()) + "/" +
                                                         newDueDate.Day + " " +
                                                        (DateTime.Now.Hour < 10 ? "0" + DateTime.Now.Hour : DateTime.Now.Hour.ToString()) + ":" +
                                                        (DateTime.Now.Minute < 10 ? "0" + DateTime.Now.Minute : DateTime.Now.Minute.ToString());

                                                    smdValue = robotStatusString;
                                                    bNoBreathDateUpdated = true;
                                                }
                                            }
                                            else
                                            {
                                                errMsg = "dr error (no ack)";
                                                bNoError = false;
                                            }
                                        }
                                        else
                                        {
                                            errMsg = "xd 7854 error (no ack)";
                                            bNoError = false;

                                        }
                                    }
                                    else
                                    {
                                        errMsg = "scc error";
                                        bNoError = false;
                                    }
                                }   // year < 2024
                            }
                            else
                            {
                                errMsg = "cmv error";
                                bNoError = false;
                            }
                        }
                        else
                        {
                            errMsg = "cmd error";
                            bNoError = false;
                        }
                    }
                    else
                    {
                        errMsg = "xc 1960 error";
                        bNoError = false;
                    }

                // Every path that does not throw after the port opened reaches this save step,
                // either by goto or by falling through, including paths that have already sent
                // cmS.
                errorHere:
                    // save
                    Console.WriteLine("Date Check: Send save command");
                    comPort.FlushTransmitBuffer();
                    comPort.FlushReceiveBuffer();
                    comPort.Abort();

                    // A failed send leaves the previous reply in robotStatusString, so the ack
                    // test below sees whatever the last command returned.
                    if (comPort.PutString("cmS" + Convert.ToChar(13)) == 0)
                    {
                        Thread.Sleep(1000);
                        robotStatusString = comPort.GetString();
                    }

                    if (robotStatusString.ToLower() != "ack")
                    {
                        errMsg = "cmS error";
                        bNoError = false;
                    }
                    else
                    {
                        // ro is sent only when the save was acknowledged and rc was sent earlier.
                        if (bf0074Cleared)  // Reset the robot
                        {
                            comPort.FlushTransmitBuffer();
                            comPort.FlushReceiveBuffer();
                            comPort.Abort();

                            if (comPort.PutString("ro" + Convert.ToChar(13)) == 0)
                            {
                                Thread.Sleep(2000);
                            }
                        }
                    }
                    // Any error leaves result empty. Without an error, the report lists each
                    // entry's command with its before and after values when a date was written;
                    // otherwise the status is "Not Required".
                    if (bNoError)
                    {
                        if (bNoBreathDateUpdated)
                        {
                            errMsg = "Completed";
                            foreach (NoBreathDateInfo info in nbInfoList)
                            {
                                result += "\nCommand: " + info.command + "\nBefore: " + info.prevalue + "\nAfter: " + info.postvalue + "\n";
                            }
                        }
                        else
                            errMsg = "Not Required";
                    }
                    // Closing sits in a try with an empty catch, so a failure here is neither
                    // reported nor rethrown.
                    try
                    {
                        comPort.FlushTransmitBuffer();
                        comPort.FlushReceiveBuffer();
                        comPort.Abort();
                        comPort.CloseComPort();
                    }
                    catch
                    {

                    }
                }
                else
                {
                    errMsg = "Error opening port";
                    bNoError = false;
                }

            }

            // restartTimer changes controls, so it runs through Invoke on the thread that owns
            // radGroupBox1, and Invoke waits for it to finish. The call is reached after a failed
            // close or open as well.
            radGroupBox1.Invoke(
            new myDelegate5(this.restartTimer), result, bNoError, errMsg);
        }

        /// <summary>
        /// Whether a date reply holds a year from 2022 up to this year.
        /// </summary>
        private static bool hasCurrentYear(string reply)
        {
            // Example: with the clock in 2025, a reply containing "2023" returns true on the
            // second pass. The match is a plain substring test, so the digits can sit anywhere in
            // the reply; if the PC clock is before 2022 the loop never runs and the result is
            // false.
            for (int year = 2022; year <= DateTime.Now.Year; year++)
            {
                if (reply.Contains(year.ToString()))
                    return true;
            }
            return false;
        }

        private void restartTimer(string giresponse, bool noError, string additionalerror)
        {
            bool datechkError = false;

            // datechkError is true exactly when the noError argument is false.
            if (!noError)
                datechkError = true;
            // The record is saved with no port object, the check's report and its message; the
            // return value is not used.
            if (this.saveGiInfo(false, null, true, datechkError, additionalerror, giresponse))
            {

            }

            // Controls hidden or disabled while the check ran are restored here.
            this.busyicon.Visible = false;
            this.dateLabel.Visible = false;
            this.radGroupBox3.Enabled = true;
            // The connection timer stays stopped until this point, so polling does not resume
            // while the date check holds the port; closing the port marked a check as running.
            doingChk = false;
            conTimer.Start();

        }
    }
}
