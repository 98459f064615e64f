// Stand-in for the updater PrinotraUpdate.exe, which the firmware tool starts as
// PrinotraUpdate.exe "<downloaded update>" <program exe> <kind> "<extra>" and then exits. It installs nothing: it
// records what it was given and what it would install in PrinotraUpdate.log beside itself.
using System;
using System.IO;

public static class PrinotraUpdate
{
    public static void Main(string[] args)
    {
        string file = args.Length > 0 ? args[0] : "";
        string log = "[" + DateTime.Now.ToString("s") + "] given: " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")) + Environment.NewLine
            + (File.Exists(file)
                ? "would install " + file + " (" + new FileInfo(file).Length + " bytes) as " + (args.Length > 1 ? args[1] : "?") + " (" + (args.Length > 2 ? args[2] : "") + ")"
                : "update file not found: " + file) + Environment.NewLine;
        // The tool names this program as StartupPath + "\\PrinotraUpdate.exe".
        File.AppendAllText(Path.Combine(Path.GetDirectoryName(typeof(PrinotraUpdate).Assembly.Location.Replace('\\', '/')), "PrinotraUpdate.log"), log);
        Console.Write(log);
    }
}
