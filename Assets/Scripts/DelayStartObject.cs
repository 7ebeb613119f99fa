/*
 * Hides TargetObject at Start, then shows it once DelayTime seconds of fixed steps have passed.
 */
using UnityEngine;

public class DelayStartObject : MonoBehaviour
{
	[SerializeField]
	private GameObject TargetObject;
	//表示・非表示制御するオブジェクト

	[SerializeField]
	private float DelayTime = 0f;
	//ディレイ時間

	private float elapsedTime = 0f;
	//経過時間

	private void Start()
	{
		TargetObject.SetActive(false);
		elapsedTime = 0f;
	}

	private void FixedUpdate()
	{
		if (TargetObject.activeSelf)
		{
			return;
		}
		// Time is not reset after showing, so if the object is deactivated later, it is shown
		// again on the next step.
		if (elapsedTime < DelayTime)
		{
			elapsedTime += Time.fixedDeltaTime;
		}
		else
		{
			TargetObject.SetActive(true);
		}
	}
}
