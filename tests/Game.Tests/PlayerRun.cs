extern alias server;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// One run as a user makes it: the server stand-in (in this process, on free ports) and the player stand-in (its own
// process, so the game's static singletons start fresh), signed in as its own account, driven by typed commands.
[CollectionDefinition("Player", DisableParallelization = true)]
public class PlayerCollection { }

public sealed class PlayerRun : IDisposable
{
    public readonly server::GameServer.Server Server;
    readonly int httpPort;
    readonly bool ownServer;
    /// <summary>
    /// A separate temporary directory per run keeps runs' data and saved data apart.
    /// </summary>
    readonly string data = Path.Combine(Path.GetTempPath(), "PlayerRun" + Guid.NewGuid().ToString("N"));
    readonly StringBuilder output = new StringBuilder();
    Process process;

    public PlayerRun(string account, params string[] gmAccounts)
    {
        Server = new server::GameServer.Server();
        // GM accounts are added before the server starts.
        foreach (string gm in gmAccounts) Server.GmAccounts.Add(gm);
        Server.Start(0);
        httpPort = FreePort();
        new server::GameServer.Web(Server).Start(httpPort);
        // Only the run that made the server stops it on Dispose.
        ownServer = true;
        CopyData(account);
    }

    // Another player on the same server (its own process, data and saved data).
    public PlayerRun(string account, PlayerRun first)
    {
        // This run shares the first run's server and port and leaves ownServer false, so its
        // Dispose does not stop that server.
        Server = first.Server;
        httpPort = first.httpPort;
        CopyData(account);
    }

    void CopyData(string account)
    {
        // Five levels up from the test output to the repository's src/StreamingAssets.
        string source = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../src/StreamingAssets"));
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        string settings = Path.Combine(data, "settings.txt");
        // Points the player's copy of the settings at this run's web port and its own account.
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("127.0.0.1:12080", "127.0.0.1:" + httpPort)
            .Replace("sdk_account=player1", "sdk_account=" + account));
    }

    static int FreePort()
    {
        // Port 0 makes the OS choose a free port, which is read and then released for Web to use.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    // Starts the player (again, after a quit: the saved data stays).
    public void Start()
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        start.ArgumentList.Add(data);
        // The save directory lies inside data, so a quit and Start keep it; only Dispose deletes
        // it.
        start.ArgumentList.Add(Path.Combine(data, "save"));
        process = Process.Start(start);
        // Each command must reach the player as soon as it is written.
        process.StandardInput.AutoFlush = true;
        // A background thread so a read still blocked at the end does not keep the test host
        // alive.
        new Thread(ReadOutput) { IsBackground = true }.Start();
        WaitPrompt();
    }

    void ReadOutput()
    {
        int c;
        // Read one character at a time, so a prompt with no newline after it is seen at once.
        while ((c = process.StandardOutput.Read()) >= 0)
            lock (output)
            {
                output.Append((char)c);
                Monitor.PulseAll(output);
            }
        // A last pulse when the output ends, so a waiter can notice the exit.
        lock (output) Monitor.PulseAll(output);
    }

    // Waits for the player's "> " (its last command done) and returns what it printed since.
    string WaitPrompt()
    {
        lock (output)
        {
            // "> " counts only at the start of the output or right after a newline, so the same
            // text in the middle of a line is not taken for the prompt.
            while (!(output.Length >= 2 && output[output.Length - 2] == '>' && output[output.Length - 1] == ' '
                     && (output.Length == 2 || output[output.Length - 3] == '\n')))
            {
                // Stops waiting once the player has exited and all its output has been read.
                if (process.HasExited && process.StandardOutput.EndOfStream) break;
                // The one-second timeout rechecks the exit even when no pulse comes.
                Monitor.Wait(output, 1000);
            }
            string text = output.ToString();
            // Cleared so the next command returns only its own output.
            output.Clear();
            return text;
        }
    }

    // Types one command and returns what the player printed.
    public string Do(string command)
    {
        process.StandardInput.WriteLine(command);
        return WaitPrompt();
    }

    // Runs frames until `ui` shows the text; returns that `ui` listing (fails after the given frames).
    public string Until(string text, int frames = 600)
    {
        string ui = "";
        // Checks every 15 frames; the default 600 allows 41 checks.
        for (int n = 0; n <= frames; n += 15)
        {
            ui = Do("ui");
            if (ui.Contains(text)) return ui;
            Do("frames 15");
        }
        Assert.Fail("not shown after " + frames + " frames: " + text + "\n" + ui);
        return ui;
    }

    public void Dispose()
    {
        if (process != null && !process.HasExited)
        {
            process.StandardInput.WriteLine("quit");
            // The player gets 5 seconds to quit before its process tree is killed.
            if (!process.WaitForExit(5000)) process.Kill(true);
        }
        if (ownServer) Server.Stop();
        // A directory still in use is left in place instead of failing the test.
        try { Directory.Delete(data, true); } catch (IOException) { }
    }
}
