/*
 * Xunit facts that play the game end to end. Each one opens the menu with Play.Start or a level
 * with Play.Level, then feeds keys and "click" commands through Play.Do and Play.Keys and lets
 * time pass with Program.Run. It checks substrings of Play.View, a text picture of the board and
 * the HUD, along with component and PlayerPrefs state. Board rows are matched as whole strings, so
 * a row check fixes every tile in it. Vector3 and Color assertions go through the stub's Equals,
 * which counts values within about 1e-5 of each other as equal.
 */
using UnityEngine;
using Holoville.HOTween;
using Xunit;

public class GameTests
{
	[Fact]
	public void KeysStepOneTileAfterTheZoomWaitRestartAndEscape()
	{
		Play.Start("1_4=1");
		Play.Do("click LevelSelector_4", 0.3f);
		// Pressed while the zoom from the level selector is still running: the row checked next is
		// the same one a restart shows, so this d must not move the player.
		Play.Do("d");
		Assert.Contains("#@.1.X#", Play.View);
		// One second lets the zoom finish; the HUD then shows every counter at zero and the
		// world's music track.
		Program.Run(1);
		Assert.Contains("Globes 0/5   Haste 0   Ghost 0   Stored 0\n", Play.View);
		Assert.Contains("Music: track 1 (world1)", Play.View);
		Play.Do("s");
		// The arrow key name acts like its letter; with s before it, this ends on the row just
		// above the bottom wall.
		Play.Do("DownArrow");
		Assert.Contains("#@....#\n#######", Play.View);
		Play.Do("w");
		// z passes a turn without moving the player; the movers test steps enemies with it.
		Play.Do("z");
		Assert.Contains("#@###.#", Play.View);
		// r brings the level back to its first row exactly as it was loaded.
		Play.Do("r");
		Assert.Contains("#@.1.X#", Play.View);
		Play.Do("Escape");
		Assert.Contains("== Menu ==", Play.View);
	}

	[Fact]
	public void GlobesEvolveAStepWithoutOneDrainsAndWallsStop()
	{
		Play.Level(1, 5);
		// Four steps pick up four of the five globes needed.
		Play.Keys("dddd");
		Assert.Contains("Globes 4/5", Play.View);
		// The fifth globe evolves the player to red and resets the count to 0.
		Play.Do("d");
		Assert.Contains("Player: red", Play.View);
		Assert.Contains("Globes 0/5", Play.View);
		// The player stays at the end of its row, yet this turn takes no globe, and the evolution
		// drains back to grey with the count at 4/5 again.
		Play.Do("w");
		Assert.Contains("#.....@#", Play.View);
		Assert.Contains("Player: grey", Play.View);
		Assert.Contains("Globes 4/5", Play.View);
	}

