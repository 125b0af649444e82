/// <summary>
/// The values UpdateGUI last drew, so unchanged HUD blocks are skipped.
/// </summary>
public class GUIData {
	public bool antimatter;
	public int ghost;
	public int hasted;
	public int power;
	public int sp;
	public int level;
	public int counter;
}
