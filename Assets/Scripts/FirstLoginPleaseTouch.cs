/*
 * Places a touch marker effect in the world. Create spawns an empty object at the given position
 * carrying this component, and its Start fetches the named effect at the current quality, parents
 * it under that object and activates it. The static inst points at the most recently awakened
 * instance, and OnDestroy clears it and removes the effect.
 */
using System.Collections;
using UnityEngine;

public class FirstLoginPleaseTouch : MonoBehaviour
{
	static readonly string OBJECT_NAME = "FirstLoginPleaseTouch";
	static readonly string MARKER_NAME = "ef_btl_target_appeal_01";
	public static FirstLoginPleaseTouch inst;
	private GameObject m_MarkerObj;

	public static GameObject Create(Vector3 pos)
	{
		GameObject markerObject = new GameObject();
		markerObject.name = OBJECT_NAME;
		markerObject.AddComponent<FirstLoginPleaseTouch>().transform.position = pos;
		return markerObject;
	}

	private void Awake()
	{
		inst = this;
	}

	private void Start()
	{
		StartCoroutine(CreateMakerEffect(MARKER_NAME, Vector3.zero));
	}

	private IEnumerator CreateMakerEffect(string effectName, Vector3 pos)
	{
		EffectElement effectEle = GlobalResources.GLOBAL_RESOURCES.effectData.find(effectName);
		m_MarkerObj = EffectManager.inst.GetEffectObject(SceneManager.inst.GetSystemEffectQualityPath(effectEle));
		// Parenting makes the effect follow this object, and a local position of zero puts it
		// exactly at the spawn position.
		m_MarkerObj.transform.parent = transform;
		m_MarkerObj.transform.localPosition = pos;
		m_MarkerObj.transform.rotation = Quaternion.identity;
		CommonUtilBase.SetActiveRecursively(m_MarkerObj, true);
		yield break;
	}

	private void OnDestroy()
	{
		inst = null;
		if (m_MarkerObj != null)
		{
			Destroy(m_MarkerObj);
		}
	}
}
