using UnityEngine;

/// <summary>
/// Lays out menu icons in three rows from the top-left of the UI root: room-edit icons at 355 below
/// the top edge, classic-position icons at 160, the rest at 255.
/// </summary>
public class MenuIconManager : MenuIconManagerBase
{
	protected override void _IconRepositionClassic()
	{
		int num = 0;
		int num2 = 0;
		int num5 = 0;
		// Each row has its own counter, so null entries and icons in other rows leave no gaps.
		for (int i = 0; i < m_IconList.Count; i++)
		{
			if (m_IconList[i] == null)
			{
				continue;
			}
			MenuIcon menuIcon = m_IconList[i];
			menuIcon.transform.SetParent(m_ParentObj.transform, false);
			menuIcon.gameObject.SetActive(isClassicVisibleChace);
			if (MenuIconManagerBase.IsRoomEdit && isEditRoomIcon(i))
			{
				float num6 = (float)num5 * iconSpace;
				menuIcon.transform.localPosition = new Vector3((0f - GameSystemBase.UIRootWidth) * 0.5f + 40f + num6, GameSystemBase.UIRootHeight * 0.5f - 355f, 5f);
				num5++;
			}
			else if (m_IconDataTable[(byte)menuIcon.Kind].isClassicPos)
			{
				// The top row starts 180 in from the left edge rather than 40; with iconSpace 60,
				// the third icon sits at left edge + 300.
				float num3 = (float)num * iconSpace;
				menuIcon.transform.localPosition = new Vector3((0f - GameSystemBase.UIRootWidth) * 0.5f + num3 + 180f, GameSystemBase.UIRootHeight * 0.5f - 160f, 5f);
				num++;
			}
			else
			{
				float num4 = (float)num2 * iconSpace;
				m_IconList[i].transform.localPosition = new Vector3((0f - GameSystemBase.UIRootWidth) * 0.5f + num4 + 40f, GameSystemBase.UIRootHeight * 0.5f - 255f, 5f);
				num2++;
			}
		}
	}
}