	[Fact]
	public void DoorStopsLowerLevelsAndOpensForItsLevel()
	{
		Play.Level(1, 3);
		// At its level at this point, the player cannot step down through the door, which shows as
		// A.
		Play.Keys("ddzzdddds");
		Assert.Contains("#......@#\n#######A#", Play.View);
		Play.Do("r");
		// After a restart, six steps right leave the door showing as a, open for the player's
		// level.
		Play.Keys("dddddd");
		Assert.Contains("#######a#", Play.View);
		// A door made while the player already has its level opens.
		Door made = (Object.Instantiate(Play.Game.doorPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Door>();
		// PowerLevel is set only after the door exists, and 0.1 s later its material is already
		// the open one.
		made.PowerLevel = 1;
		Program.Run(0.1f);
		Assert.Equal("door1_open", made.renderer.material.name);
		// s now moves the player onto the opened door's tile.
		Play.Do("s");
		Assert.Contains("#######@#", Play.View);
	}

	[Fact]
	public void HigherLevelKillsLowerEqualPassesAndDeathRestartsAsItWas()
	{
		Play.Level(1, 4);
		Play.Do("d");
		// After 0.2 s of walking into a stronger enemy, the player has swollen past 1.2 in scale
		// and its collider is off.
		Play.Do("d", 0.2f);
		Assert.True(Play.Player.transform.localScale.x > 1.2f);
		Assert.False(Play.Player.collider.enabled);
		// Half a second later the level has restarted: the start row is back, the camera is at the
		// iPad position and no tutorial objects remain.
		Program.Run(0.5f);
		Assert.Contains("#@.1.X#", Play.View);
		Assert.Equal(Play.Game.gm.cameraPositionIpad, Camera.main.transform.position);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Tutorial"));

		Play.Level(1, 5);
		// These moves reach yellow, and the next step onto an enemy of the same level lets the
		// player pass.
		Play.Keys("dddddsaaaa");
		Assert.Contains("Player: yellow", Play.View);
		Play.Do("a");
		Assert.Contains("#@.....#\n#X######", Play.View);

		Play.Level(1, 8);
		// The array keeps creation order, since the stub's FindAll keeps the order of the object
		// list, so index 0 is the red enemy and index 1 the yellow one.
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		Assert.Equal(Color.red, enemies[0].renderer.material.color);
		Assert.Equal(Color.yellow, enemies[1].renderer.material.color);
		// After eight moves the player is still red and stands in the lower row, past the enemies.
		Play.Keys("ddddddds");
		Assert.Contains("#.######@#", Play.View);
		Assert.Contains("Player: red", Play.View);
	}

	[Fact]
	public void MoversStepEachTurnAndTurnBackOrClockwiseAtWalls()
	{
		Play.Level(2, 1);
		Assert.Contains("#1....#", Play.View);
		// Four turns walk the mover from the left end of its row to the right end.
		Play.Keys("zzzz");
		Assert.Contains("#....1#", Play.View);
		// At the wall it spends one turn turning back without moving, then steps left on the turn
		// after.
		Play.Do("z");
		Assert.Contains("#....1#", Play.View);
		Play.Do("z");
		Assert.Contains("#...1.#", Play.View);

		Play.Level(2, 2);
		Play.Do("z");
		Assert.Contains("###1##.###", Play.View);
		Assert.Contains("######1###", Play.View);

		Play.Level(5, 2);
		Enemy path = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>();
		Play.Keys("zzzz");
		Assert.Equal(Directions.SOUTH, path.currentDir);
		Play.Do("z");
		Assert.Contains("#@.#####1X#", Play.View);
	}

	[Fact]
	public void EnemiesTakeActiveTeleportsAndStopAtDoorsAboveTheirLevel()
	{
		Play.Level(3, 1);
		// A right mover placed at (4, 0, -2) ends its one turn at (2, 0, -4), so it went through
		// the active teleport rather than one tile right.
		Assert.Equal(new Vector3(2, 0, -4), Step(new Vector3(4, 0, -2), EnemyType.RIGHT_MOVER).transform.position);
		Assert.Contains("#@...t##", Play.View);
		Assert.Contains("##1...X#", Play.View);

		Play.Level(1, 7);
		// A down mover at (2, 0, -3) keeps its place for the turn, stopped by a door above its
		// level 1.
		Assert.Equal(new Vector3(2, 0, -3), Step(new Vector3(2, 0, -3), EnemyType.DOWN_MOVER).transform.position);
	}

	// A level 1 enemy made from the level's prefab, one turn after it starts.
	static Enemy Step(Vector3 at, EnemyType type)
	{
		Enemy enemy = ((GameObject)Object.Instantiate(Play.Game.enemyPrefab, at, Quaternion.identity)).GetComponent<Enemy>();
		enemy.Type = type;
		enemy.Level = 1;
		// 0.1 s passes after Type and Level are set, then one WAIT turn is taken, and 0.3 s more
		// pass before the caller reads the position.
		Program.Run(0.1f);
		enemy.Move(MoveType.WAIT);
		Program.Run(0.3f);
		return enemy;
	}

	[Fact]
	public void HasteStepsTwoTilesForItsTurnsWithARedCounterAndAfterImages()
	{
		Play.Level(2, 5);
		// Each key gets 0.8 s; the fourth picks up haste with four turns on a red counter.
		Play.Keys("ddds", 0.8f);
		Assert.Contains("Haste 4 (red)", Play.View);
		Assert.NotNull(GameObject.Find("StatusEffect(Clone)"));
		// 0.15 s into a hasted step, an after-image exists.
		Play.Do("d", 0.15f);
		Assert.NotNull(GameObject.Find("AfterImage(Clone)"));
		Program.Run(0.4f);
		// The step covered two tiles and used one turn of haste.
		Assert.Contains("####..@.o.o#", Play.View);
		Assert.Contains("Haste 3 (red)", Play.View);
		// Waiting also uses haste: three turns bring it from 3 to 0, and the counter loses its
		// colour.
		Play.Keys("zzz");
		Assert.Contains("Haste 0   Ghost", Play.View);
	}

	[Fact]
	public void GhostWalksThroughWallsAndEnemiesForItsTurnsWithACyanCounter()
	{
		Play.Level(5, 5);
		Play.Do("d");
		Play.Do("d", 0.8f);
		Assert.Contains("Ghost 4 (cyan)", Play.View);
		Assert.Contains("Player: see-through", Play.View);
		// Three more ghost steps pass through the two 5 enemies, leaving one turn.
		Play.Keys("ddd");
		Assert.Contains("#...55@..X#", Play.View);
		Assert.Contains("Ghost 1 (cyan)", Play.View);
		// This step uses the last turn: the player is grey again and the counter reads 0 with no
		// colour.
		Play.Do("d");
		Assert.Contains("Player: grey", Play.View);
		Assert.Contains("Ghost 0   ", Play.View);
	}

	[Fact]
	public void StoredPowerAddsSixOnPAndAntimatterTakesSix()
	{
		Play.Level(4, 1);
		Play.Do("d");
		// The second step picks up one stored power.
		Play.Do("d", 0.8f);
		Assert.Contains("Stored 1 (yellow)", Play.View);
		// p spends the stored power and the player evolves to red.
		Play.Do("p");
		Assert.Contains("Player: red", Play.View);
		Assert.Contains("Stored 0", Play.View);
		Assert.Contains("#..@a..X#", Play.View);

		Play.Level(4, 6);
		Play.Do("d");
		Play.Do("d");
		Assert.Contains("Player: grey, antimatter (negative screen)", Play.View);
		Player p = Play.Player;
		// Twelve power increases come before p under antimatter; the expected result is evolution
		// 1 and power 0.
		for (int i = 0; i < 12; i++) p.IncreasePower();
		Play.Do("p");
		Assert.Equal(new[] { 1, 0 }, new[] { p.evolutionLevel, p.powerLevel });
	}

	[Fact]
	public void AntimatterTogglesAndTouchingAWallKills()
	{
		Play.Level(4, 5);
		Play.Do("d");
		Assert.Contains("antimatter (negative screen)", Play.View);
		// Under antimatter, touching the wall kills; after 1 s the level is back at its start with
		// antimatter off.
		Play.Do("w", 1);
		Assert.Contains("#@m.......#", Play.View);
		Assert.DoesNotContain("antimatter", Play.View);
	}

	[Fact]
	public void TeleportPairsLiftThePlayerAndCoolDownBothEnds()
	{
		Play.Level(3, 1);
		Play.Keys("ddd");
		// 0.3 s into the step onto the pad, the player is lifted above y 5.
		Play.Do("d", 0.3f);
		Assert.True(Play.Player.transform.position.y > 5);
		// 0.3 s later it stands at the other end and is no longer teleporting.
		Program.Run(0.3f);
		Assert.Contains("#....t##", Play.View);
		Assert.Contains("##@...X#", Play.View);
		Assert.False(Play.Player.isTeleporting);
		// While both ends cool down, waiting on the pad sends the player nowhere.
		Play.Do("z");
		Assert.Contains("##@...X#", Play.View);
		// Once both ends cool down, the pad under the player sends it back.
		Play.Do("z");
		Assert.Contains("#....@##", Play.View);
	}

	[Fact]
	public void MultiTeleportPairsAlternateAndToggleEveryCycle()
	{
		Play.Level(3, 6);
		Assert.Contains("#@.T#", Play.View);
		Assert.Contains("#T..t#", Play.View);
		Assert.Contains("#X....t..#", Play.View);
		// Three turns swap T and t within each pair.
		Play.Keys("zzz");
		Assert.Contains("#@.t#", Play.View);
		Assert.Contains("#t..T#", Play.View);
		Assert.Contains("#X....T..#", Play.View);
	}

	[Fact]
	public void TeleportCountsCooldownAndCycleInTurns()
	{
		Play.Level(3, 4);
		Teleport pad = GameObject.FindGameObjectWithTag("Teleport").GetComponent<Teleport>();
		// Pairs link both ways: the endpoint of a pad's endpoint is the pad itself.
		Assert.Same(pad, pad.Endpoint.Endpoint);
		pad.IsCoolingDown = true;
		Assert.False(pad.Activated);
		// Two Move calls end the cooldown, and the pad reads activated again.
		pad.Move();
		pad.Move();
		Assert.False(pad.IsCoolingDown);
		Assert.True(pad.Activated);
		// The next Move turns Activated off.
		pad.Move();
		Assert.False(pad.Activated);
		pad.Move();
		pad.Move();
		pad.IsCoolingDown = true;
		// The cycle ends while cooling down: no flip.
		pad.Move();
		Assert.False(pad.Activated);
		// This is the second Move since the cooldown was set, so it ends, and the pad reads
		// activated.
		pad.Move();
		Assert.True(pad.Activated);
	}

	[Fact]
	public void TimedLevelCountsDownTurnsRedBelowFiveThenBannerDeathAndRestart()
	{
		Play.Level(5, 1);
		Assert.Contains("24 turns remain\n", Play.View);
		// 23 of the 24 turns pass, leaving one, and at that count the counter is red.
		for (int i = 0; i < 23; i++) Play.Do("z", 0.3f);
		Assert.Contains("1 turn remains (red)", Play.View);
		Play.Do("z");
		Assert.Contains("0 turns remain (red)", Play.View);
		// One turn past zero shows the banner; 2 s later the level has restarted with the full 24
		// turns.
		Play.Do("z");
		Assert.Contains("Banner: Out of turns!", Play.View);
		Program.Run(2);
		Assert.DoesNotContain("Banner", Play.View);
		Assert.Contains("24 turns remain\n", Play.View);
	}

	[Fact]
	public void ExitLiftsThePlayerSavesProgressAndShowsTheDialogButtons()
	{
		// The Level call is given 1_2=2, and PlayerPrefs 1_2 still reads 2 after this level is
		// finished.
		Play.Level(1, 1, "1_2=2");
		Play.Keys("ddddssaaa");
		// 0.5 s into the step onto the exit, the player is lifted above y 5.
		Play.Do("a", 0.5f);
		Assert.True(Play.Player.transform.position.y > 5);
		Program.Run(1);
		Assert.Contains("Dialog: Level Complete!   [Next_Button on] [Prev_Button off] [Menu button]", Play.View);
		// Finishing level 1 stores 2 under its key 1_1.
		Assert.Equal(2, PlayerPrefs.GetInt("1_1"));
		Assert.Equal(2, PlayerPrefs.GetInt("1_2"));
		Assert.Equal(Color.grey, Play.Get<UISprite>("Prev_Button").color);
		// Prev is greyed out on the first level, so clicking it leaves the dialog up.
		Play.Do("click Prev_Button");
		Assert.Contains("Dialog: ", Play.View);
		// Next, with 1.6 s to run, opens level 2, saves it as currentLevel and closes the dialog.
		Play.Do("click Next_Button", 1.6f);
		Assert.Equal(2, PlayerPrefs.GetInt("currentLevel"));
		Assert.DoesNotContain("Dialog: ", Play.View);
		Assert.Contains("#@.ooo.#", Play.View);
		Play.Game.EndLevel();
		// Finishing level 2 stores 1 under the key of level 3.
		Assert.Equal(1, PlayerPrefs.GetInt("1_3"));
		Play.Do("click Prev_Button", 1);
		Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));

		// On level 10 the dialog turns Next off and writes no key for a level 11.
		Play.Level(2, 10);
		Play.Game.EndLevel();
		Program.Run(0.3f);
		Assert.Contains("Dialog: World Cleared!!   [Next_Button off] [Prev_Button on]", Play.View);
		Assert.False(PlayerPrefs.HasKey("2_11"));
		Play.Do("click Menu button");
		Assert.Contains("== Menu ==", Play.View);
	}

