using System;
using UnityEngine;

/// <summary>
/// The button of an evolution item on the quest screens (prefab PREFAB_PATH): the item, what a
/// click does, and whether it sits in the quest detail (IsDetail).
/// </summary>
public class BtnItemEvolutionSelect : MonoBehaviour
{
	public const string PREFAB_PATH = "UI/QuestOrderCategory/Common/BtnItemEvolutionSelect";

	public int itemNo;
	public bool IsDetail;
	private Action<BtnItemEvolutionSelect> onClick;

	/// <summary>A button of the item made from the prefab; null when the prefab is missing.</summary>
	public static BtnItemEvolutionSelect Create(int itemNo, Action<BtnItemEvolutionSelect> onClick, bool isDetail)
	{
		GameObject prefab = Resources.Load<GameObject>(PREFAB_PATH);
		if (prefab == null)
		{
			return null;
		}
		GameObject obj = (GameObject)UnityEngine.Object.Instantiate(prefab);
		BtnItemEvolutionSelect button = obj.GetComponent<BtnItemEvolutionSelect>();
		if (button == null)
		{
			button = obj.AddComponent<BtnItemEvolutionSelect>();
		}
		button.itemNo = itemNo;
		button.onClick = onClick;
		button.IsDetail = isDetail;
		return button;
	}

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
}
