// Stand-in for the Facebook SDK, a sign-in service that can't be reached here: Login signs in with the
// access token given in the FB_ACCESS_TOKEN environment variable. MiniJSON hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class FBResult
{
	public FBResult(string error)
	{
		Error = error;
	}

	public string Error { get; private set; }
}

public static class FB
{
	public static string AccessToken { get; private set; }

	public static bool IsLoggedIn
	{
		get { return AccessToken != null; }
	}

	public static void Init(Action onInitComplete)
	{
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		string token = Environment.GetEnvironmentVariable("FB_ACCESS_TOKEN");
		AccessToken = string.IsNullOrEmpty(token) ? null : token;
		callback(new FBResult(AccessToken == null ? "No account to sign in with: FB_ACCESS_TOKEN is not set" : null));
	}

	public static void Logout()
	{
		AccessToken = null;
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool or null; null for text that is not JSON
		/// </summary>
		public static object Deserialize(string json)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			long l;
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
