/*
 * Cycles the whole mesh through red, yellow, green, blue, violet and white in an endless
 * restarting loop. The loop starts cycleDelay seconds after CycleColor is called, or after Start
 * when autoPlay is set, with Update counting that delay. The sequence tweens the public
 * currentColor field, and each update of the sequence copies that color into every vertex color of
 * the mesh.
 */
using UnityEngine;
using Holoville.HOTween;

public class LogoElement : MonoBehaviour 
{
	public float cycleDelay;
	public float cycleSpeed;
	public bool autoPlay;
	
	//private stuff
	private Mesh mesh;
	private Color32[] colors;
	private Sequence spectralSequence;
	
	private float counter;
	private bool timerStarted;
	public Color currentColor = Color.white;
	
	void Start()
	{
		if(autoPlay)
		{
			CycleColor();
		}
	}
	
	void Update()
	{
		if(timerStarted)
		{
			counter+=Time.deltaTime;
			if(counter>cycleDelay)
			{
				// Cleared before starting so the sequence is built only once for each CycleColor
				// call.
				timerStarted = false;
				StartCycle();
			}
		}
	}
	
	public void CycleColor()
	{
		timerStarted = true;
	}
	
	private void StartCycle()
	{
		mesh = GetComponent<MeshFilter>().mesh;
		colors = new Color32[mesh.vertices.Length];

		spectralSequence = new Sequence(new SequenceParms()
                    .AutoKill(false)
                    .Loops(-1, LoopType.Restart)
                    .OnUpdate(UpdateMesh));
		
		// Each of the six steps takes cycleSpeed/6, so a cycleSpeed of 3 gives half a second per
		// color and a 3-second loop.
		Tweener colorA = HOTween.To (this, cycleSpeed/6f, new TweenParms().Pause().Prop("currentColor", Color.red));
		Tweener colorB = HOTween.To (this, cycleSpeed/6f, new TweenParms().Pause().Prop("currentColor", Color.yellow));
		Tweener colorC = HOTween.To (this, cycleSpeed/6f, new TweenParms().Pause().Prop("currentColor", Color.green));
		Tweener colorD = HOTween.To (this, cycleSpeed/6f, new TweenParms().Pause().Prop("currentColor", Color.blue));
		Tweener colorE = HOTween.To (this, cycleSpeed/6f, new TweenParms().Pause().Prop("currentColor", new Color(0.5f, 0.0f, 0.83f)));
		Tweener colorF = HOTween.To (this, cycleSpeed/6f, new TweenParms().Pause().Prop("currentColor", Color.white));
		
		spectralSequence.Append(colorA);
		spectralSequence.Append(colorB);
		spectralSequence.Append(colorC);
		spectralSequence.Append(colorD);
		spectralSequence.Append(colorE);
		spectralSequence.Append(colorF);
		
		spectralSequence.Play();
	}
	
	private void UpdateMesh()
	{
		for(int i=0;i<colors.Length;i++)
		{
			colors[i] = currentColor;
		}
		
		mesh.colors32 = colors;
	}
	
}
