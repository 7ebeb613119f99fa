/*
 * Flips permmisionFlag each time the button receives OnClick.
 */
using UnityEngine;

public class PermmisionButton : MonoBehaviour
{
	public bool permmisionFlag;
	void OnClick(){
		this.permmisionFlag = !this.permmisionFlag;
	}
}