	[Fact]
	public void TutorialsSlideInOnFirstPlayOnlyAndAnyKeyDismisses()
	{
		Play.Level(1, 1);
		Assert.Contains("Tutorial: move_keys\nTutorial: reflect", Play.View);
		// Any key, here z, removes the tutorial objects.
		Play.Do("z");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Tutorial"));
		// After a restart the tutorials do not come back.
		Play.Do("r");
		Assert.DoesNotContain("Tutorial", Play.View);
		Play.Level(1, 6);
		Assert.Contains("Tutorial: reload_keys", Play.View);
		Play.Level(4, 1);
		Assert.Contains("Tutorial: power_keys", Play.View);
		Play.Level(1, 2);
		Assert.DoesNotContain("Tutorial", Play.View);
	}

	[Fact]
	public void OnScreenButtonsActThroughTouchInputAndADisabledOneIgnoresPresses()
	{
		Play.Level(4, 1);
		Play.Do("d");
		Play.Do("d");
		// The on-screen power button spends the stored power as p does.
		Play.Do("click PowerUp Button");
		Assert.Contains("Player: red", Play.View);
		Play.Do("click Restart button");
		Assert.Contains("#@.s", Play.View);
		Assert.Contains("Player: grey", Play.View);
		UIButton restart = Play.Get<UIButton>("Restart button");
		// Once disabled, the restart button greys out within 0.3 s, and a click after a step
		// leaves the player where it is.
		restart.isEnabled = false;
		Program.Run(0.3f);
		Assert.Equal(Color.grey, restart.GetComponent<UISprite>().color);
		Play.Do("d");
		Play.Do("click Restart button");
		Assert.Contains("#.@s", Play.View);
		Play.Do("click Menu button");
		Assert.Contains("== Menu ==", Play.View);
	}

