using System.Diagnostics;
using System.Reflection;

/// <summary>
/// Runs the built program with a command script, its own GAME_DATA_DIR and its own copy of the
/// server's replies, and gives back what it printed.
/// </summary>
public sealed class Game : IDisposable
{
    static readonly string Root = typeof(Scenes).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(m => m.Key == "CheckoutRoot").Value;
    readonly string dir = Path.Combine(Path.GetTempPath(), "dramelio-test-" + Guid.NewGuid().ToString("N"));
    public string DataDir => Path.Combine(dir, "data");
    public string ServerDir => Path.Combine(dir, "server");
    public string Account;

    public Game()
    {
        Directory.CreateDirectory(DataDir);
        foreach (string file in Directory.GetFiles(Path.Combine(Root, "stubs", "server"), "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(ServerDir, Path.GetRelativePath(Path.Combine(Root, "stubs", "server"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
    }

    /// <summary>Replaces the server's reply for that path.</summary>
    public Game Reply(string path, string json)
    {
        File.WriteAllText(Path.Combine(ServerDir, path), json);
        return this;
    }

    /// <summary>Takes the server off line.</summary>
    public Game Offline()
    {
        Directory.Delete(ServerDir, true);
        return this;
    }

    public string Run(string commands, string scene = null)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll") + (scene == null ? "" : " " + scene))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        start.Environment["GAME_DATA_DIR"] = DataDir;
        start.Environment["GAME_SERVER_DIR"] = ServerDir;
        start.Environment.Remove("PLAY_GAMES_ACCOUNT");
        if (Account != null) start.Environment["PLAY_GAMES_ACCOUNT"] = Account;
        using (Process p = Process.Start(start))
        {
            p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            p.StandardInput.Close();
            Task<string> err = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(120000), "the program did not end");
            Assert.True(err.Result == "", err.Result);
            return output;
        }
    }

    /// <summary>What each show printed, after the text before the first one.</summary>
    public static string[] Shows(string output) { return output.Split("> show "); }

    /// <summary>The saved PlayerPrefs file.</summary>
    public string Prefs() { return File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json")); }

    /// <summary>The first line that show printed for that object, trimmed.</summary>
    public static string Line(string output, string name)
    {
        return output.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " ") || l == name) ?? "";
    }

    public void Dispose()
    {
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }
}
