// The host program: plays the engine's part. It registers the scenes, loads "Init", runs about 30 frames a
// second and takes the player's taps as typed lines between frames:
//   OBJECT | METHOD [| ARGUMENT]   SendMessage to the active object of that name
//   click CAPTION                  clicks that GUI button
//   show                           prints the active objects, the labels' texts and the GUI buttons
//   quit                           stops, as does the end of the input
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Init");
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		while (true)
		{
			string line;
			while (lines.TryTake(out line))
			{
				if (!Run(line))
					return;
			}
			if (lines.IsCompleted)
				return;
			Thread.Sleep(33);
			double now = clock.Elapsed.TotalSeconds;
			EngineLoop.Step((float)(now - last));
			last = now;
		}
	}

	/// <summary>
	/// Carries out one line; false for quit
	/// </summary>
	public static bool Run(string line)
	{
		string[] parts = line.Split('|').Select(p => p.Trim()).ToArray();
		GameObject target = GameObject.Find(parts[0]);
		if (parts[0] == "quit")
			return false;
		if (parts[0] == "show")
		{
			foreach (GameObject go in EngineLoop.roots)
				Show(go.transform, string.Empty);
			Console.WriteLine("GUI buttons: " + string.Join(", ", EngineLoop.buttons));
		}
		else if (parts[0].StartsWith("click "))
			EngineLoop.Click(parts[0].Substring(6));
		else if (parts.Length > 1 && target != null)
			target.SendMessage(parts[1], parts.Length > 2 ? Argument(target, parts[1], parts[2]) : null);
		else
			Console.WriteLine("No active object for: " + line);
		return true;
	}

	/// <summary>
	/// The text turned into the method's parameter type: text, number, true or false, an enum value by its
	/// name, or a component of the object of that name
	/// </summary>
	static object Argument(GameObject target, string method, string text)
	{
		MethodInfo m = target.GetComponents(typeof(Component)).Select(c => EngineLoop.FindMessage(c.GetType(), method, 1)).FirstOrDefault(x => x != null);
		Type type = m == null ? typeof(string) : m.GetParameters()[0].ParameterType;
		if (type.IsEnum)
			return Enum.Parse(type, text);
		if (typeof(Component).IsAssignableFrom(type))
			return GameObject.Find(text).GetComponent(type);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf)
			return;
		UILabel label = t.GetComponent<UILabel>();
		Console.WriteLine(indent + t.name + " " + t.localPosition + (label ? " \"" + label.text.Replace("\n", "\\n") + "\"" : string.Empty));
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), indent + "  ");
	}
}
