/*
 * Drives the menu and its side scenes through Play and checks the text view, scene objects and
 * prefs: first-run defaults, which worlds and levels open, settings, credits, the end scene, the
 * music player and the language list. Each Play.Start resets the engine and points prefs at a
 * fresh file, so no state carries between tests or between starts within one test.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstRunStoresDefaultsUnlocksLevelOneAndQuitsOnEscape()
	{
		Play.Start();
		// A first run saves a 768 by 1024 window, not fullscreen, with music on.
		Assert.Equal(new[] { 768, 1024, 0, 0 }, new[] { PlayerPrefs.GetInt("screenWidth"), PlayerPrefs.GetInt("screenHeight"), PlayerPrefs.GetInt("fullscreen"), PlayerPrefs.GetInt("mute") });
		Assert.Contains("World 1 (indicator red)", Play.View);
		Assert.Contains("1:unlocked  2:locked", Play.View);
		Assert.Contains("Music: track 0 (menu)\n", Play.View);
		GameObject block = GameObject.Find("LogoBlock(Clone)");
		Assert.NotNull(block);
		// After four seconds the logo block sits at z 50.2 and its first vertex colour is no
		// longer white.
		Program.Run(4);
		Assert.Equal(50.2f, block.transform.position.z, 1);
		Assert.NotEqual((Color32)Color.white, block.GetComponent<MeshFilter>().mesh.colors32[0]);
		Play.Do("Escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void SavedProgressShowsInCubesIndicatorAndMutedMusic()
	{
		// Level 1 played (2) and level 2 unlocked (1) leave level 3 locked; next stays off while
		// world 3 has unplayed levels, and the saved 1024 width reaches the screen.
		Play.Start("currentWorld=3", "3_1=2", "3_2=1", "mute=1", "screenWidth=1024", "screenHeight=768");
		Assert.Contains("World 3 (indicator green)", Play.View);
		Assert.Contains("1:played  2:unlocked  3:locked", Play.View);
		Assert.Contains("Arrows: previous on, next off", Play.View);
		Assert.Contains("track 0 (menu), muted", Play.View);
		Assert.Equal(1024, Screen.width);
	}

	[Fact]
	public void NextWorldOpensOnlyWhenEveryLevelIsPlayed()
	{
		string[] prefs = new string[11];
		for (int i = 1; i <= 10; i++) prefs[i - 1] = "1_" + i + "=2";
		// The eleventh entry sets 1_10 back to 1, so level 10 is unplayed, next stays off, and
		// clicking it keeps currentWorld at 1.
		prefs[10] = "1_10=1";
		Play.Start(prefs);
		Assert.Contains("Arrows: previous off, next off", Play.View);
		Play.Do("click WorldSelector_Next");
		Assert.Equal(1, PlayerPrefs.GetInt("currentWorld"));

		// With all ten levels played, next moves to world 2, whose level 1 starts unlocked.
		prefs[10] = "1_10=2";
		Play.Start(prefs);
		Assert.Contains("Arrows: previous off, next on", Play.View);
		Play.Do("click WorldSelector_Next");
		Assert.Equal(2, PlayerPrefs.GetInt("currentWorld"));
		Assert.Contains("World 2 (indicator yellow)", Play.View);
		Assert.Contains("1:unlocked  2:locked", Play.View);
		Assert.Contains("Arrows: previous on, next off", Play.View);
		Play.Do("click WorldSelector_Prev");
		Assert.Contains("World 1 (indicator red)", Play.View);
		Assert.Contains("10:played", Play.View);
	}

	[Fact]
	public void WorldFiveHasNoNextWorldUnlessInDebugMode()
	{
		string[] prefs = new string[11];
		for (int i = 1; i <= 10; i++) prefs[i - 1] = "5_" + i + "=2";
		prefs[10] = "currentWorld=5";
		// With all of world 5 played, next is still off; only debug mode plus Refresh activates
		// it.
		Play.Start(prefs);
		Assert.Contains("next off", Play.View);
		MenuManager menu = Camera.main.GetComponent<MenuManager>();
		menu.debugMode = true;
		menu.Refresh();
		Assert.True(menu.nextWorldSelector.Activated);
	}

	[Fact]
	public void LockedCubePushesInAndStaysUnlockedOneEntersAndSettingsOpen()
	{
		Play.Start();
		Transform cube = GameObject.Find("LevelSelector_2").transform;
		float z = cube.position.z;
		// A locked cube sinks 3 units along z within half a second and is back by 1.1 s, with the
		// menu still open.
		Play.Do("click LevelSelector_2", 0.5f);
		Assert.Equal(z + 3, cube.position.z, 1);
		Program.Run(0.6f);
		Assert.Equal(z, cube.position.z, 1);
		Assert.Contains("== Menu ==", Play.View);

		// Debug mode lets locked level 2 open and saves it as currentLevel.
		Camera.main.GetComponent<MenuManager>().debugMode = true;
		Play.Do("click LevelSelector_2");
		Assert.Contains("== Main ==", Play.View);
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));

		Play.Start();
		Play.Do("click LevelSelector_1");
		Assert.Contains("== Main ==", Play.View);
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));

		Play.Start();
		// CreditsButton opens Settings; in Settings, Credits Button opens Credits.
		Play.Do("click CreditsButton");
		Assert.Contains("== Settings ==", Play.View);
	}

	[Fact]
	public void SettingsListChoiceFullscreenAndMusicApplyAndSave()
	{
		Play.Start();
		Play.Do("click CreditsButton");
		Assert.Contains("Resolutions: 768x1024, 1024x768, 1280x800, 1280x1024, 1920x1080   selected 768x1024", Play.View);
		Assert.Contains("Fullscreen off   Music on", Play.View);
		Play.Do("select Resolution 1280x1024");
		Assert.Equal(1280, Screen.width);
		Assert.Equal(1024, PlayerPrefs.GetInt("screenHeight"));
		// Once fullscreen, 768x1024 leaves the list and 1280x1024 stays selected.
		Play.Do("click Fullscreen");
		Assert.True(Screen.fullScreen);
		Assert.Equal(1, PlayerPrefs.GetInt("fullscreen"));
		Assert.Contains("Resolutions: 1024x768, 1280x800, 1280x1024, 1920x1080   selected 1280x1024", Play.View);
		Play.Do("click Music");
		Assert.Equal(1, PlayerPrefs.GetInt("mute"));
		Assert.Contains("muted", Play.View);
		Play.Do("click Music");
		Assert.Equal(0, PlayerPrefs.GetInt("mute"));
		Assert.DoesNotContain("muted", Play.View);
		Play.Do("click Credits Button");
		Assert.Contains("== Credits ==", Play.View);
		// Any key, here z, returns from Credits to the menu.
		Play.Do("z");
		Play.Do("click CreditsButton");
		Play.Do("click Menu Button");
		Assert.Contains("== Menu ==", Play.View);
	}

	[Fact]
	public void SettingsShowTheSavedFullscreenResolution()
	{
		Play.Start("screenWidth=1920", "screenHeight=1080", "fullscreen=1", "mute=1");
		Play.Do("click CreditsButton");
		Assert.Contains("Resolutions: 1024x768, 1280x800, 1280x1024, 1920x1080   selected 1920x1080", Play.View);
		Assert.Contains("Fullscreen on   Music off", Play.View);

		// With no saved size, the current screen size is selected.
		Play.Do("click Menu Button");
		// With the prefs cleared the screen is still 1920x1080, so Settings selects that size and
		// saves it.
		PlayerPrefs.DeleteAll();
		Play.Do("click CreditsButton");
		Assert.Contains("selected 1920x1080", Play.View);
		Assert.Equal(1080, PlayerPrefs.GetInt("screenHeight"));
	}

	[Fact]
	public void CreditsLoopTrackSevenUntilAnyKey()
	{
		Play.Start();
		Application.LoadLevel("Credits");
		Program.Run(0.5f);
		MusicManager mm = Play.Get<MusicManager>("MusicManager");
		Assert.Equal(7, mm.currentTrack);
		Assert.True(mm.audioSource.loop && mm.IsPlaying());
		Play.Do("z");
		Assert.Contains("== Menu ==", Play.View);
	}

	[Fact]
	public void EndLoopsTrackSixSpinsAndDriftsThePlayerAndReturnsOnMenuButton()
	{
		Play.Start();
		Application.LoadLevel("End");
		// After three seconds of End the player has turned 150 to 210 degrees about x and moved
		// past z 0.3.
		Program.Run(3);
		Assert.Contains("Music: track 6 (end)", Play.View);
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Assert.InRange(player.eulerAngles.x, 150, 210);
		Assert.True(player.position.z > 0.3f);
		Play.Do("click Menu Button");
		Assert.Contains("== Menu ==", Play.View);
	}

	[Fact]
	public void MusicManagerStaysAtTheEndsMutesKeepingVolumeAndAdvances()
	{
		Play.Start();
		MusicManager mm = Play.Get<MusicManager>("MusicManager");
		// Previous at track 0 and Next at track 7 leave the track unchanged.
		mm.Previous();
		Assert.Equal(0, mm.currentTrack);
		mm.GoToAndPlay(7);
		mm.Next();
		Assert.Equal(7, mm.currentTrack);
		mm.Pause();
		Assert.False(mm.IsPlaying());
		mm.Play();
		Assert.True(mm.IsPlaying());
		mm.audioSource.volume = 0.7f;
		// A second mute keeps the stored 0.7, which unmuting restores.
		mm.Mute = true;
		mm.Mute = true;
		Assert.Equal(0, mm.audioSource.volume);
		mm.Mute = false;
		Assert.Equal(0.7f, mm.audioSource.volume);

		// Each clip becomes 100 samples at 1000 Hz, 0.1 s long. With LoopTrack off, track 6 gives
		// way to 7 by 0.15 s and 7 wraps to 0 by 0.25 s; with LoopTrack on, track 0 repeats.
		for (int i = 0; i < mm.playlist.Length; i++) mm.playlist[i] = AudioClip.Create("t" + i, 100, 1, 1000, false, false);
		mm.LoopTrack = false;
		mm.GoToAndPlay(6);
		Program.Run(0.15f);
		Assert.Equal(7, mm.currentTrack);
		Program.Run(0.1f);
		Assert.Equal(0, mm.currentTrack);
		mm.LoopTrack = true;
		Program.Run(0.3f);
		Assert.Equal(0, mm.currentTrack);
	}

	[Fact]
	public void LanguageButtonShowsTheListAndAChoiceSwitchesLanguage()
	{
		Play.Start();
		Play.Do("click CreditsButton");
		// The Language list exists only after Language Button is clicked.
		Assert.Null(GameObject.Find("Language"));
		Play.Do("click Language Button");
		Assert.Contains("Languages: English, Deutsch, Francais   current English", Play.View);
		Play.Do("select Language Francais");
		Assert.Equal("Francais", Localization.instance.currentLanguage);
	}
}
