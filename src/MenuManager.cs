using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Holoville.HOTween;

public class MenuManager : MonoBehaviour {

	public TextAsset logo;
	public bool debugMode;
	public bool erasePlayerPrefsOnStart;
	public Vector3 logoPosition;
	public Vector3 levelSelectPosition;
	public GameObject wallPrefab;
	public GameObject worldIndicator;
	public WorldSelector previousWorldSelector;
	public WorldSelector nextWorldSelector;
	public float logoCycleDelay;
	public int currentWorld;
	private List<GameObject> logoObjects;
	private List<GameObject> levelSelectors;
	private MusicManager musicManager;
	private bool inputLock;
	public GameObject mmPrefab;
	private UICamera uic;
	
	void Start()
	{
		//make sure we enable inputs after a slight delay from starting:
		inputLock = true;
		uic = Camera.main.GetComponent<UICamera>();
		// UI input stays off until Update sees half a second since load, so a press left over from
		// the previous scene is ignored.
		uic.enabled =false;
		
		if(erasePlayerPrefsOnStart)
		{
			PlayerPrefs.DeleteAll();
		}
		
		//add support for persistent music manager
		GameObject MMGo = GameObject.Find("MusicManager");
		
		// The music manager survives scene loads, so this block, including HOTween setup and
		// screen resolution, runs only on the first menu visit.
		if(MMGo==null)
		{
			MMGo = Instantiate(mmPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			MMGo.name = "MusicManager";
			
			DontDestroyOnLoad(MMGo);
			
			HOTween.Init(false, false, true);
			HOTween.EnableOverwriteManager();
			
			//Set up the players screen size:
			if(!PlayerPrefs.HasKey("screenWidth"))
			{
				// Default window of 768 by 1024; the first run also stores defaults so later runs
				// read saved values.
				Screen.SetResolution(768, 1024, false);
				PlayerPrefs.SetInt("screenWidth", 768);
				PlayerPrefs.SetInt("screenHeight", 1024);
				PlayerPrefs.SetInt("fullscreen", 0);
				PlayerPrefs.SetInt("mute", 0);
				PlayerPrefs.Save();
			}
			else
			{
				Screen.SetResolution(PlayerPrefs.GetInt("screenWidth"), 
				                     PlayerPrefs.GetInt("screenHeight"), 
				                     PlayerPrefs.GetInt("fullscreen")==1);
			}
		}
		
		//update image for info button
		GameObject btn = GameObject.Find("CreditsButton");
		btn.GetComponent<CreditsButton>().enabled = false;
		btn.GetComponent<SettingsButton>().enabled = true;
		btn.GetComponent<GUITexture>().texture = btn.GetComponent<SettingsButton>().tex;
		musicManager = MMGo.GetComponent<MusicManager>();
		musicManager.LoopTrack = true;
		musicManager.GoToAndPlay(0);
		// Mute is read after GoToAndPlay, so the track starts playing and then goes silent if mute
		// is saved.
		musicManager.Mute = PlayerPrefs.GetInt("mute")==1;
		
		
		
		// DrawLevelSelector must come before Refresh, which iterates levelSelectors.
		DrawLogo();
		DrawWorldSelector();
		DrawLevelSelector();
		Refresh();
	}
	
	void Update()
	{
		if(Time.timeSinceLevelLoad > 0.5f && inputLock)
		{
			inputLock = false;
			uic.enabled = true;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	void DrawWorldSelector()
	{
		//starts up the rotating animation:
		worldIndicator.GetComponent<WorldIndicator>().Animate();
		
		//If we're starting the game for the first time, then our current world will be 0. Make it so
		//Our first world is 1:
		if(PlayerPrefs.HasKey("currentWorld"))
			currentWorld = PlayerPrefs.GetInt("currentWorld");
		else 
		{
			currentWorld = 1;
			PlayerPrefs.SetInt("currentWorld", 1);
		}
		
		//Start the worldIndicator object at the appropriate level:
		for(int i = PlayerPrefs.GetInt("currentWorld");i>0; i--)
		{
			// The indicator steps up once per world, for example three calls for world 3.
			worldIndicator.GetComponent<Player>().IncreaseEvolutionLevel();
		}
		
		PlayerPrefs.Save();
	}
	
	void DrawLevelSelector()
	{
		levelSelectors = new List<GameObject>();
		//Collect the 10 level selectors:
		for(int i=1;i<11;i++)
		{
			// Expects scene objects named LevelSelector_1 to LevelSelector_10.
			levelSelectors.Add(GameObject.Find("LevelSelector_"+i));
		}
	}
	
	public void WorldChange(int dir)
	{
		if(dir==1)
		{
			currentWorld++;
			worldIndicator.GetComponent<Player>().IncreaseEvolutionLevel();
		}
		else
		{
			currentWorld--;
			worldIndicator.GetComponent<Player>().DecreaseEvolutionLevel();
		}
		
		//Save the world preference:
		PlayerPrefs.SetInt("currentWorld", currentWorld);
		PlayerPrefs.Save();
		
		//Refresh the state of each level:
		Refresh();
	}
	
	public void OnSettingsSelect()
	{
		//Before going to the next level, destroy every game object in the Scene menu and clear the list:
		foreach(GameObject wall in logoObjects)
		{
			Destroy(wall);
		}
		logoObjects.Clear();
		
		//Make sure we remove all left-over Tweens
		HOTween.Kill();
		Application.LoadLevel("Settings");
	}
	
	public void OnCreditsSelect()
	{
		//Before going to the next level, destroy every game object in the Scene menu and clear the list:
		foreach(GameObject wall in logoObjects)
		{
			Destroy(wall);
		}
		logoObjects.Clear();
		
		//Make sure we remove all left-over Tweens
		HOTween.Kill();
		Application.LoadLevel("Credits");
	}
	
	public void OnLevelSelect()
	{
		//Before going to the next level, destroy every game object in the Scene menu and clear the list:
		foreach(GameObject wall in logoObjects)
		{
			Destroy(wall);
		}
		logoObjects.Clear();
		
		//Make sure we remove all left-over Tweens
		HOTween.Kill();
		//Load the next level
		Application.LoadLevel("Main");
	}
	
	public void Refresh()
	{
		//makes sure the the next/previous arrows are enabled/disabled:
		foreach(GameObject obj in levelSelectors)
		{
			obj.GetComponent<LevelSelectCube>().Refresh();
		}
		
		// The next arrow needs every level in the world played and a world below 5; debug mode
		// enables it regardless.
		nextWorldSelector.Activated = CheckForWorldComplete() && currentWorld<5 || debugMode;
		previousWorldSelector.Activated = currentWorld>1;
	}
	
	private bool CheckForWorldComplete()
	{
		bool isComplete = true;
		foreach(GameObject obj in levelSelectors)
		{
			// A single level that is not PLAYED makes the whole result false.
			isComplete = obj.GetComponent<LevelSelectCube>().LevelState==LevelState.PLAYED ? isComplete : false;
		}
		
		return isComplete;
	}
	
	private void DrawLogo()
	{
		float delay = 0;
		logoObjects = new List<GameObject>();
		StringReader reader = new StringReader(logo.text);
		string line = null;
		int wallCount = 0;
		
		float x;
		float y = logoPosition.y;
		
		while((line = reader.ReadLine()) != null)
        {
			string[] s = line.Split(',');
			x = logoPosition.x;
			// Each text line sits one unit lower, starting one below logoPosition.y.
			y --;
			
			foreach(string a in s)
			{
				// Empty cells are skipped without advancing x, so a doubled comma shifts nothing.
				if(!a.Equals(string.Empty))
				{
					switch(a)
					{
					    case "1":
						case "0":
							break;
						// Only "2" cells place a block; "0" and "1" keep their grid slot empty.
						case "2":
							GameObject go = Instantiate(wallPrefab, new Vector3(x, y,0), Quaternion.identity) as GameObject;
							go.AddComponent<TitleTween>();
							go.GetComponent<TitleTween>().destZ = 50.2f;
							go.GetComponent<TitleTween>().duration =3;
							go.GetComponent<TitleTween>().pauseAmount = 0.3f * Random.Range(1f,1.5f);
							go.GetComponent<TitleTween>().Animate();
							// Each block's delay grows by logoCycleDelay in reading order, for
							// example 0, 0.1, 0.2 with 0.1.
							go.GetComponent<LogoElement>().cycleDelay = delay;
							logoObjects.Add(go);
							go.GetComponent<LogoElement>().CycleColor();
							delay += logoCycleDelay;
							break;
					}
					
					x++;
					wallCount++;
				}
				
			}
		}
	}
	
}
