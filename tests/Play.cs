/*
 * Drives Program through text commands for tests, and each scene helper runs the one before it, so
 * Battle passes through lobby, room creation, map choice and job choice. Tests run one at a time.
 * The static constructor points the version URL at a local port freed by FreePort, and Serve
 * answers one HTTP request with chosen JSON.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's start as a player would: its commands, on its scenes.
static class Play
{
    // No test waits on a name lookup: the version check asks this machine, where nothing answers.
    static Play() => Environment.SetEnvironmentVariable("VERSION_URL", "http://127.0.0.1:" + FreePort() + "/version.json");

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Lines are passed to Program.Run in array order.
            Program.Run(line);
        }
    }

    public static GameObject At(string path) => Program.Resolve(path);
    public static T At<T>(string path) => Program.Resolve(path).GetComponent<T>();
    public static string Text(string path) => At<TMP_Text>(path).text;

    public static void Lobby() => Program.Start();

    public static void Host()
    {
        Lobby();
        Run("click Canvas/CreateRoomButton");
    }

    public static void MapChoice()
    {
        Host();
        Run("click Canvas/GameStartButton", "wait 2.5");
    }

    public static void Battle()
    {
        MapChoice();
        Run("click Canvas/JobChoiceUI/JobChoiceButton", "click Canvas/MainMap/GoblinDungeonButton", "click Canvas/MainMap/DungeonStartButton", "wait 2.5");
    }

    public static int FreePort()
    {
        // Port 0 lets the OS choose an unused port, which is read back and released, so it is free
        // only when checked.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // Serves one config JSON on this machine; null answers 404.
    public static HttpListener Serve(string url, string json)
    {
        HttpListener server = new HttpListener();
        server.Prefixes.Add(url.Substring(0, url.LastIndexOf('/') + 1));
        server.Start();
        // Only one request is answered, since the callback never calls BeginGetContext again.
        server.BeginGetContext(result =>
        {
            HttpListenerContext context = server.EndGetContext(result);
            // A null json sends an empty body with status 404.
            byte[] body = Encoding.UTF8.GetBytes(json ?? "");
            context.Response.StatusCode = json == null ? 404 : 200;
            context.Response.OutputStream.Write(body);
            context.Response.Close();
        }, null);
        return server;
    }
}
