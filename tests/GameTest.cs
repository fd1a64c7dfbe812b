using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state and the server's ports are global: the game's tests run one at a time.
[CollectionDefinition("game", DisableParallelization = true)]
public class GameCollection
{
}

/// <summary>
/// Runs the game as the player does: the server stand-in with replies.json, the player's scene
/// builder and commands, the real PomeloClient; frames run in simulated time.
/// </summary>
[Collection("game")]
public abstract class GameTest : IDisposable
{
    protected readonly GameServer.Server server;
    protected readonly Commands player;
    readonly StringWriter output = new StringWriter();
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter stderr = Console.Error;
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        Engine.Reset();
        PumpJackManager.socket?.disconnect();
        PumpJackManager.socket = null;
        PumpJackManager.afterLoginAction = null;
        // Reset drops the last lobby without OnDisable: its billing handlers would outlive it.
        PumpJackManager.googleIAP?.DeleteEvent();
        Config.USER = null;
        Config.SERVER_HOST = null;
        // The table's statics outlive a scene, as a fresh run's would not.
        GameManager.IS_FIRST_RAISE = GameManager.IS_ME_BETTED = GameManager.isDealerMenting = false;
        Facebook.Unity.FB.LogOut();
        File.Delete(prefs);
        AvoEx.EncryptPrefs.FilePath = prefs;
        // A test runs its frames on a pool thread, and the socket and the server need pool threads
        // too: with the pool's minimum of one a core, replies stalled for half a second at a time.
        System.Threading.ThreadPool.SetMinThreads(16, 16);
        server = GameServer.Server.Start();
        player = new Commands(server, false, output);
        Console.SetError(errors);
    }

    public virtual void Dispose()
    {
        Console.SetError(stderr);
        PumpJackManager.socket?.disconnect();
        Engine.Reset();
        File.Delete(prefs);
        // What the game threw inside a frame, or a command that failed, fails the test.
        Assert.False(errors.ToString().Contains("[engine]"), errors.ToString());
        Assert.False(output.ToString().Contains("error:"), output.ToString());
    }

    // Player commands, one a line.
    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            player.Run(line);
        }
    }

    // Runs frames until the condition holds; the socket answers in real time, so this fails after
    // 20 s of real time.
    protected void WaitUntil(Func<bool> condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
            player.Frame();
        }
    }

    protected static T Find<T>(int n = 0) where T : Component
    {
        return (T)Commands.Find(typeof(T).Name + "#" + n);
    }

    protected static bool Active<T>() where T : Component
    {
        try
        {
            return Find<T>() != null;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameObject Popup(string name)
    {
        return GameObject.Find("GroupPopup").transform.FindChild(name).gameObject;
    }

    protected static string PopupInfoText()
    {
        PopupInfo info = Popup("PopupInfo[40]").GetComponent<PopupInfo>();
        return info.labelTitle.text + " / " + info.labelConetext.text;
    }

    // The bodies of the frames the server received on a route.
    protected List<JsonNode> Sent(string route)
    {
        return server.Received.Select(f => JsonNode.Parse(f))
            .Where(f => (string)f["route"] == route).Select(f => f["body"]).ToList();
    }

    protected void StartGame()
    {
        Scenes.Load("Scene0_Loading");
        WaitUntil(() => Scene == "Scene0_Loading" && Find<LoadingManager>().objGroupTapToPlay.activeSelf);
    }

    protected void LoginAsGuest()
    {
        LoginWith("OnClickPlayGuest");
    }

    // Tap to play, then a button of the login popup, to the lobby.
    protected void LoginWith(string button)
    {
        StartGame();
        Run("tap LoadingManager.OnClickTapToPlay");
        WaitUntil(() => Active<PopupLogin>());
        Run("tap PopupLogin." + button);
        WaitUntil(() => Scene == "Scene1_Lobby" && Config.USER != null);
        Run("wait 1");
    }

    protected void SitAtTable()
    {
        LoginAsGuest();
        Run("tap LobbyManager.OnClickPlayNow");
        WaitUntil(() => Scene == "Scene2_GameTable");
        Run("wait 1");
    }
}
