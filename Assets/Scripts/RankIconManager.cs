/*
 * Shows a rank as child sprites that all take one icon picked from the rank, with a rank-based
 * count of them left active.
 */
using UnityEngine;

public class RankIconManager : MonoBehaviour
{
	public void SetRank(int rank)
	{
		if (rank < 0)
		{
			return;
		}
		UISprite[] sprites = base.transform.GetComponentsInChildren<UISprite>();
		int iconIndex = ItemData.CalcRankIconIndex(rank);
		int shownCount = 0;
		if (rank > 0)
		{
			// With 5 sprites, rank 7 shows 2 and rank 10 shows 5. Rank 0 hides all of them.
			shownCount = rank % sprites.Length;
			if (shownCount == 0)
			{
				shownCount = sprites.Length;
			}
		}
		for (int i = sprites.Length - 1; i >= 0; i--)
		{
			sprites[i].spriteName = ItemData.LankIconName[iconIndex];
			sprites[i].gameObject.SetActive(i + 1 <= shownCount);
		}
	}
}
