using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(MaxParallelThreads = 4)]

// Tests that share this process's engine and settings run one at a time.
[CollectionDefinition("in-process", DisableParallelization = true)]
public class InProcessCollection { }

// The example's host and scene in this process, with a data folder of its own and no internet
// (derived test classes belong to the "in-process" collection).
public abstract class InProcessGame : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("ski-data-").FullName;
    protected readonly Host host = new Host();

    protected InProcessGame(params string[] commands)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Game.ClosedPort);
        GameManager.currentGameState = GameStates.FIRST_TIME_PLAYING; // as in a new process
        host.Start();
        foreach (string command in commands) host.Run(command);
    }

    public void Dispose()
    {
        host.Run("quit");
        Directory.Delete(folder, true);
    }
}
