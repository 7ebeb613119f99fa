using System;
using System.Collections.Generic;

/// <summary>GlobalResources.cameraZoomData: rows of CameraZoomElement, found by the first column of the file.</summary>
public class CameraZoomData : MasterTable<CameraZoomData, CameraZoomElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class CameraZoomElement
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
