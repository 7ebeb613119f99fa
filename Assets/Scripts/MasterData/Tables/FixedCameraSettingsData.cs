using System;
using System.Collections.Generic;

/// <summary>GlobalResources.fixedCameraSettingsData: rows of FixedCameraSettingsElement, found by the first column of the file.</summary>
public class FixedCameraSettingsData : MasterTable<FixedCameraSettingsData, FixedCameraSettingsElement>
{
	/// <summary>The run speed of the players on a map (run_speed); the players' default (PlayerConstantData) where the map sets none.</summary>
	public float this[long fieldNo]
	{
		get
		{
			FixedCameraSettingsElement setting = find(fieldNo);
			return setting != null && setting.run_speed > 0f ? setting.run_speed : new FieldPlayerController.PlayerConstantData().runSpeed;
		}
	}

	/// <summary>Whether the map has a fixed camera (it has a row).</summary>
	public bool IsFixedCameraMap(long fieldNo) { return find(fieldNo) != null; }

	/// <summary>Fills in the fixed camera of a map; the values are left as they are for a map without one.</summary>
	public void GetFixedCameraSetting(long fieldNo, ref float distance, ref float rotateXMin, ref float rotateXMax, ref float distanceMin, ref float distanceMax, ref float correctRot)
	{
		FixedCameraSettingsElement setting = find(fieldNo);
		if (setting == null)
		{
			return;
		}
		distance = setting.distance;
		rotateXMin = setting.rotate_x_min;
		rotateXMax = setting.rotate_x_max;
		distanceMin = setting.distance_min;
		distanceMax = setting.distance_max;
		correctRot = setting.correct_rotation;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class FixedCameraSettingsElement
{
	public float distance;
	public float rotate_x_min;
	public float rotate_x_max;
	public float distance_min;
	public float distance_max;
	/// <summary>Turn applied to the camera on the map.</summary>
	public float correct_rotation;
	/// <summary>Run speed of the players on the map (0: the default).</summary>
	public float run_speed;
}
