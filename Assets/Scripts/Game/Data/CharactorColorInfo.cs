using UnityEngine;

/// <summary>One selectable hair or skin colour of character creation (colour list master data).</summary>
public class CharactorColorInfo
{
	public int id;
	public string name;
	public Color color;
}
