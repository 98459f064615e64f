/*
 * Holds the update form's shared state as static fields, plus a static helper class for database,
 * proxy and translation work. getDataTableSql runs an OleDb command into a DataTable, and
 * popRadCombo uses it to refill a dropdown. getProxy builds a WebProxy from the proxysettings
 * table through the shared dbConn and falls back to the system default proxy. getTrans looks text
 * up in the framedata entry of the translations dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;
using System.Data.OleDb;
using Telerik.WinControls.UI;
using Telerik.WinControls.Elements;
using Telerik.WinControls;
using Telerik.WinControls.UI.Data;
using System.Management;
using Telerik.WinControls.Primitives;
using ICSharpCode.SharpZipLib.Core;
using System.Security.Cryptography;
using System.Management.Instrumentation;
using Telerik.WinControls.Styles;

namespace FirmwareUpdate
{
    /// <summary>
    /// Plain data holder with three string properties that pair a command with a value before and
    /// after.
    /// </summary>
    public class NoBreathDateInfo
    {
        public string command { get; set; }
        public string prevalue { get; set; }
        public string postvalue { get; set; }
    }

    public partial class firmwareUpdate : Telerik.WinControls.UI.RadForm
    {
        public delegate void myDelegate();
        public delegate void myDelegate2(object valin);
        public delegate void myDelegate3(string p);
        public delegate void myDelegate4(bool p);
        public delegate void myDelegate5(string re, bool noError, string add);
        public delegate void myDelegateDebug(string p);

        /// <summary>
        /// These fields are static, so their values are shared by every instance of the form for
        /// the life of the process.
        /// </summary>
        public static string binVersion = "";
        public static string dfuVersion = "";
        public static string filebinVersion = "";
        public static string filedfuVersion = "";
        public static List<String> stages = new List<string>();
        public static string stageOn = "";
        public static Dictionary<string, string> firmwareFiles = new Dictionary<string, string>();
        public static bool doBinOverride = false;
        public static string imgprefix = "_micro";
        public static bool isNoBreath = false;
        public static bool inBootMode = false;
        public static bool noBreathOnly = false;
        public static bool doingUpdate = false;
        public static bool doneBinNeedDfu = false;
        public static bool waitingForBootMode = false;
        public static int notimes = 0;
        public static string whichone = "";
        public static string lastDevName = "";
        public static bool ignoreme = false;
        public static bool isNoBreathGD = false;
        public static bool doneDateCheck = false;
        public static bool showingFwUpdate = false;
        public static string lastDeviceUsed = "";
        public static Dictionary<string, float> firmwareAvailable = new Dictionary<string, float>();
        public static string statusin = "";
        public static string nobreathsecond = "";

    }

    public static class globalClass
    {
        /// <summary>
        /// Shared connection used by getProxy; getDataTableSql instead uses whatever connection the
        /// passed command carries.
        /// </summary>
        public static OleDbConnection dbConn = null;
        public static DataTable translation = new DataTable();
        public static string serverAdd = "http://updates.vendor.example";
        public static Byte doneFirmwareCheck = 0;
        public static Byte doneUpdateCheck = 0;
        public static string updateFile = "";
        public static DataTable getDataTableSql(OleDbCommand sq)
        {
            // Any failure, such as a null or broken connection or bad SQL, yields null rather than
            // an empty table, so callers must check for null.
            DataTable dtInitializingTable = new DataTable();
            try
            {
                OleDbDataAdapter daTableDataAdapter = new OleDbDataAdapter(sq);
                daTableDataAdapter.Fill(dtInitializingTable);
                daTableDataAdapter.Dispose();
                return dtInitializingTable;
            }
            catch (Exception ee)
            {
                return null;
            }
        }
        /// <summary>
        /// Rebuilds the list from scratch. Each item's value is column 0, and its text is column 1
        /// when the query returns more than one column, otherwise column 0 again.
        /// </summary>
        public static void popRadCombo(OleDbCommand sql, ref RadDropDownList combo, bool addto = false, string selectedVal = null
            , bool blankRow = true, bool selectFirst = false)
        {
            DataTable query = globalClass.getDataTableSql(sql);

            // rowct is the index of the last item added; it starts at -1 so the first Add brings
            // it to 0.
            int rowct = -1;
            combo.Items.Clear();

            if (blankRow)
            {
                combo.Items.Add(new RadListDataItem("", ""));
                rowct += 1;
                // With selectFirst and no selectedVal, each fixed item and then the first data row
                // reassigns the selection, so the last of these wins; with a blank row, an Add New
                // row and three data rows, frerows is 1 and index 2 ends up selected.
                if (selectedVal == null && selectFirst)
                    combo.SelectedIndex = rowct;
            }

            if (addto)
            {
                combo.Items.Add(new RadListDataItem("<Add New>", "-1"));
                rowct += 1;
                if (selectedVal == null && selectFirst)
                    combo.SelectedIndex = rowct;
            }
            // frerows counts the fixed leading items, so the first data row can be recognised as
            // frerows + 1.
            int frerows = rowct;
            // A failed query returns null, which leaves only the fixed leading items.
            if (query != null && query.Rows.Count > 0)
            {
                foreach (DataRow dr in query.Rows)
                {
                    // Rows whose first column is null are skipped and do not advance rowct, so
                    // rowct stays equal to the list index.
                    if (dr[0] != DBNull.Value)
                    {
                        string val = dr[0].ToString();
                        string txt = "";
                        if (query.Columns.Count == 1)
                        {
                            txt = dr[0].ToString();
                        }
                        else
                        {
                            txt = dr[1].ToString();
                        }
                        rowct += 1;
                        combo.Items.Add(new RadListDataItem(txt, val));
                        if (selectedVal != null)
                        {
                            // The match on the value column is case-insensitive; if several rows
                            // match, the last one wins because each match reassigns SelectedIndex.
                            if (dr[0].ToString().ToLower() == selectedVal.ToLower())
                            {
                                combo.SelectedIndex = rowct;
                            }
                        }
                        else
                        {
                            if (selectFirst && rowct == frerows + 1)
                            {
                                combo.SelectedIndex = rowct;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads the first proxysettings row. Column 0 turns the proxy on, column 1 picks the
        /// system default over the fixed address in column 2 and port in column 3, and column 4
        /// adds credentials from columns 5 and 6.
        /// </summary>
        public static WebProxy getProxy()
        {
            OleDbDataAdapter daAdp = new OleDbDataAdapter();
            DataSet ds = new DataSet();
            OleDbCommand sqlSel = new OleDbCommand("SELECT proxysettings.[useproxy], proxysettings.[autoproxy], proxysettings.[address], proxysettings.[portno], proxysettings.[authentication], proxysettings.[username], proxysettings.[password] from proxysettings", dbConn);
            daAdp.SelectCommand = sqlSel;
            try
            {
                // Fill opens a closed connection itself; a null dbConn or a missing table throws
                // here, and the catch returns the default proxy.
                daAdp.Fill(ds);
            }
            catch (Exception e)
            {
                ds.Dispose(); daAdp.Dispose(); sqlSel.Dispose();
                return WebProxy.GetDefaultProxy();
            }
            DataRow r;
            try
            {
                // An empty table means there are no saved settings, so the default proxy is used.
                r = ds.Tables[0].Rows[0];
            }
            catch
            {
                return WebProxy.GetDefaultProxy();
            }

            // The casts expect non-null boolean columns; a DBNull there throws out of this method.
            if ((bool)r[0] == true)
            {
                WebProxy myProxy = new WebProxy();
                if ((bool)r[1] == true)
                {
                    myProxy = WebProxy.GetDefaultProxy();
                    if ((bool)r[4] == true)
                    {
                        string dom = "";
                        NetworkCredential myNetworkCredential = null;
                        if (dom != "")
                        {
                            myNetworkCredential = new NetworkCredential(r[5].ToString(), r[6].ToString(), dom);
                        }
                        else
                        {
                            myNetworkCredential = new NetworkCredential(r[5].ToString(), r[6].ToString());
                        }
                        myProxy.Credentials = myNetworkCredential;
                    }
                }
                else
                {
                    // Convert.ToInt32 accepts a numeric or numeric-text port, so 8080 stored
                    // either way gives a proxy on that host at port 8080.
                    myProxy = new WebProxy(r[2].ToString(), Convert.ToInt32(r[3]));
                    if ((bool)r[4] == true)
                    {
                        string dom = "";
                        NetworkCredential myNetworkCredential = null;
                        if (dom != "")
                        {
                            myNetworkCredential = new NetworkCredential(r[5].ToString(), r[6].ToString(), dom);
                        }
                        else
                        {
                            myNetworkCredential = new NetworkCredential(r[5].ToString(), r[6].ToString());
                        }
                        myProxy.Credentials = myNetworkCredential;
                    }
                }
                return myProxy;
            }

            // When the proxy flag is off, the system default is returned, as on every failure
            // path.
            return WebProxy.GetDefaultProxy();
        }


        /// <summary>
        /// Returns the translation column of the first framedata row whose english column equals
        /// origtext. If the table is missing, the filter fails or no row matches, the original text
        /// comes back unchanged.
        /// </summary>
        public static string getTrans(string origtext)
        {
            try
            {
                DataView filteredView = new DataView(translations["framedata"]);
                // Single quotes are doubled to escape them inside the RowFilter expression, so
                // it's is written as it''s.
                filteredView.RowFilter = "english = '" + origtext.Replace("'", "''") + "'";
                if (filteredView.Count >= 1)
                {
                    return filteredView[0]["translation"].ToString();
                }
                else
                {
                    return origtext;
                }
            }
            catch
            {
                return origtext;
            }
        }
        /// <summary>
        /// Keyed by table name; getTrans reads only the framedata entry.
        /// </summary>
        public static Dictionary<string, DataTable> translations = new Dictionary<string, DataTable>();
    }
}
