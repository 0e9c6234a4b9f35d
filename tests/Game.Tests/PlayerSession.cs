using System;
using System.Diagnostics;
using System.IO;

// Starts the game as a player does (the Player program, a fresh process on its own save folder) and feeds it commands.
public static class PlayerSession
{
    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // What the Player printed, its error lines included.
    public static string Run(string saveFolder, params string[] commands)
    {
        return RunInLanguage(saveFolder, null, commands);
    }

    // As above, on a device whose language is the one named (e.g. German).
    public static string RunInLanguage(string saveFolder, string systemLanguage, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll")) {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            WorkingDirectory = AppContext.BaseDirectory
        };
        start.Environment["UNITY_PERSISTENT_DATA_PATH"] = saveFolder;
        if (systemLanguage != null)
            start.Environment["UNITY_SYSTEM_LANGUAGE"] = systemLanguage;
        using (Process player = Process.Start(start)) {
            var errors = player.StandardError.ReadToEndAsync();
            foreach (string command in commands)
                player.StandardInput.WriteLine(command);
            player.StandardInput.Close();
            string output = player.StandardOutput.ReadToEnd();
            if (!player.WaitForExit(120000))
                player.Kill();
            return output + errors.Result;
        }
    }
}
