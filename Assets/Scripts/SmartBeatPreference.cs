/*
 * Holds the SmartBeat settings for one platform; being serializable, Unity can store it inside an
 * asset and edit it in the Inspector.
 */
using System;
using UnityEngine;


[Serializable]
public class SmartBeatPreference
{
	[SerializeField] public bool isDevelop = false;
	[SerializeField] public bool screenshot = false;
	[SerializeField] public bool log = false;
	[SerializeField] public bool SIGSEGVDetection = false;
	[SerializeField] public RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
	//警告テキストの表示
	[SerializeField] public bool showSetting = true;
	// API Key
	[SerializeField] public string apiKey = "";
	// Debug Log
	[SerializeField] public string debugLog = "";
	// Log Redirect
	[SerializeField] public string logRedirect = String.Empty;
}
