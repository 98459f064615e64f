/*
 * Opens and maintains the local database firmware_data.bsd in the application folder through OLE
 * DB, keeping the open connection in globalClass.dbConn. getdata calls dataconnect, which opens
 * the file and calls checkdata to confirm that the dataversion table names the firmware package.
 * checkdata then calls checkver, which upgrades the schema step by step and imports pending
 * translations. If any of this fails, getdata backs up the file, rewrites it from the embedded
 * resource and tries once more. closedata closes the shared connection, and ProgramFilesx86 picks
 * the 32-bit Program Files folder from environment variables.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace FirmwareUpdate
{
    public static class databits
    {
        /// <summary>
        /// Set by getdata before connecting; inside dataconnect, that method's parameter of the
        /// same name hides this field.
        /// </summary>
        static string datapath = "";
      /// <summary>
      /// Returns true once the database is open, validated and migrated, with the connection left
      /// in globalClass.dbConn.
      /// </summary>
      public static bool getdata()
        {
            datapath = System.Windows.Forms.Application.StartupPath;
            datapath = Path.Combine(datapath, "firmware_data.bsd");
            if (dataconnect(datapath, true))
            {
                return true;
            }
            else
            {
                try
                {
                    // The existing file is copied to its own name plus a yyyyMMddHHmmss timestamp
                    // and .bak, so resets in different seconds keep separate backups. Because
                    // overwrite is false, a backup name that already exists throws, and getdata
                    // returns false without replacing the file.
                    if (File.Exists(datapath))
                    {
                        File.Copy(datapath, datapath + "." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak", false);
                    }
                    // Overwrites the database with the copy embedded in the program's resources,
                    // then connects again; a second failure is final.
                    File.WriteAllBytes(Path.Combine(Application.StartupPath, "firmware_data.bsd"), Properties.Resources.firmware_data);
                }
                catch
                {
                    return false;
                }
                if (dataconnect(datapath, true))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
      /// <summary>
      /// Returns the folder 32-bit programs install into. On a 64-bit process (IntPtr.Size of 8),
      /// or on a 32-bit process under WOW64 where PROCESSOR_ARCHITEW6432 is set, that is
      /// ProgramFiles(x86); otherwise it is ProgramFiles.
      /// </summary>
      public static string ProgramFilesx86()
      {
          try
          {
              if (8 == IntPtr.Size
                    || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
              {
                  return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
              }

              return Environment.GetEnvironmentVariable("ProgramFiles");
          }
          catch
          {
              return Environment.GetEnvironmentVariable("ProgramFiles");
          }
      }
        /// <summary>
        /// Reads the package name from dataversion and continues to checkver only when it equals
        /// the expected package. An empty table makes ExecuteScalar return null, so ToString throws
        /// and the catch reports false, as it also does for a missing table.
        /// </summary>
        public static bool checkdata(string package, OleDbConnection dbconn)
        {
            string pack = "";
            try
            {
                OleDbCommand versionCommand = new OleDbCommand("SELECT package from dataversion", dbconn);
                pack = versionCommand.ExecuteScalar().ToString();
                versionCommand.Dispose();
            }
            catch
            {
                return false;
            }
            if (package == pack)
            {
                return checkver(dbconn, package);
            }
            return false;
        }
        /// <summary>
        /// Opens the file at datapath and validates it. With keepopen true, a good connection is
        /// handed to globalClass.dbConn instead of being closed. A connection that fails validation
        /// is closed and disposed, releasing the file before getdata overwrites it.
        /// </summary>
        public static bool dataconnect(string datapath, bool keepopen)
        {
            // The package name every usable database must carry in dataversion.
            string pack = "firmware";
            OleDbConnection dbconn;

            try
            {
                dbconn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + datapath +
                        ";");
            }
            catch (Exception edff)
            {
                // Only constructor errors are shown to the user; a failure to open the file below
                // returns false silently.
                MessageBox.Show(edff.Message);
                return false;
            }
            try
            {
                dbconn.Open();
            }
            catch
            {
                return false;
            }
            if (checkdata(pack, dbconn))
            {
                if (!keepopen)
                {
                    dbconn.Close();
                }
                else
                {
                    globalClass.dbConn = dbconn;
                }
            }
            else
            {
                dbconn.Close();
                dbconn.Dispose();
                return false;
            }
            return true;
        }
        /// <summary>
        /// For the firmware package, upgrades the schema in place: each block creates one table and
        /// then raises versionno. Because the blocks run in order, a file at version 1 passes
        /// through every later block in a single call. A CREATE failure returns false before the
        /// version is raised, which makes getdata reset the file, and other package names return
        /// true untouched.
        /// </summary>
        public static bool checkver(OleDbConnection dbconn, string package)
        {
            if (package == "firmware")
            {
                int versno = 0;
                try
                {
                    using (OleDbCommand versionCommand = dbconn.CreateCommand())
                    {
                        versionCommand.CommandText = "SELECT versionno from dataversion";
                        versno = Convert.ToInt32(versionCommand.ExecuteScalar());
                        if (versno == 1)
                        {
                            try
                            {
                                versionCommand.CommandText = "CREATE TABLE lastDevice(lastused varchar(255) PRIMARY KEY)";
                                versionCommand.ExecuteNonQuery();
                            }
                            catch
                            {
                                return false;
                            }
                            // The version is raised only after the table has been created, so the
                            // next block sees the new number in the same call.
                            versionCommand.CommandText = "UPDATE dataversion set versionno = 2";
                            versionCommand.ExecuteNonQuery();
                            versno = 2;
                        }
                        if (versno == 2)
                        {
                            try
                            {
                                versionCommand.CommandText = "CREATE TABLE proxysettings ([proxyid] AUTOINCREMENT(1, 1) PRIMARY KEY, [useproxy] bit DEFAULT 0, [autoproxy] bit DEFAULT 0, [address] varchar(255), [portno] long, [authentication] bit DEFAULT 0, [username] varchar(255), [password] varchar(255))";
                                versionCommand.ExecuteNonQuery();
                            }
                            catch
                            {
                                return false;
                            }
                            versionCommand.CommandText = "UPDATE dataversion set versionno = 3";
                            versionCommand.ExecuteNonQuery();
                            versno = 3;
                        }
                        if (versno == 3)
                        {
                            try
                            {
                                versionCommand.CommandText = "CREATE TABLE NoBreathLogs ([logid] AUTOINCREMENT(1, 1) PRIMARY KEY, [logdate] datetime, [postUpdate] bit DEFAULT 0, [logentry] text)";
                                versionCommand.ExecuteNonQuery();
                            }
                            catch
                            {
                                return false;
                            }
                            versionCommand.CommandText = "UPDATE dataversion set versionno = 4";
                            versionCommand.ExecuteNonQuery();
                            versno = 4;
                        }
                        if (versno == 4)
                        {
                            try
                            {
                                versionCommand.CommandText = "CREATE TABLE DebugLogs ([logid] AUTOINCREMENT(1, 1) PRIMARY KEY, [logentry] text)";
                                versionCommand.ExecuteNonQuery();
                                // The new debug log table starts with one row whose entry is NULL.
                                versionCommand.CommandText = "INSERT INTO debuglogs(logentry) VALUES (NULL)";
                                versionCommand.ExecuteNonQuery();
                            }
                            catch
                            {
                                return false;
                            }
                            versionCommand.CommandText = "UPDATE dataversion set versionno = 5";
                            versionCommand.ExecuteNonQuery();
                            versno = 4;
                        }
                        // A firmlan.fdl file next to the program is a second database whose
                        // newtranslation and languages rows replace those in the main database;
                        // the file is deleted afterwards, so the import runs once.
                        if (File.Exists(Path.Combine(Application.StartupPath, "firmlan.fdl")))
                        {
                            OleDbConnection Firmlan = null;
                            try
                            {
                                Firmlan = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source = " + Path.Combine(Application.StartupPath, "firmlan.fdl") + ";");
                                Firmlan.Open();
                            }
                            catch (Exception)
                            {
                                //Do Nothing
                            }
                            if (Firmlan != null)
                            {
                                DataTable trTable = new DataTable();
                                OleDbDataAdapter adap = new OleDbDataAdapter("SELECT * from newtranslation", Firmlan);
                                adap.Fill(trTable);
                                adap.Dispose();
                                // Existing rows are deleted only when the source has rows, so an
                                // empty import leaves the current translations in place.
                                if (trTable.Rows.Count > 0)
                                {
                                    versionCommand.CommandText = "DELETE from newtranslation";
                                    versionCommand.ExecuteNonQuery();
                                }
                                foreach (DataRow dr in trTable.Rows)
                                {
                                    versionCommand.Parameters.Clear();
                                    // OLE DB binds parameters by position rather than by name, so
                                    // the AddWithValue calls must follow the column order in the
                                    // statement.
                                    versionCommand.CommandText = "INSERT INTO newtranslation([form],[english],[label],[translation],[languageid]) VALUES (@form,@english,@label,@translation,@languageid)";
                                    versionCommand.Parameters.AddWithValue("@form", dr["form"]);
                                    versionCommand.Parameters.AddWithValue("@english", dr["english"]);
                                    versionCommand.Parameters.AddWithValue("@label", dr["label"]);
                                    versionCommand.Parameters.AddWithValue("@translation", dr["translation"]);
                                    versionCommand.Parameters.AddWithValue("@languageid", dr["languageid"]);
                                    try
                                    {
                                        versionCommand.ExecuteNonQuery();
                                    }
                                    catch (Exception tff)
                                    {
                                        // A row that fails to insert is logged and skipped, and
                                        // the remaining rows still import.
                                        Console.WriteLine(tff.Message);
                                    }
                                    versionCommand.Parameters.Clear();
                                }
                                trTable = new DataTable();
                                adap = new OleDbDataAdapter("SELECT * from languages", Firmlan);
                                adap.Fill(trTable);
                                adap.Dispose();
                                if (trTable.Rows.Count > 0)
                                {
                                    versionCommand.CommandText = "DELETE from languages";
                                    versionCommand.ExecuteNonQuery();
                                    versionCommand.Parameters.Clear();
                                }

                                foreach (DataRow dr in trTable.Rows)
                                {
                                    // Every imported language is stored with uni set to false.
                                    versionCommand.CommandText = "INSERT INTO languages([languageid],[language],[uni]) VALUES (@languageid,@language,false)";
                                    versionCommand.Parameters.AddWithValue("@languageid", dr["languageid"]);
                                    versionCommand.Parameters.AddWithValue("@language", dr["language"]);
                                    try
                                    {
                                    versionCommand.ExecuteNonQuery();
                                    }
                                    catch
                                    { }
                                    versionCommand.Parameters.Clear();
                                }
                                Firmlan.Close();
                                Firmlan.Dispose();
                                // Deletion is retried while it throws. Each attempt first waits
                                // 500 ms and bt counts attempts 1 to 4, so after the fourth
                                // failure the loop gives up and leaves the file, spending about
                                // two seconds at most.
                                Byte bt = 0;
                                while (true)
                                {
                                    bt++;
                                    System.Threading.Thread.Sleep(500);
                                    try
                                    {
                                        File.Delete(Path.Combine(Application.StartupPath, "firmlan.fdl"));
                                        break;
                                    }
                                    catch
                                    {
                                        if (bt < 4)
                                        {
                                            continue;
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any error outside the inner catches, including a failed migration UPDATE or
                    // import query, reports the database as unusable.
                    return false;
                }
            }
            return true;
        }

        static bool encryptData()
        {
            return true;
        }
        /// <summary>
        /// Closes the shared connection; if globalClass.dbConn is null or Close throws, the error
        /// is caught and false is returned.
        /// </summary>
        public static bool closedata(string package)
        {
            try
            {
                globalClass.dbConn.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
