/// <summary>
/// The project's render/physics layer numbers (GameObject.layer, camera culling masks as 1 &lt;&lt; layer).
/// Water and UI are the engine's built-in layers; the rest are the project's user layers (8 and up).
/// </summary>
public class AvabelLayerMask
{
	public static readonly AvabelLayerMask inst = new AvabelLayerMask();

	public readonly int WATER = 4;
	public readonly int UI = 5;
	public readonly int GROUND = 8;
	public readonly int BACKGROUND = 9;
	public readonly int MOVE_FLOOR = 10;
	public readonly int ENEMY = 11;
	public readonly int RECEIVE_LIGHT = 12;
	public readonly int PREVIEW = 13;
	public readonly int WORK = 14;
	public readonly int UI_EFFECT = 15;
	public readonly int FULLSCREEN_UI = 16;
	public readonly int OVERLAY_UI = 17;
}
