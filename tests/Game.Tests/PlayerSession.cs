/*
 * Starts the game program as a separate dotnet process, feeds it a script of text commands on
 * standard input and returns everything it printed, so tests can drive the real game and check its
 * output. Every run is pointed at a save folder through UNITY_PERSISTENT_DATA_PATH. Two runs on
 * the same folder see each other's saved progress. A run can also set a system language, a
 * starting scene and a copied data folder. All public entry points end in Start.
 */
using System;
using System.Diagnostics;
using System.IO;

public static class PlayerSession
{
    public static string NewSaveFolder()
    {
        // A fresh GUID folder under the temp path keeps each test's save apart from every other
        // test and run.
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static string Run(string saveFolder, params string[] commands)
    {
        return RunInLanguage(saveFolder, null, commands);
    }

    public static string RunInLanguage(string saveFolder, string systemLanguage, params string[] commands)
    {
        return Start(saveFolder, systemLanguage, null, null, commands);
    }

    public static string NewDataFolder()
    {
        string folder = NewSaveFolder();
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Copies the whole Resources tree, keeping relative paths, so a test can change its copy
        // without touching the program's own files.
        foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories)) {
            string copy = Path.Combine(folder, "Resources", Path.GetRelativePath(resources, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        return folder;
    }

    // As Run, from the scene named (null: the menu) on the data folder given (null: the program's own).
    public static string RunScene(string saveFolder, string scene, string dataFolder, params string[] commands)
    {
        return Start(saveFolder, null, scene, dataFolder, commands);
    }

    private static string Start(string saveFolder, string language, string scene, string dataFolder, string[] commands)
    {
        string program = Path.Combine(AppContext.BaseDirectory, "Player.dll");
        // The scene name, when given, is passed as the program's only command-line argument.
        var start = new ProcessStartInfo("dotnet", scene == null ? program : program + " " + scene) {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory
        };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = saveFolder;
        if (language != null)
            start.Environment["UNITY_SYSTEM_LANGUAGE"] = language;
        if (dataFolder != null)
            start.Environment["UNITY_DATA_PATH"] = dataFolder;
        using (Process player = Process.Start(start)) {
            // Reading stderr asynchronously while stdout is read to its end keeps either pipe from
            // filling up and blocking the child process.
            var errors = player.StandardError.ReadToEndAsync();
            foreach (string command in commands)
                player.StandardInput.WriteLine(command);
            // Closing stdin marks the end of the script, so the program sees no further commands
            // after the last one.
            player.StandardInput.Close();
            string output = player.StandardOutput.ReadToEnd();
            // ReadToEnd returns once stdout closes; the process is then given up to 120 000 ms to
            // exit before it is killed.
            if (!player.WaitForExit(120000))
                player.Kill();
            // Stderr is appended to stdout, so a test checking for "error" sees both streams.
            return output + errors.Result;
        }
    }
}
