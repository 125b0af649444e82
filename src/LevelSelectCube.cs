using UnityEngine;
using Holoville.HOTween;	

public class LevelSelectCube : MonoBehaviour {

	public int level;
	public Material lockedMat;
	public Material unplayedMat;
	public Material playedMat;
	public GameObject thumb;
	
	private LevelState levelState;
	
	private Vector3 initPos;
	private Sequence errorPressAnim;
	
	private int world;
	private MenuManager mm;
	
	/// <summary>
	/// initPos is captured once at start, so the error animation always returns the cube to where
	/// it began.
	/// </summary>
	void Start () {
		mm = Camera.main.GetComponent<MenuManager>();
		initPos = gameObject.transform.position;
		//Animation performed when a user attempts to enter a level that's locked:
		errorPressAnim  = new Sequence();
		// Kept alive after completion so OnPress can rewind and replay the same sequence on every
		// locked press.
		errorPressAnim.autoKillOnComplete = false;
		// Relative move of 3 along z, then an absolute move back to initPos, giving a
		// push-in-and-return.
		errorPressAnim.Append( HOTween.To(gameObject.transform, 0.5f, new TweenParms ().Prop ("position", new Vector3(0,0,3), true)) );
		errorPressAnim.Append(HOTween.To(gameObject.transform, 0.5f, new TweenParms ().Prop ("position", initPos, false)));
	}
	
	void OnPress()
	{
		switch(LevelState)
		{
		
		case LevelState.LOCKED:
			// In debug mode locked levels can be entered like unlocked ones.
			if(mm.debugMode)
			{
				PlayerPrefs.SetInt("currentLevel", level);
				PlayerPrefs.Save();
				mm.OnLevelSelect();
			}
			else
			{
				errorPressAnim.Rewind();
				errorPressAnim.Play();
			}
			break;
		
		case LevelState.UNLOCKED:
		case	LevelState.PLAYED:
				PlayerPrefs.SetInt("currentLevel", level);
				PlayerPrefs.Save();
				mm.OnLevelSelect();
			break;
		}
	}
	
	//Should happen after each return from a Level.
	public void Refresh()
	{
		// Progress is stored per world under the key "world_level", for example "2_7" for world 2,
		// level 7.
		world = Camera.main.GetComponent<MenuManager>().currentWorld;
		
		//Start by killing all outstanding animations (in case there were any!):
		HOTween.Kill(renderer.material);
		
		//Each time a level is entered, reset to the proper rotation (in case a haste ability was employed):
		transform.eulerAngles = new Vector3(0, 180, 180);
		
		//If we enter a level we've never seen, we need to create that element in PlayerPrefs. Having not
		//encountered it, its should be 0 and not have an initial value to reference. We do that here:
		if(!PlayerPrefs.HasKey(world + "_" + level))
		{
			//First level of every world always defaults to unlocked:
			if(level == 1)
			{
				PlayerPrefs.SetInt(world + "_" + level, (int)LevelState.UNLOCKED);
				LevelState =LevelState.UNLOCKED;
			}
			else
			{
				// Stored ints are cast straight to LevelState, so 0 and 1 must stay the LOCKED and
				// UNLOCKED values.
				PlayerPrefs.SetInt(world + "_" + level, (int)LevelState.LOCKED);
				LevelState =LevelState.LOCKED;
			}
				
		}
		else
		{
			LevelState = (LevelState) PlayerPrefs.GetInt(world + "_" + level);
		}
		
		//To be certain, save PlayerPrefs:
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Setting the state also swaps materials, the shaker and the thumbnail, so assign it even when
	/// the value is unchanged to redraw.
	/// </summary>
	public LevelState LevelState
	{
		get{return levelState;}
		set{
			levelState = value;
			switch(levelState)
			{
			case LevelState.LOCKED:
				thumb.SetActive(false);
				GetComponent<Shaker>().Stop();
				renderer.material = lockedMat;
				renderer.material.color = Color.white;
				break;
			case LevelState.UNLOCKED:
				thumb.SetActive(false);
				renderer.material = unplayedMat;
				GetComponent<Shaker>().Shake();
				// Loops forever in yoyo between the material colour and the world colour; Refresh
				// kills this tween before a state is set again.
				HOTween.To(renderer.material, 1f, new TweenParms().Prop("color", GetColorForEvoLevel(world)).Loops(-1, LoopType.Yoyo));
				
				break;
			case LevelState.PLAYED:
				GetComponent<Shaker>().Stop();
				renderer.material = playedMat;
				renderer.material.color= GetColorForEvoLevel(world);
				thumb.SetActive(true);
				// Thumbnail path follows "thumbs/worldN/worldN_levelM_thumb"; for world 2, level 3
				// that is "thumbs/world2/world2_level3_thumb".
				thumb.renderer.material.mainTexture = Resources.Load("thumbs/world"+world+"/world"+world+"_level"+level+"_thumb")as Texture;
				// Adding 0.4 to each channel lightens the thumbnail tint, for example red becomes
				// (1.4, 0.4, 0.4).
				thumb.renderer.material.color = GetColorForEvoLevel(world) + new Color(0.4f,0.4f,0.4f);
				break;
			}
		}
	}
	
	/// <summary>
	/// The parameter takes a world number; worlds 0 to 5 have colours and anything else falls back
	/// to black.
	/// </summary>
	private Color GetColorForEvoLevel(int level)
	{
		switch(level)
		{
		case 0:
			return Color.grey;
		case 1:
			return Color.red;
		case 2:
			return Color.yellow;
		case 3:
			return Color.green;
		case 4:
			return Color.blue;
		case 5:
			return new Color(0.5f, 0.0f, 0.83f);
		}
		return Color.black;
	}

	
	
}
