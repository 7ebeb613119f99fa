using UnityEngine;

public class RankIconManager : MonoBehaviour
{
	public void SetRank(int rank)
	{
		if (rank < 0)
		{
			return;
		}
		UISprite[] componentsInChildren = base.transform.GetComponentsInChildren<UISprite>();
		int num = ItemData.CalcRankIconIndex(rank);
		int num2 = 0;
		if (rank > 0)
		{
			// Count wraps by the number of child sprites, so with 5 sprites rank 7 shows 2 icons
			// and rank 10 shows 5; rank 0 shows none.
			num2 = rank % componentsInChildren.Length;
			if (num2 == 0)
			{
				num2 = componentsInChildren.Length;
			}
		}
		for (int num3 = componentsInChildren.Length - 1; num3 >= 0; num3--)
		{
			componentsInChildren[num3].spriteName = ItemData.LankIconName[num];
			componentsInChildren[num3].gameObject.SetActive(num3 + 1 <= num2);
		}
	}
}
