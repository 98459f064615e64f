// Stand-in for the firmware tool's update server (globalClass.serverAdd), which can't be had here. It listens on
// 127.0.0.1 and is reached as the tool's proxy, so it answers requests for any host. It lists a folder of packages:
//   <dir>/firmware/<family>_Firmware_v<version>.<ext>  -> /getFirmware.cgi (devtype|fwversion|path), /firmware/<file>
//   <dir>/updates/<program>_v<major.minor>.<ext>       -> /getUpdates.cgi (name|major.minor|/updates/<file>),
//                                                          /getLatestVersions.cgi (name|major.minor)
// Records are joined by "&-:)", fields by "|". Usage: mono UpdateServer.exe <port> <dir>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class UpdateServer
{
    public static void Main(string[] args)
    {
        Serve(int.Parse(args[0]), args[1]);
        Console.WriteLine("update server on 127.0.0.1:" + args[0] + ", packages in " + Path.GetFullPath(args[1]));
        Thread.Sleep(Timeout.Infinite);
    }

    // Starts serving on a background thread; Stop() on the returned listener ends it.
    public static TcpListener Serve(int port, string dir)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        dir = Path.GetFullPath(dir);
        new Thread(() =>
        {
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                        string[] request = (reader.ReadLine() ?? "").Split(' ');
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        string status = "200 OK";
                        byte[] body = Answer(dir, request.Length > 1 ? request[1] : "/", ref status);
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/octet-stream\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\nProxy-Connection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                        Console.WriteLine(status + " " + request.ElementAtOrDefault(1));
                    }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
        return listener;
    }

    // A proxied request names the whole URL, a direct one only its path.
    private static byte[] Answer(string dir, string target, ref string status)
    {
        string path = Uri.UnescapeDataString(new Uri(new Uri("http://localhost/"), target).AbsolutePath);
        if (path == "/getFirmware.cgi")
            return Reply(dir, "firmware", (name, version, file) => name.Split('_')[0] + "|" + version + "|" + file);
        if (path == "/getUpdates.cgi")
            return Reply(dir, "updates", (name, version, file) => name + "|" + version + "|/updates/" + file);
        if (path == "/getLatestVersions.cgi")
            return Reply(dir, "updates", (name, version, file) => name + "|" + version);
        string local = Path.GetFullPath(Path.Combine(dir, path.TrimStart('/')));
        if (local.StartsWith(dir + Path.DirectorySeparatorChar) && File.Exists(local))
            return File.ReadAllBytes(local);
        status = "404 Not Found";
        return new byte[0];
    }

    // One record per package whose name ends in _v<version>, the name lower-cased.
    private static byte[] Reply(string dir, string folder, Func<string, string, string, string> record)
    {
        string sub = Path.Combine(dir, folder);
        string[] files = Directory.Exists(sub) ? Directory.GetFiles(sub).Select(Path.GetFileName).OrderBy(f => f).ToArray() : new string[0];
        return Encoding.ASCII.GetBytes(string.Join("&-:)", files
            .Select(f => new { f, stem = Path.GetFileNameWithoutExtension(f), v = Path.GetFileNameWithoutExtension(f).LastIndexOf("_v", StringComparison.OrdinalIgnoreCase) })
            .Where(p => p.v > 0)
            .Select(p => record(p.stem.Substring(0, p.v).ToLower(), p.stem.Substring(p.v + 2), p.f))));
    }
}
