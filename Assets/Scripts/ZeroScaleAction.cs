/*
 * Checks a scale object's localScale each frame and, whenever it crosses the near-zero threshold
 * either way, calls the action on every object in the target list. Awake replaces any serialized
 * scale object with the parent and sets the default action, which deactivates targets while the
 * scale is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZeroScaleAction : MonoBehaviour
{
	/// <summary>
	/// スケール計算対象オブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_ScaleObject;
	[SerializeField]
	private float m_ZeroValue = 0.0005f;
	[SerializeField]
	private List<GameObject> m_TargetObjectList = new List<GameObject>();
	private Action<GameObject, bool> m_Action;

	// 最終ゼロサイズ判定.
	private bool m_LastZeroFlag = false;

	public void AddTargetObject(GameObject targetObject)
	{
		m_TargetObjectList.Add(targetObject);
	}

	public void SetZeroValue(float zeroValue)
	{
		m_ZeroValue = zeroValue;
	}
	public void SetAction(Action<GameObject, bool> action)
	{ m_Action = action; }

	public void SetScaleObject(GameObject scaleObject)
	{
		m_ScaleObject = scaleObject;
	}

	void Awake()
	{
		// 自身がアタッチされたオブジェクトの親オブジェクト.
		this.SetScaleObject(this.transform.parent.gameObject);
		// デフォルト設定.
		this.SetAction((targetObject, isZero) => targetObject.SetActive(!isZero));
	}

	void Update()
	{
		if(m_Action == null)
		{ return; }
		// 対象オブジェクトのスケール.
		var localScale = m_ScaleObject.transform.localScale;
		// ゼロサイズか否か.
		var isZeroFlag = localScale.sqrMagnitude <= (m_ZeroValue * m_ZeroValue);
		// Fires only on a change; the flag starts false, so a non-zero scale at start triggers
		// nothing.
		if(isZeroFlag != m_LastZeroFlag)
		{
			// ゼロサイズ判定が変化した時、対象リスト内オブジェクトへアクション実行.
			for(var index = 0; index < m_TargetObjectList.Count; index++)
			{
				m_Action(m_TargetObjectList[index], isZeroFlag);
			}
		}
		m_LastZeroFlag = isZeroFlag;
	}
}
