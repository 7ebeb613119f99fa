using UnityEngine;

public class MenuIconManager : MenuIconManagerBase
{
	protected override void _IconRepositionClassic()
	{
		// Each group keeps its own counter, so each row starts at the left edge no matter how
		// icons of the different groups are interleaved in the list.
		int classicCount = 0;
		int otherCount = 0;
		int editCount = 0;
		for (int i = 0; i < m_IconList.Count; i++)
		{
			// Null entries are skipped without taking a slot, so the next icon closes the gap.
			if (m_IconList[i] == null)
			{
				continue;
			}
			MenuIcon menuIcon = m_IconList[i];
			menuIcon.transform.SetParent(m_ParentObj.transform, false);
			menuIcon.gameObject.SetActive(isClassicVisibleChace);
			// In room-edit mode this check comes before the classic flag, so edit icons always go
			// to the lower row.
			if (MenuIconManagerBase.IsRoomEdit && isEditRoomIcon(i))
			{
				float editOffset = (float)editCount * iconSpace;
				menuIcon.transform.localPosition = new Vector3((0f - GameSystemBase.UIRootWidth) * 0.5f + 40f + editOffset, GameSystemBase.UIRootHeight * 0.5f - 355f, 5f);
				editCount++;
			}
			else if (m_IconDataTable[(byte)menuIcon.Kind].isClassicPos)
			{
				float classicOffset = (float)classicCount * iconSpace;
				// For example, the third classic icon sits at x = -UIRootWidth/2 + 2*iconSpace +
				// 180.
				menuIcon.transform.localPosition = new Vector3((0f - GameSystemBase.UIRootWidth) * 0.5f + classicOffset + 180f, GameSystemBase.UIRootHeight * 0.5f - 160f, 5f);
				classicCount++;
			}
			else
			{
				float otherOffset = (float)otherCount * iconSpace;
				m_IconList[i].transform.localPosition = new Vector3((0f - GameSystemBase.UIRootWidth) * 0.5f + otherOffset + 40f, GameSystemBase.UIRootHeight * 0.5f - 255f, 5f);
				otherCount++;
			}
		}
	}
}
