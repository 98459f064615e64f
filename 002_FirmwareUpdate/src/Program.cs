/*
 * Entry point of the firmware updater, which keeps shared settings in public static fields and
 * then runs the firmwareUpdate form. When at least two command-line arguments are given, the first
 * is taken as the firmware file path and the second as the launching program's path, and the tool
 * stops running standalone. A launcher path naming the recovery tool also sets skipFWCheck and
 * switches the title suffix to recovery mode.
 */
using System;
using System.Windows.Forms;

namespace FirmwareUpdate
{
    static class Program
    {
        public static string firmwareFile = "";
        public static string frameworkExe = "";
        public static bool skipFWCheck = false;
        public static string additionalTitle = " (Elvavik Internal Use)";
        public static string specialRelease = " (debug)";
        public static bool standalone = true;
        public static bool isEZ = false;
        public static string emailGiCommand = "nobreathgi@vendor.example";

        public static string adultKFactor = "1.07";
        public static string childKFactor = "1.10";
        public static string origAdultKFactor = "11";
        public static string origChildKFactor = "12";
        public static string origAdultKFactorFW = "1.1";
        public static string origChildKFactorFW = "1.2";

        public static float gasLowerLimit = 100;
        public static float gasHigherLimit = 300;
        public static float spanLowerLimit = 500;
        public static float spanHigherLimit = 1500;

        public static bool doKFactor = true;
        public static bool doDebug = false;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // A single argument is ignored, because both paths are needed; the app then stays
            // standalone with empty paths.
            if (args.Length > 1)
            {
                firmwareFile = args[0].Trim();
                frameworkExe = args[1].Trim();
                // The match is case-insensitive and can fall anywhere in the path, so
                // C:\Tools\RecoveryTool.exe lowers to a string containing recoverytool.exe and
                // selects recovery mode.
                if (frameworkExe.ToLower().Contains("recoverytool.exe"))
                {
                    skipFWCheck = true;
                    additionalTitle = " (Recovery Mode)";
                }
                standalone = false;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new firmwareUpdate());
        }
    }
}
