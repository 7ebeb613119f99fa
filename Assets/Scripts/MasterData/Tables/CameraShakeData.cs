using System;
using System.Collections.Generic;

/// <summary>GlobalResources.cameraShakeData: rows of CameraShakeElement, found by the first column of the file.</summary>
public class CameraShakeData : MasterTable<CameraShakeData, CameraShakeElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class CameraShakeElement
{
	public int distance;
	public int existTime;
	public int horizontalAmp;
	public int horizontalInterval;
	public int linkedCameraShakeID;
	public int linkedCameraZoomID;
	public int startTime;
	public string[] value;
	public int verticalAmp;
	public int verticalInterval;
}
