/*
 * A component with nothing but an empty constructor.
 */
using UnityEngine;

public class ProtoDebugMenu : MonoBehaviour {
	public ProtoDebugMenu(){
	}
}
