// Stands in for the MeleeWeaponTrail sword-trail component: plain, it holds whether the trail is in use
// and draws nothing.
using UnityEngine;

public class MeleeWeaponTrail : MonoBehaviour
{
	[SerializeField] bool _use;

	public bool Use
	{
		get { return _use; }
		set { _use = value; }
	}
}
