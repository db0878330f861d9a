using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// Plays the example (the game as its host starts it) in a process of its own, with its own data folder.
public sealed class Game : IDisposable
{
    // a server on this machine that answers every request: the proxy for "online"
    public static readonly int OnlinePort = Serve();
    public static readonly int ClosedPort = FreePort();

    public string DataPath { get; } = Directory.CreateTempSubdirectory("ski-data-").FullName;
    public bool Online = true;
    public string PlayerId;

    static int Serve()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                using var client = listener.AcceptTcpClient();
                var stream = client.GetStream();
                var buffer = new byte[4096];
                string request = "";
                while (!request.Contains("\r\n\r\n")) request += System.Text.Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer));
                stream.Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"));
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Starts the game, gives it the commands, quits it and returns all it printed.</summary>
    public string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = DataPath,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        start.Environment["http_proxy"] = "http://127.0.0.1:" + (Online ? OnlinePort : ClosedPort);
        start.Environment["PLAY_GAMES_PLAYER_ID"] = PlayerId;
        start.Environment["PLAY_GAMES_PLAYER_EMAIL"] = PlayerId == null ? null : PlayerId + "@mail.example";
        using var process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        if (!process.WaitForExit(60000)) process.Kill();
        return output;
    }

    public void Dispose() => Directory.Delete(DataPath, true);

    /// <summary>The output's lines that start with the prefix, without it.</summary>
    public static string[] Lines(string output, string prefix) =>
        output.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.StartsWith(prefix)).Select(l => l.Substring(prefix.Length)).ToArray();

    /// <summary>What each "show" printed, in order.</summary>
    public static string[] Shows(string output) => output.Split("screen:\n").Skip(1).ToArray();

    /// <summary>The last "show" line that starts with the prefix, without it.</summary>
    public static string Last(string output, string prefix) => Lines(output, prefix).LastOrDefault();

    /// <summary>The player's x and y from the last "show".</summary>
    public static (float x, float y) Position(string output)
    {
        string at = Last(output, "player: ").Split(" at (")[1].Split(')')[0];
        var parts = at.Split(", ").Select(float.Parse).ToArray();
        return (parts[0], parts[1]);
    }
}
