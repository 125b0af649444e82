/*
 * Checks game rules in level 1-1 and in the world 4 menu: how power fills evolution levels, how
 * the HUD colours and redraws its counters, how cubes show their state, and how visualiser drivers
 * split the music spectrum to scale walls, background and bars.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void PowerFillsToTheNextLevelCapsAtFiveAndDrainsALevelBelowZero()
	{
		Play.Level(1, 1);
		Player p = Play.Player;
		// A decrease at zero stays at zero.
		p.DecreasePower();
		Assert.Equal(new[] { 0, 0 }, new[] { p.evolutionLevel, p.powerLevel });
		// Five increases fill one evolution level and turn the player red; one decrease then drops
		// to level 0 with power 4.
		for (int i = 0; i < 5; i++) p.IncreasePower();
		Assert.Equal(new[] { 1, 0 }, new[] { p.evolutionLevel, p.powerLevel });
		Assert.Equal(Color.red, p.renderer.material.color);
		p.DecreasePower();
		Assert.Equal(new[] { 0, 4 }, new[] { p.evolutionLevel, p.powerLevel });
		// Forty increases overshoot: evolution stops at 5 and power at 4.
		for (int i = 0; i < 40; i++) p.IncreasePower();
		Assert.Equal(new[] { 5, 4 }, new[] { p.evolutionLevel, p.powerLevel });
	}

	[Fact]
	public void HudShowsGlobesOutOfFiveOrFourAndColoursActiveCounters()
	{
		Play.Level(1, 1);
		GameController gc = Play.Game;
		// Level 2 with power 3 reads 3/5 on a green bar; a third argument of 4 turns the haste
		// counter red, and a fourth of 0 leaves the ghost counter white.
		gc.UpdateGUI(2, 3, 4, 0, false, 1);
		Assert.Equal("3/5", gc.globesCollected.text);
		Assert.Equal(Color.green, gc.pbForeground.color);
		Assert.Equal(Color.red, gc.hasteCounter.color);
		Assert.Equal(Color.white, gc.ghostCounter.color);
		Assert.Equal(Color.yellow, gc.storedPowerCount.color);
		// At level 5 globes count out of 4, and power 4 there shows MAX!
		gc.UpdateGUI(5, 2, 0, 3, false, 0);
		Assert.Equal("2/4", gc.globesCollected.text);
		Assert.Equal(Color.white, gc.hasteCounter.color);
		Assert.Equal(Color.cyan, gc.ghostCounter.color);
		gc.UpdateGUI(5, 4, 0, 3, false, 0);
		Assert.Equal("MAX!", gc.globesCollected.text);
		// A level change with the same power redraws the globes and the bar's colour.
		gc.UpdateGUI(3, 4, 0, 3, false, 0);
		Assert.Equal("4/5", gc.globesCollected.text);
		Assert.Equal(Color.blue, gc.pbForeground.color);
		gc.UpdateGUI(5, 4, 0, 3, false, 0);

		// Unchanged values are not redrawn unless a refresh is forced.
		gc.ghostCounter.text = "stale";
		gc.UpdateGUI(5, 4, 0, 3, false, 0);
		Assert.Equal("stale", gc.ghostCounter.text);
		gc.forceUIRefresh = true;
		gc.UpdateGUI(5, 4, 0, 3, false, 0);
		Assert.Equal("3", gc.ghostCounter.text);
	}

	[Fact]
	public void CubesShowLockedUnlockedAndPlayedInTheWorldsColour()
	{
		// World 4 colours played cubes blue; the played cube shows its thumbnail and the other two
		// do not. The key 4_10 exists even though no pref named it.
		Play.Start("currentWorld=4", "4_1=2", "4_2=1");
		LevelSelectCube played = Play.Get<LevelSelectCube>("LevelSelector_1");
		LevelSelectCube unlocked = Play.Get<LevelSelectCube>("LevelSelector_2");
		LevelSelectCube locked = Play.Get<LevelSelectCube>("LevelSelector_3");
		Assert.Equal("played", played.renderer.material.name);
		Assert.Equal(Color.blue, played.renderer.material.color);
		Assert.True(played.thumb.activeSelf);
		Assert.Equal("unplayed", unlocked.renderer.material.name);
		Assert.False(unlocked.thumb.activeSelf);
		Assert.Equal("locked", locked.renderer.material.name);
		Assert.False(locked.thumb.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("4_3"));
		Assert.True(PlayerPrefs.HasKey("4_10"));

		// Each cube tweens its own material: world 3's unlocked cube 1 keeps pulsing after cube 2
		// (unlocked in world 4) is locked again.
		Play.Do("click WorldSelector_Prev");
		Color colour = played.renderer.material.color;
		Program.Run(0.5f);
		Assert.Equal("unplayed", played.renderer.material.name);
		// Cube 1's colour has moved within half a second, while the shared unplayedMat stays
		// white.
		Assert.NotEqual(colour, played.renderer.material.color);
		Assert.Equal(Color.white, unlocked.unplayedMat.color);
	}

	/// <summary>
	/// Walls go to six drivers in rings from the edge inward, each driver taking an eighth of the
	/// spectrum's lower three quarters with more gain for the higher bands; the background follows
	/// the top band.
	/// </summary>
	[Fact]
	public void VisualiserDriversSplitTheSpectrumAndWallsFoldIntoRings()
	{
		Play.Level(1, 1);
		for (int i = 0; i < 6; i++)
		{
			VisualiserDriver driver = Play.Get<VisualiserDriver>("eqEventDriver_" + i);
			// Driver i covers i/8 to (i+1)/8 of the spectrum, so the six span 0 to 0.75, with
			// gains 10, 10, 15, 20, 25 and 30.
			Assert.Equal(i * 0.125f, driver.sampleLowRange, 4);
			Assert.Equal((i + 1) * 0.125f, driver.sampleHighRange, 4);
			Assert.Equal(i == 0 ? 10 : 5 * (i + 1), driver.gain);
			foreach (GameObject wall in driver.listeners ?? new System.Collections.Generic.List<GameObject>())
			{
				if (wall.name == "bgd_pattern") continue;
				// Rows come from -z and columns from x+1, then fold; the ring is the smaller of
				// ceil(0.6 row) and ceil(0.6 column). For example, z -3 and x 7 give row 3 to 2
				// and column 8 to 5, so ring 2 and driver 1.
				int row = Fold((int)Math.Round(-wall.transform.position.z)), col = Fold((int)Math.Round(wall.transform.position.x) + 1);
				Assert.Equal(i + 1, Math.Min(Mathf.CeilToInt(row * 0.6f), Mathf.CeilToInt(col * 0.6f)));
			}
		}
		Assert.Contains(GameObject.Find("bgd_pattern"), Play.Get<VisualiserDriver>("eqEventDriver_5").listeners);
	}

	/// <summary>
	/// Maps 11 to 10 and 20 to 1, leaving 1 to 10 unchanged.
	/// </summary>
	static int Fold(int index) { return index > 10 ? 21 - index : index; }

	[Fact]
	public void MusicSpectrumMovesWallsOfItsBandsBackgroundAndBarsAboveTheCutoff()
	{
		Play.Level(1, 1);
		Transform low = Play.Get<VisualiserDriver>("eqEventDriver_0").listeners[0].transform;
		Transform quietBand = Play.Get<VisualiserDriver>("eqEventDriver_1").listeners[0].transform;
		Material bgd = GameObject.Find("bgd_pattern").renderer.material;
		Vector2 bgdScale = bgd.mainTextureScale;
		Transform bar = GameObject.Find("FrequencyBar").transform;
		// The debug bars come from VisualiserDebug's private field eq, read by reflection.
		GameObject[] debugBars = (GameObject[])typeof(VisualiserDebug).GetField("eq", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Get<VisualiserDebug>("VisualiserDebug"));

		// Tones of 440 Hz (lowest band) and 7500 Hz (top band) at a 22050 Hz rate.
		AudioClip tone = AudioClip.Create("tone", 22050, 1, 22050, false, false);
		float[] data = new float[22050];
		for (int i = 0; i < data.Length; i++) data[i] = 0.4f * (Mathf.Sin(2 * (float)Math.PI * 440 * i / 22050f) + Mathf.Sin(2 * (float)Math.PI * 7500 * i / 22050f));
		tone.SetData(data, 0);
		AudioSource source = Play.Get<MusicManager>("MusicManager").audioSource;
		source.clip = tone;
		source.Play();
		Program.Run(0.1f);
		float[] buckets = Play.Game.visualiserListener.CurrentBuckets;
		// Buckets 41 and 697 fit a width near 10.7 Hz (440/41, 7500/697); bucket 300 lies between
		// the tones and stays near silent.
		Assert.True(buckets[41] > 0.1f && buckets[697] > 0.1f && buckets[300] < 0.005f);
		// The lowest band lifts its wall while band 1, with no energy, stays at scale 1; the top
		// band changes the background's texture scale.
		Assert.True(low.localScale.y > 1.5f);
		Assert.Equal(1, quietBand.localScale.y);
		Assert.NotEqual(bgdScale, bgd.mainTextureScale);
		Assert.True(bar.localScale.y > 1);
		Assert.True(debugBars[3].transform.localScale.y > 1 && debugBars[20].transform.localScale.y < 0.1f);

		// Quiet tones pass no bucket over the cutoff: walls and bars fall back.
		for (int i = 0; i < data.Length; i++) data[i] *= 0.001f;
		tone.SetData(data, 0);
		Program.Run(0.1f);
		Assert.Equal(1, low.localScale.y);
		Assert.Equal(1, bar.localScale.y);
	}
}
