/*
 * Replays each recorded solution in moves.txt as one theory case: a non-blank line holding a level
 * such as "2-3" and its move letters. Each case checks that the level ends and is saved.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests
{
	public static IEnumerable<object[]> Solutions()
	{
		foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "moves.txt")))
			if (line.Trim().Length > 0) yield return line.Split(' ');
	}

	/// <summary>
	/// Every shipped level, played with its recorded moves, reaches its exit.
	/// </summary>
	[Theory]
	[MemberData(nameof(Solutions))]
	public void RecordedMovesReachTheExit(string level, string moves)
	{
		string[] wl = level.Split('-');
		Play.Level(int.Parse(wl[0]), int.Parse(wl[1]));
		Play.Keys(moves);
		Program.Run(1.5f);
		if (level == "5-10") Assert.Contains("== End ==", Play.View);
		else Assert.Contains("Dialog: ", Play.View);
		// A saved 2 marks a level as played.
		Assert.Equal(2, PlayerPrefs.GetInt(wl[0] + "_" + wl[1]));
	}
}
