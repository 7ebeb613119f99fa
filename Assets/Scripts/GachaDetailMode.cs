/*
 * Holds an inspector-assigned item bar and item description panel, and exposes both through
 * read-write properties so other code can reach or swap them.
 */
using UnityEngine;
using UGUI;

public class GachaDetailMode : MonoBehaviour
{
    [SerializeField]
    private UGUI.DispItemBarBase dispItemBarBase;

    [SerializeField]
    private ItemDescPanel itemDescPanel;

    public UGUI.DispItemBarBase DispItemBarBase
    {
        get { return dispItemBarBase; }
        set { dispItemBarBase = value; }
    }

    public ItemDescPanel ItemDescPanel
    {
        get { return itemDescPanel; }
        set { itemDescPanel = value; }
    }
}