	[Fact]
	public void MenuEffectsMoveSpinFlickerAndScroll()
	{
		Play.Start();
		Transform indicator = GameObject.Find("WorldIndicator").transform;
		BloomAndLensFlares bloom = Camera.main.GetComponent<BloomAndLensFlares>();
		Material bgd = GameObject.Find("MenuBgd").renderer.material;
		Vector3 angles = indicator.eulerAngles;
		float intensity = bloom.bloomIntensity;
		// After one second of menu time, the indicator has spun, the bloom intensity has changed
		// but stays within 0.5 to 1.5, and the background texture has scrolled off zero.
		Program.Run(1);
		Assert.NotEqual(angles, indicator.eulerAngles);
		Assert.NotEqual(intensity, bloom.bloomIntensity);
		Assert.InRange(bloom.bloomIntensity, 0.5f, 1.5f);
		Assert.NotEqual(Vector2.one * 0, bgd.mainTextureOffset);
	}

	[Fact]
	public void LevelEffectsFlashShakeSquashPopAndHighlight()
	{
		Play.Level(1, 2);
		Transform camera = Camera.main.transform;
		Vector3 rest = camera.position;
		Color exitColour = GameObject.Find("Exit(Clone)").renderer.material.color;
		Play.Do("d");
		// 0.1 s into the pickup, the player is squashed and the pickup effect, the popup and the
		// indicator's flash are all showing.
		Play.Do("d", 0.1f);
		Assert.NotEqual(1, Play.Player.transform.localScale.x);
		Assert.NotNull(GameObject.Find("PickupEffect(Clone)"));
		Assert.NotNull(GameObject.Find("Popup(Clone)"));
		Assert.True(GameObject.Find("PowerUpIndicator").renderer.material.color.a > 0);
		Program.Run(0.25f);
		// 0.25 s later the globe counter has popped above 20 in scale; a second after that the
		// popup is gone and the exit's colour has changed.
		Assert.True(Play.Game.globesCollected.transform.localScale.x > 20);
		Program.Run(1);
		Assert.Null(GameObject.Find("Popup(Clone)"));
		Assert.NotEqual(exitColour, GameObject.Find("Exit(Clone)").renderer.material.color);

		CameraFlash flash = camera.GetComponent<CameraFlash>();
		// The flash hides the HUD at 0.05 s, and the HUD is back by 0.35 s.
		flash.Flash();
		Program.Run(0.05f);
		Assert.Null(GameObject.Find("HUD"));
		Program.Run(0.3f);
		Assert.NotNull(GameObject.Find("HUD"));
		Shaker shaker = camera.GetComponent<Shaker>();
		// 0.1 s into a shake, the camera is off its rest position.
		shaker.Shake();
		Program.Run(0.1f);
		Assert.NotEqual(rest, camera.position);
		// Shaken again mid-shake and with fuzz, the camera still ends at rest.
		shaker.fuzzyX = 0.2f;
		shaker.Shake();
		Program.Run(1);
		Assert.Equal(rest, camera.position);

		Play.Level(4, 1);
		Play.Game.storedPowerCount.GetComponent<TextHilightEffect>().flashEffect = true;
		Play.Do("d");
		Play.Do("d", 1);
		// The flash ends on the counter's own colour.
		Assert.Equal(Color.yellow, Play.Game.storedPowerCount.color);
		Assert.Equal(Color.yellow, Play.Player.evoEffect.startColor);
		Assert.True(Play.Player.evoEffect.isPlaying);
		Assert.Null(GameObject.FindGameObjectWithTag("Stored"));

		// A restart kills every tween; the counters still pulse after it.
		Play.Keys("rd");
		Assert.Null(Program.Command("d"));
		float highest = 0;
		// Twenty steps of 0.02 s sample the stored counter's scale over 0.4 s; a pulse must lift
		// it above 60.
		for (int i = 0; i < 20; i++) { Program.Run(0.02f); highest = System.Math.Max(highest, Play.Game.storedPowerCount.transform.localScale.x); }
		Assert.True(highest > 60);
	}
}
