/*
 * Replaces SystemIcon's SettingPosition with an empty body, so that step does nothing.
 */
using UnityEngine;

public class SystemIcon2 : SystemIcon {

	protected override void SettingPosition()
	{      
    }
	
}
