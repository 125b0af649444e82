/*
 * Builds and runs one grid-puzzle level: it reads a CSV tile file into walls, enemies, teleports,
 * doors, pickups and the player, then advances every mover one turn per input. Keyboard keys and
 * named UI buttons both go through Move, which is gated by moveFinished; ClearMoveFlag reopens
 * that gate each frame once nothing is animating, and then refreshes the HUD through UpdateGUI's
 * change cache. Restart tears down tweens, listeners and spawned objects before calling LoadLevel
 * again. Six audio visualiser drivers split the spectrum, and AddEqFx rings the walls from the
 * edge inward so they pulse to music.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GameController : MonoBehaviour {
	
	/// <summary>
	/// Grid origin. Rows are laid from the top edge (levelHeight * zWidth + originZ) downward.
	/// </summary>
	public float originX, originZ;
	public int levelWidth = 20, levelHeight = 20;
	public float xWidth = 1.0f, zWidth = 1.0f;
	
	public GameObject wallPrefab;
	public GameObject playerPrefab;
	public GameObject doorPrefab;
	public GameObject exitPrefab;
	public GameObject powerUpPrefab;
	public GameObject enemyPrefab;
	public GameObject hastePrefab;
	public GameObject ghostPrefab;
	public GameObject antimatterPrefab;
	public GameObject storedPowerUpPrefab;
	public GameObject teleportPrefab;
	public GameObject tutorialPrefab;
	public VisualiserListener visualiserListener;
	
	public Texture[] bgTextures;
	
	public AudioClip moveSFX, timeoutSFX;
	
	private int currentLevel = 1, currentChapter = 1;
	
	private bool timed;
	/// <summary>
	/// Turns left when timed; otherwise turns taken so far.
	/// </summary>
	private int counter;
	/// <summary>
	/// moveFinished is true only while neither the player nor any enemy is animating; Move does
	/// nothing while it is false.
	/// </summary>
	private bool moveFinished = true, cameraZooming = false;
	private int moveGesture;
	private Vector2 initialPos;
	private float touchInputsInitDelay = 0.5f;
	private Player player;
	private List<Enemy> enemies;
	private List<Teleport> teleports;
	private List<GameObject> entities;
	public GUIManager gm;
	public UILabel globesCollected, turnsRemaining, storedPowerCount, ghostCounter, hasteCounter;
	public UISprite ghostInd, hasteInd, storedPowerInd, antimatterInd;
	public UISlider powerProgressBar;
	public UISprite pbBackground, pbForeground, evoIndicator;
	public bool InputLock{get;set;}
	/// <summary>
	/// Values shown on the last UpdateGUI call. The -1 and -2 sentinels differ from any real value,
	/// so the next call redraws those blocks.
	/// </summary>
	private GUIData oldGUIData;
	private Sequence gcSequence;
	private MusicManager mm;
	/// <summary>
	/// levelFirstPlay makes LoadLevel add tutorials and the camera zoom-in; Restart and Prev skip
	/// both.
	/// </summary>
	public bool levelFirstPlay, forceUIRefresh;
	
	VisualiserDriver[] eqFxDrivers;
	
	/// <summary>
	/// SetupEQFX must run before LoadLevel, which adds listeners to eqFxDrivers. Input stays locked
	/// until the zoom ends.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		InputLock = true;
		HOTween.Init(false, false, true);
		HOTween.EnableOverwriteManager();
		levelFirstPlay = true;
		cameraZooming = true;
		oldGUIData = new GUIData(){antimatter = true, ghost = -1, hasted = -1, power = -1, sp = -1, level = -1, counter = -2};
		currentLevel = PlayerPrefs.GetInt("currentLevel");
		currentChapter = PlayerPrefs.GetInt("currentWorld");
		mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
		mm.GoToAndPlay(currentChapter);
		
		SetupEQFX();
		
		gm.Init();
		LoadLevel();
	}
	
	/// <summary>
	/// Splits 0 to 0.75 of the spectrum into six equal bands of 0.125: driver 0 covers 0 to 0.125
	/// and driver 5 covers 0.625 to 0.75. Gain is 10, 10, 15, 20, 25, 30, which boosts the higher
	/// bands. The chapter picks the background texture, so chapter 1 uses bgTextures[0].
	/// </summary>
	void SetupEQFX()
	{
		GameObject.Find("bgd_pattern").renderer.material.mainTexture = bgTextures[currentChapter - 1];
		int numDrivers = 6;
		eqFxDrivers = new VisualiserDriver[numDrivers];
		float spectrumRange = 0.75f;
		float sampleSplit = spectrumRange / numDrivers;
		float lowRange = 0.0f;
		float highRange = sampleSplit;
		for (int i=0; i< eqFxDrivers.Length; i++)
		{
			GameObject driverGObj = new GameObject("eqEventDriver_" + i);
			driverGObj.AddComponent<VisualiserDriver>();
			eqFxDrivers[i] = driverGObj.GetComponent<VisualiserDriver>();
			eqFxDrivers[i].framesPerPoll = 1;
			eqFxDrivers[i].frequencyCutoff = 0.005f;
			eqFxDrivers[i].gain = (i == 0) ? 10.0f : 5.0f * (i+1);
			eqFxDrivers[i].visualiserListener = visualiserListener;
			eqFxDrivers[i].sampleLowRange = lowRange;
			eqFxDrivers[i].sampleHighRange = highRange;
			lowRange = highRange;
			highRange += sampleSplit;
		}
	}
	
	void Update() 
	{
		// The lock lifts once at least 0.5 s have passed since the scene load and the camera is no
		// longer zooming. After a Restart, that time has already passed, so only the zoom (or
		// timeout) flag holds the lock.
		if (InputLock && Time.timeSinceLevelLoad > touchInputsInitDelay && !cameraZooming)
		{
			InputLock = false;
		}
		
		if (!InputLock)
		{
			
			if (Input.GetKeyDown(KeyCode.R)) 
			{
				levelFirstPlay = false;
				Restart();
			}
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Application.LoadLevel("Menu");
			}
			
			// Several keys can be pressed in one frame, but the first Move clears moveFinished, so
			// the rest are ignored.
			if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
			{
				Move(MoveType.LEFT);
			}
			if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
			{
				Move(MoveType.RIGHT);
			}
			if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
			{
				Move(MoveType.UP);
			}
			if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
			{
				Move(MoveType.DOWN);
			}
			if (Input.GetKeyDown(KeyCode.P))
			{
				Move(MoveType.POWERUP);
			}
			if (Input.GetKeyDown(KeyCode.Z))
			{
				Move(MoveType.WAIT);
			}
		}
		
		ClearMoveFlag();
	}
	
	/// <summary>
	/// Hit test in screen pixels: true when the touch lies within 40 px of the player's projected
	/// position.
	/// </summary>
	bool TouchNearPlayer(Vector2 tpos)
	{
		float pointBuffer = 40;
		Vector3 playerPos = Camera.main.WorldToScreenPoint(player.transform.position);
		return (Vector2.Distance(tpos, new Vector2(playerPos.x, playerPos.y)) <= pointBuffer);
	}
	
	/// <summary>
	/// Each level needs a start cell "24", because player is read here every frame. The HUD is
	/// refreshed only between turns.
	/// </summary>
	private void ClearMoveFlag()
	{
		bool allMoved = !(player.IsMoving || player.isTeleporting);
		foreach (Enemy enemy in enemies)
		{
			allMoved = (enemy.IsMoving) ? false:allMoved;
		}
		moveFinished = allMoved;
		if (moveFinished) UpdateGUI(player.evolutionLevel, player.powerLevel, player.hasteCounter, player.ghostCounter, player.IsAntimatter, player.StoredPowerUps);
	}
	
	/// <summary>
	/// Locks input and holds the camera flag so that Update cannot unlock until
	/// TimeoutEffectComplete clears it.
	/// </summary>
	void TimeoutEffect()
	{
		player.isTeleporting = true;
		cameraZooming = true;
		InputLock = true;
		gm.BannerVisible = true;
	}
	
	public void TimeoutEffectComplete()
	{
		player.isTeleporting = false;
		cameraZooming = false;
		player.Kill();
	}
	
	/// <summary>
	/// One turn: the player moves first, then every enemy reacts to the same move, then teleports
	/// advance. Only real steps play the move sound.
	/// </summary>
	void Move(MoveType m)
	{
		if (moveFinished)
		{
			moveFinished = false;
			if (m != MoveType.WAIT && m != MoveType.POWERUP)
			{
				audio.clip = moveSFX;
				audio.Play();
			}
			player.Move(m);
			foreach (Enemy enemy in enemies)
			{
				enemy.Move(m);
			}
			foreach (Teleport tele in teleports)
			{
				tele.Move();
			}
			if (timed)
			{
				// A counter of 10 allows 10 moves; the 11th makes it -1 and triggers the timeout.
				// IsDying stops the effect from repeating.
				counter--;
				if (counter == -1 && !player.IsDying)
				{
					player.IsDying = true;
					audio.clip = timeoutSFX;
					audio.Play();
					TimeoutEffect();
				}
			}
			else
			{
				counter++;
			}
		}
	}
	
	public void ButtonSelected(string buttonName)
	{
		// Buttons are ignored while the camera zoom runs.
		if (!cameraZooming)
		{
			switch (buttonName)
			{
				case "PowerUp Button":
					Move(MoveType.POWERUP);
					break;
				case "Restart button":
					levelFirstPlay = false;
					Restart();
					break;
				case "Menu button":
					player.GetComponent<HasteEffect>().enabled = false;
					HOTween.Kill();
					Application.LoadLevel("Menu");
					break;
				// Setting cameraZooming keeps input locked until NewLevelZoom, started by
				// LoadLevel because levelFirstPlay is true, reaches ZoomComplete.
				case "Next_Button":
					levelFirstPlay = true;
					cameraZooming = true;
					currentLevel++;
					PlayerPrefs.SetInt("currentLevel", currentLevel);
					PlayerPrefs.Save();
					Restart();
					break;
				case "Prev_Button":
					levelFirstPlay = false;
					currentLevel--;
					PlayerPrefs.SetInt("currentLevel", currentLevel);
					PlayerPrefs.Save();
					Restart();
					break;
			}
		}
	}
	
	/// <summary>
	/// The enemy stops taking turns and no longer holds back moveFinished. Its GameObject stays in
	/// entities until Restart destroys it.
	/// </summary>
	public void KillEnemy(Enemy e)
	{
		enemies.Remove(e);
	}
	
	public void UpdateGUI(int level, int power, int hasted, int ghost, bool antimatter, int sp)
	{
		// Each block redraws only when its values changed since the last call, or when
		// forceUIRefresh is set; the globes block follows both power and level.
		if(power != oldGUIData.power || level != oldGUIData.level || forceUIRefresh)
		{
			// A negative power (the sentinel) leaves the text untouched. Level 5 counts out of 4:
			// power 4 shows "MAX!". Below that, level 2 with power 3 shows "3/5" and slides the
			// bar to 0.6.
			if(power >= 0)
			{
				if(power == 4 && level == 5)
				{
					globesCollected.text = "MAX!";
				}
				else
				{
					if(level != 5)
					{
						globesCollected.text = power + "/5";
					}
					else
					{
						globesCollected.text = power + "/4";
					}
				}
			}
			
			if(level == 5)
			{
				HOTween.To(powerProgressBar, 0.2f, new TweenParms().Prop("sliderValue", (power/4.0f)));
			}
			else
			{
				HOTween.To(powerProgressBar, 0.2f, new TweenParms().Prop("sliderValue", (power/5.0f)));
			}
			// Replays the scale pulse built by SetupTweens.
			gcSequence.Rewind();
			gcSequence.Play();
			
			// The bar takes the colour of the next evolution level (level 2 fills green) except at
			// level 5, which keeps its own. The indicator uses the current colour, with white
			// swapped for black, and then halves its RGB.
			pbForeground.color = (level == 5) ? GetColorForEvoLevel(level) : GetColorForEvoLevel(level + 1);
			evoIndicator.color = ((GetColorForEvoLevel(level) == Color.white) ? Color.black : GetColorForEvoLevel(level));
			evoIndicator.color *= new Color(0.5f,0.5f,0.5f);
		}
    	
		// Places the label past the bar's right edge by one label-scale width per character.
		// "MAX!" is centred at x 0 instead.
		float xCoord = powerProgressBar.transform.localPosition.x + 
					   (pbForeground.transform.localScale.x) + 
					   (globesCollected.transform.localScale.x * globesCollected.text.Length);
		float yCoord = powerProgressBar.transform.localPosition.y;
		if(power == 4 && level == 5)
		{
			globesCollected.transform.localPosition = new Vector3(0,yCoord-1,0);	
		}
		else
		{
			globesCollected.transform.localPosition = new Vector3(xCoord, yCoord-1, 0);
		}
			
	    globesCollected.color = Color.white;
		
	    if(hasted != oldGUIData.hasted || forceUIRefresh)
		{
			hasteInd.color = (hasted > 0) ? Color.red : Color.white;
			hasteCounter.color = (hasted > 0) ? Color.red : Color.white;
			hasteCounter.text = hasted.ToString();
			if (hasted > 0)
			{
				hasteCounter.GetComponent<TextHilightEffect>().Play();
			}
		}
		
	    if(ghost != oldGUIData.ghost || forceUIRefresh)
		{
			ghostInd.color = (ghost > 0) ? Color.cyan : Color.white;
			ghostCounter.color = (ghost > 0) ? Color.cyan : Color.white;
			ghostCounter.text = ghost.ToString();
			if (ghost > 0)
			{
				ghostCounter.GetComponent<TextHilightEffect>().Play();
			}
		}
		
	    if(sp != oldGUIData.sp || forceUIRefresh)
		{
			storedPowerInd.color = (sp > 0) ? Color.yellow : Color.white;
			storedPowerCount.color = (sp > 0) ? Color.yellow : Color.white;
			storedPowerCount.text = sp.ToString();
			if (sp > 0)
			{
				storedPowerCount.GetComponent<TextHilightEffect>().Play();
			}
		}
		
	    if(antimatter != oldGUIData.antimatter || forceUIRefresh)
		{
			antimatterInd.color = antimatter ? Color.white : Color.white;
		}
		
	    // Turn text turns red below 5 and uses the singular only for exactly 1.
	    if(counter != oldGUIData.counter || forceUIRefresh)
		{
			turnsRemaining.enabled = timed;
			turnsRemaining.color = (counter < 5) ? Color.red : Color.white;
			turnsRemaining.text = (counter == 1) ? "1 turn remains" : counter.ToString() + " turns remain";
		}
		
		// Cache the values shown and drop the force flag, so the next call redraws only what
		// changed.
		oldGUIData = new GUIData(){antimatter = antimatter, ghost = ghost, hasted = hasted, power = power, sp = sp, level = level, counter = counter};
		forceUIRefresh = false;
	}
	
	/// <summary>
	/// Order matters: tweens are killed before LoadLevel builds new ones, driver listeners are
	/// purged before their walls are destroyed, and the GUI cache is reset so the new level redraws
	/// fully.
	/// </summary>
	public void Restart()
	{
		gm.Init();
		
		HOTween.Kill();
		
		Camera.allCameras[1].GetComponent<NegativeEffect>().enabled = false;
		oldGUIData = new GUIData(){antimatter = true, ghost = -1, hasted = -1, power = -1, sp = -1, level = -1, counter = -2};
		
		foreach(VisualiserDriver eqD in eqFxDrivers)
		{
			eqD.PurgeListeners();
		}
		
		foreach (GameObject o in entities)
		{
			Destroy(o);
		}
		
		// Objects tagged "Effect" are not held in entities, so they are found by tag and destroyed
		// here.
		GameObject[] dueFx = GameObject.FindGameObjectsWithTag("Effect");
		foreach(GameObject g in dueFx)
			Destroy(g);
		
		LoadLevel();
	}
	
	/// <summary>
	/// Progress keys are "chapter_level", for example "2_3". Finishing a level unlocks the next one
	/// in the same chapter only if it is still locked; level 10 is the last of a chapter, and
	/// chapter 5 level 10 goes to the End scene.
	/// </summary>
	public void EndLevel()
	{
	    PlayerPrefs.SetInt(currentChapter + "_" + currentLevel, (int)LevelState.PLAYED);
	    if (currentLevel < 10 && PlayerPrefs.GetInt(currentChapter + "_" + (currentLevel+1)) == (int)LevelState.LOCKED) PlayerPrefs.SetInt(currentChapter + "_" + (currentLevel+1), (int)LevelState.UNLOCKED);
		PlayerPrefs.Save();
	    if (currentChapter == 5 && currentLevel == 10) 
		{
			HOTween.Kill();
	        Application.LoadLevel("End");	
	    }
	    else
	    {
			gm.DialogTitle = (currentLevel < 10) ? "Level Complete!" : "World Cleared!!";
			gm.DialogVisible = true;
	    }
	}
	
	/// <summary>
	/// Builds the level from Resources "levels/ch{chapter}/level{level}", for example
	/// "levels/ch2/level3". Lines starting with a space or "&lt;" are markup; every other line is
	/// one CSV row of tile codes. All lists and the counter are reset here, so Restart can call
	/// this again.
	/// </summary>
	public void LoadLevel()
	{
		SetupTweens();
		gm.DialogVisible = false;
		
		Dictionary<int, List<Teleport>> telePool = new Dictionary<int, List<Teleport>>();
		timed = false;
		entities = new List<GameObject>();
		enemies = new List<Enemy>();
		teleports = new List<Teleport>();
		counter = 0;
		TextAsset levelFile = Resources.Load("levels/ch" + currentChapter + "/level" + currentLevel) as TextAsset;
		StringReader reader = new StringReader(levelFile.text);
		string line;
		
		float xPos = originX;
		float zPos = levelHeight * zWidth + originZ;
		int row = 0;

		// The background pattern pulses with the highest band; walls are added per ring by
		// AddEqFx.
		eqFxDrivers[5].AddListener(GameObject.Find("bgd_pattern"));
		
		while ((line = reader.ReadLine()) != null)
		{
			int col = 1;
			if (line.StartsWith(" ") || line.StartsWith("<"))
			{
				// A second tile layer starts again at the top-left, so its cells overlay the first
				// layer's grid.
				if (line.Contains("Tile Layer 2"))
				{
					zPos = levelHeight * zWidth + originZ;
					xPos = originX;
					row = 0;
				}
				if (line.Contains("timed"))
				{
					timed = true;
					// The turn limit is read as two fixed-position digits on the markup line that
					// contains "timed".
					counter = System.Convert.ToInt32(line.Substring(32,2));
				}
			}
			else
			{
				string[] cells = line.Split(',');
				xPos = originX;
				// Each row moves one zWidth down before placement: with 20 rows, zWidth 1 and
				// originZ 0, the first row sits at z 19 and the last at z 0.
				row++;
				zPos -= zWidth;
				foreach(string cell in cells)
				{
					// Empty strings, such as one after a trailing comma, advance neither col nor
					// xPos. Unknown codes still take up a column.
					if (!cell.Equals(string.Empty))
					{
						switch(cell)
						{
						case "1": // floor
							break;
						case "2": // wall
							GameObject wall = Instantiate(wallPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							AddEqFx(wall, row, col);
							entities.Add(wall);
							break;
						//### ENEMIES ###//
						//# STATIONARY
						case "3":
						// Codes 3 to 7 give stationary enemies of level 1 to 5; the mover blocks
						// below use the same offset pattern.
						case "4":
						case "5":
						case "6":
						case "7":
							GameObject enemy = Instantiate(enemyPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							enemy.GetComponent<Enemy>().Level = System.Convert.ToInt32(cell) - 2;
							enemy.GetComponent<Enemy>().Type = EnemyType.STATIONARY;
							entities.Add(enemy);
							enemies.Add(enemy.GetComponent<Enemy>());
							break;
						//# TELEPORTS
						//# Single
						case "8":
						case "9":
						case "10":
						case "11":
						case "12":
							GameObject teleport = Instantiate(teleportPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject;
							Teleport singleTele = teleport.GetComponent<Teleport>();
							singleTele.Activated = true;
							singleTele.IsMoving = false;
							singleTele.Key = System.Convert.ToInt32(cell) - 8;
							// Codes 8 to 12 map to keys 0 to 4. The second tile with a key links
							// both tiles to each other.
							if (telePool.ContainsKey(singleTele.Key))
							{
								singleTele.Endpoint = telePool[singleTele.Key][0];
								telePool[singleTele.Key][0].Endpoint = singleTele;
							}
							else
							{
								telePool.Add(singleTele.Key, new List<Teleport>(new Teleport[]{singleTele}));
							}
							entities.Add(teleport);
							teleports.Add(singleTele);
							break;
						//# Multi
						case "13":
						case "14":
						case "15":
						case "16":
						case "17":
							GameObject mTele = Instantiate(teleportPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject;
							Teleport multiTele = mTele.GetComponent<Teleport>();
							multiTele.IsMoving = true;
							multiTele.Key = System.Convert.ToInt32(cell) - 13;
							// Codes 13 to 17 map to keys 0 to 4. Each new tile links to the last
							// one in its pool, both ways. When the pool count is even, the newest
							// pair is activated if count/2 is odd: count 2 turns it on, count 4
							// off, count 6 on. The odd-numbered tile's Activated is not set here.
							if (telePool.ContainsKey(multiTele.Key))
							{
								multiTele.Endpoint = telePool[multiTele.Key][telePool[multiTele.Key].Count-1];
								telePool[multiTele.Key][telePool[multiTele.Key].Count-1].Endpoint = multiTele;
								telePool[multiTele.Key].Add(multiTele);
								if (telePool[multiTele.Key].Count%2 == 0)
								{
									multiTele.Activated = (!(telePool[multiTele.Key].Count/2 % 2 == 0));
									telePool[multiTele.Key][telePool[multiTele.Key].Count-2].Activated = (!(telePool[multiTele.Key].Count/2 % 2 == 0));
								}
							}
							else
							{
								telePool.Add(multiTele.Key, new List<Teleport>(new Teleport[]{multiTele}));
							}
							entities.Add(mTele);
							teleports.Add(multiTele);
							break;
						//# DOORS
						case "18":
						case "19":
						case "20":
						case "21":
						case "22":
							GameObject door = Instantiate(doorPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject;
							// Codes 18 to 22 give doors with power levels 1 to 5.
							door.GetComponent<Door>().PowerLevel = System.Convert.ToInt32(cell) - 17;
							entities.Add(door);
							break;
						case "23": // exit
							entities.Add(Instantiate(exitPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject);
							break;
						case "24": // start position
							GameObject playerGO = Instantiate(playerPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							entities.Add(playerGO);
							player = playerGO.GetComponent<Player>();
							break;
						//## ENEMIES - UP
						case "25":
						case "26":
						case "27":
						case "28":
						case "29":
							GameObject enemy_mUp = Instantiate(enemyPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							enemy_mUp.GetComponent<Enemy>().Level = System.Convert.ToInt32(cell) - 24;
							enemy_mUp.GetComponent<Enemy>().Type = EnemyType.UP_MOVER;
							entities.Add(enemy_mUp);
							enemies.Add(enemy_mUp.GetComponent<Enemy>());
							break;
						//## ENEMIES - DOWN
						case "30":
						case "31":
						case "32":
						case "33":
						case "34":
							GameObject enemy_mDn = Instantiate(enemyPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							enemy_mDn.GetComponent<Enemy>().Level = System.Convert.ToInt32(cell) - 29;
							enemy_mDn.GetComponent<Enemy>().Type = EnemyType.DOWN_MOVER;
							entities.Add(enemy_mDn);
							enemies.Add(enemy_mDn.GetComponent<Enemy>());
							break;
						//## ENEMIES - LEFT
						case "35":
						case "36":
						case "37":
						case "38":
						case "39":
							GameObject enemy_mLt = Instantiate(enemyPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							enemy_mLt.GetComponent<Enemy>().Level = System.Convert.ToInt32(cell) - 34;
							enemy_mLt.GetComponent<Enemy>().Type = EnemyType.LEFT_MOVER;
							entities.Add(enemy_mLt);
							enemies.Add(enemy_mLt.GetComponent<Enemy>());
							break;
						//## ENEMIES - RIGHT
						case "40":
						case "41":
						case "42":
						case "43":
						case "44":
							GameObject enemy_mRt = Instantiate(enemyPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							enemy_mRt.GetComponent<Enemy>().Level = System.Convert.ToInt32(cell) - 39;
							enemy_mRt.GetComponent<Enemy>().Type = EnemyType.RIGHT_MOVER;
							entities.Add(enemy_mRt);
							enemies.Add(enemy_mRt.GetComponent<Enemy>());
							break;
						//## ENEMIES - PATH
						case "45":
						case "46":
						case "47":
						case "48":
						case "49":
							GameObject enemy_mPath = Instantiate(enemyPrefab, new Vector3(xPos, 0.0f, zPos), Quaternion.identity) as GameObject;
							enemy_mPath.GetComponent<Enemy>().Level = System.Convert.ToInt32(cell) - 44;
							enemy_mPath.GetComponent<Enemy>().Type = EnemyType.PATH_MOVER;
							entities.Add(enemy_mPath);
							enemies.Add(enemy_mPath.GetComponent<Enemy>());
							break;
						//### POWERUPS ###//
						case "50": // power up
							entities.Add(Instantiate(powerUpPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject);
							break;
						case "51": // ghost
							entities.Add(Instantiate(ghostPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject);
							break;
						case "52": // antimatter
							entities.Add(Instantiate(antimatterPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject);
							break;
						case "53": // stored power up
							entities.Add(Instantiate(storedPowerUpPrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject);
							break;
						case "54": // haste
							entities.Add(Instantiate(hastePrefab, new Vector3(xPos, -0.5f, zPos), Quaternion.identity) as GameObject);
							break;
						}
						// col is 1-based and feeds AddEqFx along with row, which was already
						// incremented for this row.
						col++;
						xPos += xWidth;
					}
				}
			}
		}
		
		//# Show tutorial screen(s) if available
		if (levelFirstPlay)
		{
			AddTutorials();
			NewLevelZoom();
		}
	}
	
	/// <summary>
	/// The sequence scales the globes label up by 10 and back over 0.4 s. It is kept after
	/// completion so UpdateGUI can rewind and replay it, and it is rebuilt on each load because
	/// Restart's HOTween.Kill removes the old one.
	/// </summary>
	void SetupTweens()
	{
		gcSequence = new Sequence();
	    gcSequence.autoKillOnComplete = false;
		Vector3 originalScale = globesCollected.transform.localScale;
	    gcSequence.Append(HOTween.To(globesCollected.transform,0.2f,new TweenParms()
	        .Prop("localScale",new Vector3(originalScale.x+10.0f,originalScale.y+10.0f,originalScale.z))
	        .Pause()));
	    gcSequence.Append(HOTween.To(globesCollected.transform,0.2f,new TweenParms()
	        .Prop("localScale",new Vector3(originalScale.x,originalScale.y,originalScale.z))
	        .Pause()));
	}
	
	/// <summary>
	/// Saves the camera's placed pose, jumps it to y -10, z 10 with zero pitch, and eases back over
	/// 1 s. Only the position tween calls ZoomComplete.
	/// </summary>
	void NewLevelZoom()
	{
		Vector3 finalPos = Camera.main.transform.position;
		Vector3 finalRot = Camera.main.transform.eulerAngles;
		Camera.main.transform.position = new Vector3(finalPos.x, -10.0f, 10.0f);
		Camera.main.transform.eulerAngles = new Vector3(0.0f, finalRot.y, finalRot.z);
		HOTween.To(Camera.main.transform,1.0f,new TweenParms().Prop("position", finalPos, false).Ease(EaseType.EaseOutCubic).OnComplete(ZoomComplete));
		HOTween.To(Camera.main.transform,1.0f,new TweenParms().Prop("eulerAngles", finalRot).Ease(EaseType.EaseOutCubic));
	}
	
	/// <summary>
	/// Clearing the flag lets Update lift InputLock.
	/// </summary>
	void ZoomComplete()
	{
		cameraZooming = false;
	}
	
	/// <summary>
	/// Tutorials are keyed by "chapter_level": 1_1, 1_6 and 4_1. iPhone builds get the touch
	/// variants.
	/// </summary>
	void AddTutorials()
	{
		switch(currentChapter + "_" + currentLevel)
		{
		case "1_1":
			GameObject tutorial_Left = Instantiate(tutorialPrefab, Tutorial.POSITION_LEFT, Quaternion.identity) as GameObject;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				tutorial_Left.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_MOVE_iOS);
			}
			else
			{
				tutorial_Left.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_MOVE_KEYS);
			}
			GameObject tutorial_Right = Instantiate(tutorialPrefab, Tutorial.POSITION_RIGHT, Quaternion.identity) as GameObject;
			tutorial_Right.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_REFLECT);
			break;
		case "1_6":
			tutorial_Right = Instantiate(tutorialPrefab, Tutorial.POSITION_RIGHT, Quaternion.identity) as GameObject;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				tutorial_Right.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_RELOAD_iOS);
			}
			else
			{
				tutorial_Right.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_RELOAD_KEYS);
			}
			break;
		case "4_1":
			tutorial_Right = Instantiate(tutorialPrefab, Tutorial.POSITION_RIGHT, Quaternion.identity) as GameObject;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				tutorial_Right.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_POWER_iOS);
			}
			else
			{
				tutorial_Right.GetComponent<Tutorial>().SetScreen(Tutorial.TUTORIAL_POWER_KEYS);
			}
			break;
		}
	}
	
	/// <summary>
	/// Walls are assigned to drivers in rings from the edge inward, using levelWidth for both axes.
	/// With width 20: halfW is 10 and divisor 0.6. Row 1, col 1 gives ceil(0.6) = 1, so driver 0.
	/// Row 10 gives ceil(6) = 6, so driver 5. Row 11 folds to 10 and row 20 folds to 1. The smaller
	/// of the two indices wins, so the outer ring pulses with the low band and the centre with the
	/// high band.
	/// </summary>
	private void AddEqFx(GameObject go, int row, int col)
	{
		int value;
		int halfW = Mathf.CeilToInt(levelWidth/2.0f);
		float divisor = eqFxDrivers.Length / (levelWidth * 0.5f);
		row = (row > halfW) ? halfW - (row-halfW) + 1 : row;
		col = (col > halfW) ? halfW - (col-halfW) + 1 : col;
		int xCentreIndx = Mathf.CeilToInt(row * divisor);
		int yCentreIndx = Mathf.CeilToInt(col * divisor);
		value = Mathf.Min(xCentreIndx, yCentreIndx);
		
		eqFxDrivers[value-1].AddListener(go);
	}
	
	/// <summary>
	/// Evolution levels 0 to 5 run white, red, yellow, green, blue, purple; any other value gives
	/// black.
	/// </summary>
	private Color GetColorForEvoLevel(int level)
	{
		Color col;
		switch(level)
		{
			case 0: col = Color.white; break;
			case 1: col = Color.red; break;
			case 2: col = Color.yellow; break;
			case 3: col = Color.green; break;
			case 4: col = Color.blue; break;
			case 5: col = new Color(0.5f,0.0f,0.83f); break;
			default: col = Color.black; break;
		}
		return col;
	}
}
