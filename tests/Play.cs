using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine's and the game's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A game as the example runs it: StaticVars as the login scene leaves them, the server stand-in on a free localhost port
// with tests/testgame.json, the scene built and started.
public class Play : IDisposable
{
    private static readonly Dictionary<FieldInfo, object> defaults = typeof(StaticVars).GetFields().ToDictionary(f => f, f => f.GetValue(null));

    public GameServer server;
    public Host host;
    public string screen;

    public Play(Action setup = null)
    {
        foreach (KeyValuePair<FieldInfo, object> field in defaults)
        {
            field.Key.SetValue(null, field.Value is string[] strings ? strings.Clone() : field.Value);
        }

        StaticVars.audioSource[1].Stop();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = GameServer.Start("http://127.0.0.1:" + port, Path.Combine(AppContext.BaseDirectory, "testgame.json"));
        StaticVars.urlBase = "http://127.0.0.1:" + port + "/";
        setup?.Invoke();
        host = new Host();
    }

    public string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            screen = host.Run(command);
        }

        return screen;
    }

    // Starts the AR mission of the marker and places its object, ready for Play.
    public string PlaceAR(string marker)
    {
        return Do("gps 52 5", "marker " + marker, "click MissionAR-Button", "click Place-Toggle", "wait 1");
    }

    public static T Ui<T>(string name)
    {
        return Scene.objects[name].GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return Scene.objects[name].activeInHierarchy;
    }

    public string Post(string call, string data)
    {
        WWWForm form = new WWWForm();
        form.AddField("data", data);
        return new WWW(StaticVars.urlBase + call, form).text;
    }

    public void Dispose()
    {
        server.app.StopAsync().Wait();
    }
}
