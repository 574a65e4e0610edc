using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using com.mitevel.games;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;
using static Program;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    readonly StringWriter log = new StringWriter();
    TcpListener server;

    public GameTests()
    {
        Application.persistentDataPath = folder;
        Console.SetOut(log);
        BuildScene();
    }

    public void Dispose() => server?.Stop();

    static bool Shown(Component component) => component.gameObject.activeSelf;

    // Puzzles 1 to count, as the server sends them and as LoadingMenu stores them.
    static string Puzzles(int count) => "[" + string.Join(",", Enumerable.Range(1, count).Select(id => "{\"PuzzleID\": " + id + ", \"PuzzleGame\": \"" + id + "+1\"}")) + "]";
    static string Stored(int count) => string.Join(",", Enumerable.Range(1, count).Select(id => id + ":" + id + "+1"));
    string Stored() => Query("SELECT PuzzleID || ':' || PuzzleGame FROM Puzzles ORDER BY PuzzleID");

    void Serve(string puzzles, int port = 0)
    {
        File.WriteAllText(folder + "/puzzles.json", puzzles);
        server = PuzzleServer.Start(port, folder + "/puzzles.json");
        WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
    }

    string Query(string sql, params object[] values)
    {
        using (var dbconn = new SqliteConnection("URI=file:" + folder + "/db.db"))
        {
            dbconn.Open();
            var cmd = new SqliteCommand(sql, dbconn);
            for (var i = 0; i < values.Length; i++)
            {
                cmd.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
            }
            var rows = new List<object>();
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read()) rows.Add(reader[0]);
            }
            return string.Join(",", rows);
        }
    }

    [Fact]
    public void LaterLaunchFillsTheBarAndStartsTheMusic()
    {
        File.WriteAllText(folder + "/db.db", "");
        PlayFrames(90);
        Assert.Equal(1, menu.loadingBar.fillAmount, 4);
        Assert.True(music.isPlaying);
        Assert.False(Shown(menu));
        Assert.DoesNotContain("pid", log.ToString());
    }

    [Fact]
    public void FirstLaunchCreatesTheTablesAndStoresEveryPuzzle()
    {
        Serve(Puzzles(150));
        Singleton.Instance.GameFlag = 7;
        PlayFrames(5);
        Assert.Equal("PuzzleStates,Puzzles", Query("SELECT name FROM sqlite_master WHERE name LIKE 'Puzzle%' ORDER BY name"));
        Assert.Equal(Stored(150), Stored());
        Assert.Contains("getDataMath test=11&flag=7&pid=0", log.ToString());
        Assert.True(music.isPlaying);
        Assert.False(Shown(menu));
        Assert.False(Shown(menu.progressBar));
    }

    [Fact]
    public void NoNetworkOrAServerErrorOffersTryAgainWhichThenStoresThePuzzles()
    {
        Serve("[]");
        server.Stop();
        PlayFrames(5);
        Assert.Equal("please connect to ineternet to get puzzle!", menu.progressText.text);
        Assert.True(Shown(menu.tryAgain));

        Serve("", ((IPEndPoint)server.LocalEndpoint).Port);
        menu.TryAgainClick();
        PlayFrames(5);
        Assert.Equal("please connect to ineternet to get puzzle!", menu.progressText.text);
        Assert.True(Shown(menu.tryAgain));
        Assert.False(Shown(menu.progressBar));

        File.WriteAllText(folder + "/puzzles.json", Puzzles(2));
        menu.TryAgainClick();
        PlayFrames(5);
        Assert.Equal(Stored(2), Stored());
        Assert.False(Shown(menu));
    }

    [Fact]
    public void NothingNewOffersTryAgain()
    {
        Serve("[]");
        PlayFrames(5);
        Assert.Equal("no more puzzle right now, please try again later!", menu.progressText.text);
        Assert.True(Shown(menu.tryAgain));
        Assert.True(Shown(menu));
    }

    // After a first launch with puzzles 1 to 3, the server holds 1 to 5; as the game's screens
    // do, the hidden menu is shown again and asks for more.
    void GetMoreData(bool refresh, Action beforeAsking)
    {
        Serve(Puzzles(3));
        PlayFrames(5);
        File.WriteAllText(folder + "/puzzles.json", Puzzles(5));
        beforeAsking();
        menu.gameObject.SetActive(true);
        menu.GetMoreData(refresh);
        PlayFrames(5);
        Assert.Contains("&pid=3", log.ToString());
        Assert.Equal(Stored(5), Stored());
        Assert.False(Shown(menu));
    }

    [Fact]
    public void GetMoreDataStoresTheNewPuzzlesAndStartsTheMusic()
    {
        GetMoreData(false, music.Stop);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void GetMoreDataWithRefreshRestartsTheLastGameOnItsFirstUnsolvedPuzzle()
    {
        Singleton.Instance.LastGamePlay = 2;
        // Puzzle 1 is solved in game 2, puzzle 2 only in game 3.
        GetMoreData(true, () => Query("INSERT INTO PuzzleStates (PuzzleID, PuzzleType, PuzzleState) VALUES (@p0, @p1, @p0), (@p1, @p2, @p0)", 1, 2, 3));
        Assert.Equal(2, GameManager.instance.currentPuzzleId);
        Assert.Equal("2+1", GameManager.instance.currentPuzzle);
    }

    [Fact]
    public void GEAnimPlaysTheInOutAndIdleSteps()
    {
        var transform = panel.transform;
        var group = panel.GetComponent<CanvasGroup>();
        Func<string> pose = () => transform.localPosition + " " + transform.localEulerAngles + " " + transform.localScale + " " + group.alpha;
        panel.Anim_In_Move(); panel.Anim_In_Rotate(); panel.Anim_In_Scale(); panel.Anim_In_Fade();
        PlayFrames(35);
        Assert.Equal("(0, 0, 0) (0, 0, 0) (1, 1, 1) 1", pose());

        panel.Anim_Out_Move(); panel.Anim_Out_Rotate(); panel.Anim_Out_Scale(); panel.Anim_Out_Fade();
        PlayFrames(35);
        Assert.Equal("(0, -100, 0) (0, 0, 90) (0, 0, 0) 0", pose());

        panel.Anim_In_Scale();
        PlayFrames(35);
        panel.Anim_Idle_ScaleLoop(1);
        PlayFrames(50);
        Assert.Equal("(1, 1, 1)", transform.localScale.ToString());
        PlayFrames(20);
        Assert.NotEqual("(1, 1, 1)", transform.localScale.ToString());
        panel.Anim_Idle_StopScaleLoop();
        Assert.Equal("(1, 1, 1)", transform.localScale.ToString());
    }
}
