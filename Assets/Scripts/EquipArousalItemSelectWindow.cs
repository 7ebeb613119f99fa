/*
 * Holds only serialized label references for an item-select window: two titles, the item list, the
 * selected item and its info, and two button labels.
 */
using UnityEngine;

public class EquipArousalItemSelectWindow : MonoBehaviour
{
    [SerializeField]
    private UILabel m_LeftTileLabel;

    [SerializeField]
    private UILabel m_RightTileLabel;

    [SerializeField]
    private UILabel m_ItemList;

    [SerializeField]
    private UILabel m_SelectItem;

    [SerializeField]
    private UILabel m_SelectItemInfoLebel;

    [SerializeField]
    private UILabel m_LeftButtonLabel;

    [SerializeField]
    private UILabel m_RightButtonLabel;
}
