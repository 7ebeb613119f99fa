/*
 * Adds a red GUIText and, every 0.2 seconds, shows whether AssetBundleManager is set to load from
 * an external server in the editor.
 */
using UnityEngine;

public class TestResourcesExternal : MonoBehaviour {
	private GUIText myText;

	private float timeleft;
	private float updateInterval = 0.2f;

	public TestResourcesExternal(){
	}

	void Start(){
		if ( !GameSystemBase.EnableDebugLog ) {
			Destroy( gameObject );
		}

		Destroy( gameObject );
		myText = gameObject.AddComponent<GUIText>();
		myText.material.color = new Color( 1, 0, 0, 1 );
		myText.text = string.Empty;

		timeleft = updateInterval;
	}

	void Update(){
		// The timer is reset after each refresh, so the text changes at most once per
		// updateInterval.
		timeleft -= Time.deltaTime;
		if ( timeleft <= 0 ) {
			if ( AssetBundleManager.loadFromServerInEditor ) {
				myText.text = "ResourcesFromExternalServer:Use";
			} else {
				myText.text = string.Empty;
			}

			timeleft = updateInterval;
		}
	}
}
