using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's game as a new run of the program, with saves of its own, and plays it
/// with the example's commands.
/// </summary>
public abstract class Play
{
	public const string GoodSwipe = "swipe 100 400 300 0 10";

	private string m_Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

	protected string Start(bool debug = false)
	{
		Host.Reset();
		Host.DebugBuild = debug;
		Host.PrefsPath = m_Prefs;
		CustomSaveData.save_field = new CustomSaveData.SaveField();
		return Program.Start();
	}

	protected static string Run(params string[] commands)
	{
		string screen = null;
		foreach (string command in commands) {
			screen = Program.Run(command);
		}
		return screen;
	}

	/// <summary>
	/// Game Start, then the guide and the countdown, up to when the nut takes input.
	/// </summary>
	protected string StartRound(bool debug = false)
	{
		Start(debug);
		return Run("click Game Start", "wait 7");
	}

	/// <summary>
	/// Good swipes until the result shows.
	/// </summary>
	protected static string Clear()
	{
		for (int i = 0; i < 100; i++) {
			string screen = Run(GoodSwipe);
			if (screen.Contains(" sec |")) {
				return screen;
			}
		}
		throw new Exception("no result after 100 good swipes");
	}

	protected static float Read(string screen, string key)
	{
		return float.Parse(Regex.Match(screen, Regex.Escape(key) + "\"?(-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	protected static string BestTime()
	{
		return (CustomSaveData.save_field.highScoreClearTime / 1000.0f).ToString("0.000", CultureInfo.InvariantCulture);
	}
}
