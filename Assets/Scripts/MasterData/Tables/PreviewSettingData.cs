using System;
using System.Collections.Generic;

/// <summary>GlobalResources.previewSettingData: rows of PreviewSettingElement, found by the first column of the file.</summary>
public class PreviewSettingData : MasterTable<PreviewSettingData, PreviewSettingElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class PreviewSettingElement
{
	public int DollyInLimit;
	public int DollyOutLimit;
	/// <summary>Local place and rotation (Euler angles) of the preview camera.</summary>
	public UnityEngine.Vector3 camera_position;
	public UnityEngine.Vector3 camera_rotation;
	public bool is_orthographic;
	/// <summary>Orthographic view size in hundredths (160: 1.6).</summary>
	public int view_size;

	/// <summary>Puts the camera where the setting says; an orthographic one also gets the view size.</summary>
	public void PreviewSetting(UnityEngine.Camera camera)
	{
		camera.transform.localPosition = camera_position;
		camera.transform.localEulerAngles = camera_rotation;
		camera.orthographic = is_orthographic;
		if (is_orthographic)
		{
			camera.orthographicSize = view_size * 0.01f;
		}
	}
}
