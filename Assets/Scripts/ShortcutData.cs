/*
 * Base shortcut entry with a kind. Its class type defaults to NONE.
 */
using UnityEngine;

public class ShortcutData
{
	public ShortcutKind kind;

	public ShortcutData()
	{
	}

	public virtual ShortCutDataType shortCutClassType
	{
		get
		{
			return ShortCutDataType.NONE;
		}
	}
}
