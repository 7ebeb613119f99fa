/*
 * Base button command whose Execute does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class ButtonCommandComponent : MonoBehaviour, ICommand {
	virtual public void Execute(){
	
	}
}
