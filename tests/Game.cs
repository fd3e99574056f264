using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game as the example makes it: a fresh data folder, the scene loaded and driven
/// by the example's commands. Offline unless asked: HTTP goes to a closed loopback port, or to a
/// loopback listener that answers 200.
/// </summary>
public sealed class Game : IDisposable
{
    static readonly int closedPort = ClosedPort();
    static readonly int onlinePort = Listen();
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;
    Commands commands;
    float finger = 540f;

    public Game(bool online = false, int seed = 1, Action prefs = null, Action beforeStart = null)
    {
        Console.SetOut(Output);
        Online = online;
        UnityEngine.Random.InitState(seed);
        Start(prefs, beforeStart);
    }

    public bool Online
    {
        set { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + (value ? onlinePort : closedPort)); }
    }

    public static GameManager Manager
    {
        get { return GameManager.Instance; }
    }

    public static MenuState Window
    {
        get { return UIManager.Instance.State; }
    }

    /// <summary>Loads the scene: prefs sets the saved prefs before, beforeStart runs after the load and before the first frame.</summary>
    public void Start(Action prefs = null, Action beforeStart = null)
    {
        Application.persistentDataPath = Data;
        PlayerPrefs.Reload();
        if (prefs != null)
            prefs();
        PlayerPrefs.Save();
        GameScene.Load(Data);
        commands = new Commands(Output);
        if (beforeStart != null)
            beforeStart();
        Engine.Frame();
    }

    /// <summary>Quits (the prefs are saved) and starts the game again on the same data.</summary>
    public void Restart(Action prefs = null, Action beforeStart = null)
    {
        PlayerPrefs.Save();
        Start(prefs, beforeStart);
    }

    public string Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            if (line.StartsWith("tap"))
                finger = line.Length > 4 ? float.Parse(line.Substring(4), CultureInfo.InvariantCulture) : 540f;
            commands.Execute(line);
        }
        return commands.Screen();
    }

    /// <summary>The prefs of a game started before: the first launch's menu left, the cloud save merged.</summary>
    public static void NotFirstLaunch()
    {
        PlayerPrefs.SetInt("IsFirstPlay", 1);
        PlayerPrefs.SetInt("IsDataLoaded", 1);
    }

    /// <summary>Drags towards the next platform's x plus offset, a frame at a time, for the given landings.</summary>
    public void Steer(int landings, float offset = 0f)
    {
        for (int frames = 0; landings > 0 && frames < 600 && Manager.IsGameStarted; frames++)
        {
            var next = Manager.Platforms.Where(p => p.transform.localPosition.z > Manager.settings.startZ + 1e-4f).OrderBy(p => p.transform.localPosition.z).First();
            float error = next.transform.localPosition.x + offset - Manager.CurrentBall.transform.localPosition.x;
            finger = Mathf.Clamp(finger + error * 128f, 0f, 1080f);
            float z = next.transform.localPosition.z;
            commands.Execute("drag " + finger.ToString(CultureInfo.InvariantCulture));
            if (next.transform.localPosition.z <= Manager.settings.startZ + 1e-4f && z > Manager.settings.startZ + 1e-4f)
                landings--;
        }
    }

    /// <summary>Plays a round and misses at the first landing: the game over screen comes up.</summary>
    public string Lose()
    {
        return Do("tap", "drag 1080", "wait 1", "release", "wait 2");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.UnloadAll();
        Directory.Delete(Data, true);
    }

    static int ClosedPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static int Listen()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
                using (var client = await listener.AcceptTcpClientAsync())
                {
                    var stream = client.GetStream();
                    var buffer = new byte[4096];
                    var request = new StringBuilder();
                    while (!request.ToString().Contains("\r\n\r\n"))
                        request.Append(Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer, 0, buffer.Length)));
                    var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    await stream.WriteAsync(answer, 0, answer.Length);
                }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}
