using UnityEngine;

public class MusicManager : MonoBehaviour {
	
	public AudioSource audioSource;
	public AudioClip[] playlist;
	public int currentTrack;
	public bool loopPlaylist;
	public bool autoAdvance;
	public bool paused;
	
	private bool mute;
	private bool loopTrack;
	private float unmutedVolume;
	
	void Start ()
	{
		paused = true;
	}
	
	void Update () {
		
		//if it's at the end of a track:
		if(loopPlaylist && !audioSource.isPlaying && !paused && !LoopTrack)
		{
			//If its the last song, go to the first one.
			if(currentTrack==playlist.Length-1)
				GoToAndPlay(0);
			else
				Next();	
		}
		
	}
	
	public string GetCurrentTrackName()
	{
		//Outputs track name witout extension:
		return playlist[currentTrack].name;
	}
	
	public void Next()
	{
		//if the current track is  the end, stay
		GoToAndPlay(currentTrack == playlist.Length-1? currentTrack  : currentTrack+1);	
	}
	
	public void Previous()
	{
		//if the current track is the first, stay
		GoToAndPlay(currentTrack == 0? currentTrack  : currentTrack-1);	
	}
	
	public void Play()
	{
		paused = false;
		audioSource.Play();
	}
	
	public void Pause()
	{
		paused = true;
		audioSource.Pause();
	}
	
	public bool IsPlaying()
	{
		return audioSource.isPlaying;
	}
	
	public bool Mute
	{
		get {return mute;}
		set
		{
			// Only a real change is acted on, so setting mute twice cannot overwrite the
			// remembered volume with zero.
			if(mute!=value)
			{
				mute = value;
				if(mute)
				{
					unmutedVolume = audioSource.volume;
					audioSource.volume = 0;
				}
				else
				{
					//reset volume:
					audioSource.volume = unmutedVolume;
				}
			}
		}
	}
	
	public void GoToAndPlay(int trackNumber)
	{
		paused=false;
		audioSource.Stop();
		// trackNumber must be a valid playlist index.
		currentTrack = trackNumber;
		audioSource.clip = playlist[currentTrack];
		audioSource.Play();
	}
	
	public bool LoopTrack
	{
		get {return loopTrack;}
		set
		{
			loopTrack = value;
			audioSource.loop = loopTrack;
		}
	}
}
