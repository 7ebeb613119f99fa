/// <summary>
/// One hit area of a monster (Monster.damage_area): a cylinder of damage_radius, as tall as it is
/// wide, centred at an offset (position_x/y/z, in the bone's rotation, world units) from the bone
/// named bone_name. A zero radius marks the end of the used areas.
/// </summary>
public class DamageArea
{
	public string bone_name;
	public float position_x;
	public float position_y;
	public float position_z;
	public float damage_radius;
}
