/*
 * Fetches firmware and program-update listings from the server at globalClass.serverAdd and
 * downloads any listed files not already cached in a Downloads folder under the user's Personal
 * folder. Both check methods make an HTTP request with the proxy from globalClass.getProxy and an
 * 8-second timeout. They split the reply into records on a multi-character delimiter, then split
 * each record into '|'-separated fields. Every file name passes through resolveDownloadPath before
 * writing, so a download can only land inside the Downloads folder. Outcomes go to the shared
 * flags doneFirmwareCheck and doneUpdateCheck (2 when a listing request fails, 1 when a check
 * completes), and the path of a new updater goes to globalClass.updateFile.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Data;
using System.Reflection;

namespace FirmwareUpdate
{
        public static class autoUpdate
        {
                /// <summary>
                /// Downloads every firmware file named in the server's listing and records each in
                /// a local table. A failed listing request ends the method with doneFirmwareCheck
                /// at 2. A failed single download is only written to the console and the loop moves
                /// on, so the flag still ends at 1.
                /// </summary>
                public static void checkForFirmware()
                {
                        // One row is added per usable record, holding the lower-cased device type
                        // and version and the full local path.
                        DataTable firmwareTable = new DataTable();
                        firmwareTable.Columns.Add("devtype", typeof(string));
                        firmwareTable.Columns.Add("fwversion", typeof(string));
                        firmwareTable.Columns.Add("fwpath", typeof(string));
                        // The two folder levels are created one at a time, and each
                        // CreateDirectory is skipped when that folder already exists.
                        string saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra");
                        if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);
                        saveDir = Path.Combine(saveDir, "Downloads");
                        if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);


                        // GetResponse throws on a timeout, a network error or a non-success HTTP
                        // status, and all of these land in the catch below.
                        WebRequest authReq = WebRequest.Create(globalClass.serverAdd + "/getFirmware.cgi?pass=SERVER_PASS_PLACEHOLDER");
                        authReq.Proxy = globalClass.getProxy();
                        authReq.Timeout = 8000;
                        HttpWebResponse authRes = null;
                        Stream authStreamReceive = null;
                        StreamReader authStreamRead = null;
                        String authResult = "";

                        try
                        {
                                authRes = (HttpWebResponse)authReq.GetResponse();
                                authStreamReceive = authRes.GetResponseStream();
                                authStreamRead = new StreamReader(authStreamReceive);
                                authResult = authStreamRead.ReadToEnd();
                        }
                        catch
                        {
                                // Status 2 means the listing could not be fetched, and nothing is
                                // downloaded.
                                globalClass.doneFirmwareCheck = 2;
                                return;
                        }
                        // StringSplitOptions.None keeps empty pieces, such as one after a trailing
                        // delimiter; those have fewer than three fields and are skipped by the
                        // length check.
                        string[] fwArray = authResult.Split(new string[] { "&-:)"}, StringSplitOptions.None);
                        authStreamRead.Close(); authStreamRead.Dispose();
                        authStreamReceive.Close(); authStreamReceive.Dispose();
                        WebClient wclient = new WebClient();
                        wclient.Proxy = globalClass.getProxy();
                        foreach (string stA in fwArray)
                        {
                                // A record needs at least device type, version and file name, for
                                // example devA|2.1|fw_a.bin; extra fields are ignored.
                                string[] stR = stA.Split(new char[] { '|' });
                                if (stR.Length < 3) continue;
                                string devtype = stR[0].ToLower();
                                string fwversion = stR[1].ToLower();
                                string stPath = stR[2].ToLower();
                                try
                                {
                                        // The original-case file name is used for both the local
                                        // path and the URL, so devA|2.1|fw_a.bin is fetched from
                                        // serverAdd + /firmware/fw_a.bin into Downloads\fw_a.bin.
                                        // A file already present is reused without checking its
                                        // contents, and a name that resolves outside the folder
                                        // throws and is caught below.
                                        string localFile = resolveDownloadPath(saveDir, stR[2].ToString());
                                        if (!File.Exists(localFile))
                                                wclient.DownloadFile(globalClass.serverAdd + "/firmware/" + stR[2].ToString(), localFile);

                                        DataRow dr = firmwareTable.Rows.Add();
                                        dr["devtype"] = devtype;
                                        dr["fwversion"] = fwversion;
                                        dr["fwpath"] = localFile;
                                        dr.AcceptChanges();
                                }
                                catch (Exception vdf)
                                {
                                        Console.WriteLine("Failed To Download Firmware: " + vdf.Message);
                                }
                        }
                        // Set only after the whole listing has been walked, so the flag reads 1
                        // only once every record has been tried.
                        globalClass.doneFirmwareCheck = 1;
                }

                /// <summary>
                /// Asks the server for the latest versions and the update listing, then downloads
                /// the file of the first firmwareupdater record when its version is newer than this
                /// assembly. If either request fails, doneUpdateCheck is set to 2 and the method
                /// returns before anything is downloaded.
                /// </summary>
                public static void checkForUpdates()
                {

                        Dictionary<string, string> version = new Dictionary<string, string> { };

                        //table to hold the updates
                        DataTable updateTable = new DataTable();
                        updateTable.Columns.Add("package", typeof(string));
                        updateTable.Columns.Add("updatefile", typeof(string));
                        updateTable.Columns.Add("updatedetails", typeof(string));
                        updateTable.Columns.Add("updatetile", typeof(string));
                        updateTable.Columns.Add("versionno", typeof(string));
                        updateTable.Columns.Add("major", typeof(bool));

                        WebRequest authReq = WebRequest.Create(globalClass.serverAdd + "/getLatestVersions.cgi?pass=SERVER_PASS_PLACEHOLDER");
                        authReq.Proxy = globalClass.getProxy();
                        authReq.Timeout = 8000;
                        HttpWebResponse authRes = null;
                        Stream authStreamReceive = null;
                        StreamReader authStreamRead = null;
                        String authResult = "";

                        try
                        {
                                authRes = (HttpWebResponse)authReq.GetResponse();
                                authStreamReceive = authRes.GetResponseStream();
                                authStreamRead = new StreamReader(authStreamReceive);
                                authResult = authStreamRead.ReadToEnd();
                        }
                        catch
                        {
                                globalClass.doneUpdateCheck = 2;
                                return;
                        }
                        string[] versionArray = authResult.Split(new string[] { "&-:)" }, StringSplitOptions.None);

                        // This second request adds a firmware query argument, and its reply
                        // supplies the records the loop below walks.
                        WebRequest authReq1 = WebRequest.Create(globalClass.serverAdd + "/getUpdates.cgi?pass=SERVER_PASS_PLACEHOLDER&firmware=goforit");
                        authReq1.Proxy = globalClass.getProxy();
                        authReq1.Timeout = 8000;
                        HttpWebResponse authRes1 = null;
                        Stream authStreamReceive1 = null;
                        StreamReader authStreamRead1 = null;
                        String authResult1 = "";

                        try
                        {
                                authRes1 = (HttpWebResponse)authReq1.GetResponse();
                                authStreamReceive1 = authRes1.GetResponseStream();
                                authStreamRead1 = new StreamReader(authStreamReceive1);
                                authResult1 = authStreamRead1.ReadToEnd();
                        }
                        catch
                        {
                                globalClass.doneUpdateCheck = 2;
                                return;
                        }
                        string[] updateFiles = authResult1.Split(new string[] { "&-:)" }, StringSplitOptions.None);
                        authStreamRead1.Close(); authStreamRead1.Dispose();
                        authStreamReceive1.Close(); authStreamReceive1.Dispose();

                        
                        WebClient wclient = new WebClient();
                        wclient.Proxy = globalClass.getProxy();
                        string saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Prinotra");
                        if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);
                        saveDir = Path.Combine(saveDir, "Downloads");
                        if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);
                        foreach (string zz in updateFiles)
                        {
                                // A record is name|version|path, such as
                                // firmwareupdater|1.4|/updates/setup.exe. The name and version are
                                // lower-cased, and the version is split on dots, so it needs at
                                // least two numeric parts.
                                string[] stA = zz.Split(new char[]{'|'});
                                if (stA.Length < 2) continue;
                                string updatename = stA[0].ToLower();
                                string updatever = stA[1].ToLower();
                                string[] updatevernos = updatever.Split(new char[] { '.' });
                                // Every branch inside ends with break, so only the first
                                // firmwareupdater record is ever acted on and later records are
                                // ignored.
                                if (updatename == "firmwareupdater")
                                {
                                        Version asV = Assembly.GetExecutingAssembly().GetName().Version; 
                                        // The first version part is compared with the assembly's
                                        // Minor and the second with its MinorRevision. With Minor
                                        // 1 and MinorRevision 3, a listed 1.4 is newer (1 equals 1
                                        // and 4 exceeds 3), while 0.9 or 1.3 is not.
                                        if (Convert.ToInt32(updatevernos[0]) > asV.Minor ||
                                                (Convert.ToInt32(updatevernos[0]) == asV.Minor &&
                                                Convert.ToInt32(updatevernos[1]) > asV.MinorRevision))
                                        {
                                                string localFile = "";
                                                try
                                                {
                                                        // Only the text after the last '/' names the local
                                                        // file, while the full listed path is appended to
                                                        // serverAdd to form the URL. A record with only two
                                                        // fields throws here and is handled by the catch as
                                                        // a failure.
                                                        localFile = resolveDownloadPath(saveDir, stA[2].ToString().Substring(stA[2].LastIndexOf('/') + 1));
                                                        if (!File.Exists(localFile))
                                                                wclient.DownloadFile(globalClass.serverAdd + stA[2].ToString(), localFile);
                                                }
                                                catch
                                                {
                                                        // On failure the path is cleared, so no stale
                                                        // updater file is offered.
                                                        globalClass.updateFile = "";
                                                        globalClass.doneUpdateCheck = 2;                                                        
                                                        break;
                                                }
                                                globalClass.doneUpdateCheck = 1;
                                                globalClass.updateFile = localFile;
                                                break;
                                        }
                                        
                                        // Reached when the listed updater is not newer, so the
                                        // check succeeds with nothing to install.
                                        globalClass.updateFile = "";
                                        globalClass.doneUpdateCheck = 1;
                                        break;
                                }

                        }
                        // When no firmwareupdater record exists the loop ends without touching the
                        // flag, so a value of 3 still held there becomes 1; any other value is
                        // left as it was.
                        if (globalClass.doneUpdateCheck == 3) globalClass.doneUpdateCheck = 1;
                        wclient.Dispose();
                }

                /// <summary>
                /// Builds saveDir\fileName and throws IOException unless its fully resolved path
                /// lies inside saveDir, comparing without regard to case. The base gets exactly one
                /// trailing separator, so with saveDir D:\Docs\Downloads the name ..\x.bin resolves
                /// to D:\Docs\x.bin and throws. A sibling folder such as D:\Docs\Downloads2 also
                /// fails the prefix test, while fw.bin passes.
                /// </summary>
                private static string resolveDownloadPath(string saveDir, string fileName)
                {
                        string localFile = saveDir + "\\" + fileName;
                        string basePath = Path.GetFullPath(saveDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        if (!Path.GetFullPath(localFile).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                                throw new IOException("Download path is outside the download folder: " + fileName);
                        return localFile;
                }

        }
}
