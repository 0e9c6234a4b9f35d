using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using MIVEFEN.GoogleDriveAccess;
using StandIn;
using Xunit;

public class DownloadsAndNotificationsTests
{
    private const string RaterConfig = "{\"apprater_config_id\": \"local\", \"apprater_cond_gamesession\": \"1\", " +
        "\"apprater_cond_game_counter\": \"1\", \"apprater_cond_minimum_game_balance\": \"1\", " +
        "\"apprater_cond_minimum_win_in_row\": \"1\", \"apprater_trigger\": \"show_apprater_1\", \"apprater_enabled\": \"true\", " +
        "\"apprater_config_url\": \"http://127.0.0.1:47311/apprater/config.json\", \"apprater_link\": \"http://127.0.0.1/apprater/review\"}";

    [Fact]
    public void RaterWindow_OpensOnceTheDownloadedConditionsAreMet_AndKeepsTheAnswer()
    {
        string save = PlayerSession.NewSaveFolder();
        string output;
        using (LocalServer server = LocalServer.Start("http://127.0.0.1:47311/apprater/", request => RaterConfig)) {
            output = PlayerSession.Run(save, PlayerMoves.Join(PlayerMoves.BuyStreetFox,
                "press MapPane ForceSelect RaceZone", "press MapPane RaceAction", PlayerMoves.DriveWell,
                "press RaceControl ContinueAction", "wait 2", "show", "press RaterWindow HighAction", "quit"));
            Assert.Contains("/apprater/config.json", server.Requests);
        }
        string next = PlayerSession.Run(save, PlayerMoves.Join("press MapPane ForceSelect RaceZone", "press MapPane RaceAction",
            PlayerMoves.DriveWell, "press RaceControl ContinueAction", "wait 2", "show", "quit"));

        Assert.Contains("Window RaterWindow", output);
        Assert.Contains("OpenURL: http://127.0.0.1/apprater/review", output);
        Assert.DoesNotContain("RaterWindow", next);
        Assert.DoesNotContain("error", output + next);
    }

    [Fact]
    public void RewardedVideo_PaysTheFreeFuel()
    {
        string save = PlayerSession.NewSaveFolder();

        string output = PlayerSession.Run(save, "press MenuControl ShowMechanic Fuel", "wait 1",
            "press MechanicPane WatchAction", "wait 1", "show", "quit");

        Assert.Contains("fuelDisplay/countDisplay=11", output);
        Assert.DoesNotContain("error", output);
    }

    [Fact]
    public void PausingTheGame_SchedulesTheReminderNotification()
    {
        UseNewDataFolder();
        Player.RegisterScenes();
        Host.LoadScene(Player.MenuScene);
        Host.RunFrames(10, Player.FrameSeconds);

        Host.Pause(true);

        // Among the notifications scheduled (the daily reward's too) is the reminder.
        Assert.Contains(Host.AndroidCalls, c => c.Contains("._scheduleNotification(")
            && c.Contains("title=Your car misses you!") && c.Contains("iconName=not_7days"));
        Host.Reset();
    }

    [Fact]
    public void DownloadedTsv_IsCached_AndReadBackOnceTheServerIsGone()
    {
        string folder = UseNewDataFolder();
        // The access token an earlier session got is kept until it expires.
        new MIVEFEN.GoogleDriveAccess.AccessTokenInfo("local-token", DateTime.Now.AddHours(1)).SaveToPrefs();
        string tsv = "Upgrade map\t\t\ncar\ttier\tpower\n1\t1\t215\n2\t1\t240";
        string auth = null, error = null;
        bool done = false;

        using (LocalServer.Start("http://127.0.0.1:47312/spreadsheets/", request => {
            auth = request.Headers["Authorization"];
            return tsv;
        })) {
            TSVManager.Instance.DownloadTSV("upgradeMap", () => done = true, reason => error = reason);
            Player.Wait(1);
        }
        Host.Reset();

        TSVData data = TSVManager.Instance.LoadTSV("upgradeMap");

        Assert.True(done, error);
        Assert.Equal("Bearer local-token", auth);
        Assert.True(File.Exists(Path.Combine(folder, "MIVEFEN/GoogleDriveAccess/TSV/upgradeMap.txt")));
        Assert.Equal("240", data.FindRow(row => row["car"] == "2")["power"]);
        Host.Reset();
    }

    [Fact]
    public void TsvSheet_WithAShortRowAndAFinalNewline_IsRead()
    {
        TSVData data = TSVData.GetDataFromTSVText("Upgrade map\t\t\ncar\ttier\tpower\n1\t1\n2\t1\t240\n", 2);

        Assert.Equal("", data.FindRow(row => row["car"] == "1")["power"]);
        Assert.Equal("240", data.FindRow(row => row["car"] == "2")["power"]);
    }

    private static string UseNewDataFolder()
    {
        string folder = PlayerSession.NewSaveFolder();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        Host.Reset();
        return folder;
    }
}

public sealed class LocalServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Func<HttpListenerRequest, string> answer;
    public readonly System.Collections.Generic.List<string> Requests = new System.Collections.Generic.List<string>();

    private LocalServer(string prefix, Func<HttpListenerRequest, string> answer)
    {
        this.answer = answer;
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(Serve);
    }

    public static LocalServer Start(string prefix, Func<HttpListenerRequest, string> answer)
    {
        return new LocalServer(prefix, answer);
    }

    private async Task Serve()
    {
        while (listener.IsListening) {
            HttpListenerContext context;
            try {
                context = await listener.GetContextAsync();
            } catch (Exception) {
                return;
            }
            lock (Requests)
                Requests.Add(context.Request.Url.AbsolutePath);
            byte[] body = Encoding.UTF8.GetBytes(answer(context.Request));
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Stop();
        listener.Close();
    }
}
