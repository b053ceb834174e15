using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The server stand-in started inside the test process, the game's proxy pointed at it, and frames stepped
/// </summary>
public static class World
{
	static string server;

	public static string FreeUrl()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return url;
	}

	/// <summary>
	/// Starts a server on a free loopback port, with the shipped data or the given file's
	/// </summary>
	public static string StartServer(string data = null)
	{
		string url = FreeUrl();
		CinemaServer.Build(data == null ? new[] { "--urls", url } : new[] { "--urls", url, "--data", data }).StartAsync().Wait();
		return url;
	}

	public static void UseServer(string url = null)
	{
		HttpClient.DefaultProxy = new WebProxy(url ?? (server = server ?? StartServer()));
	}

	public static void SignIn(string token)
	{
		DataManager.Logout();
		Environment.SetEnvironmentVariable("FB_ACCESS_TOKEN", token);
	}

	/// <summary>
	/// Steps frames of dt seconds until done, waiting a little real time for the server between them
	/// </summary>
	public static void Until(Func<bool> done, float dt = 0.1f)
	{
		for (int i = 0; i < 3000 && !done(); i++)
		{
			EngineLoop.Step(dt);
			Thread.Sleep(2);
		}
		Assert.True(done());
	}
}
