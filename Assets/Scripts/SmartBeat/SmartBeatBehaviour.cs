/*
 * Loads the SmartBeat preferences at Awake, picks the entry matching the running platform, passes
 * its settings to SmartBeat, and forwards application pause changes.
 */
using UnityEngine;
using System;


namespace SmartBeat
{
	public class SmartBeatBehaviour : MonoBehaviour
	{
		// Use this for initialization
		void Awake ()
		{
			// The as cast gives null for a missing asset or one of another type; both skip all
			// setup.
			SmartBeatPreferences pref = Resources.Load(CommonConstants.SETTING_PATH) as SmartBeatPreferences;
			if (pref == null)
			{
				return;
			}
			SmartBeatPreference config = pref.Find (Application.platform, false);
			if (config == null)
			{
				return;
			}
			init (config);
			// Reached only after init, so a missing config leaves this object bound to its scene.
			DontDestroyOnLoad (gameObject);
			
		}

		void init (SmartBeatPreference pref)
		{
			SmartBeat.init(pref.apiKey, true, pref.SIGSEGVDetection);

			if (!String.IsNullOrEmpty(pref.debugLog))
			{
				SmartBeat.enableDebugLog(pref.debugLog);
			}

			if (!String.IsNullOrEmpty(pref.logRedirect))
			{
				SmartBeat.enableLogRedirect(pref.logRedirect);
			}

			if (pref.screenshot)
			{
				// Screenshot
				SmartBeat.enableScreenshot();
			}

			if(pref.log){
				// Log 
				SmartBeat.enableLog();
			}
		}

		void OnApplicationPause(bool pauseStatus){
			SmartBeat.onPause(pauseStatus);
		}
	}	
}
