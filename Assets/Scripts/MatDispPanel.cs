/*
 * Item description panel that adds a serialized count label with a public accessor; Awake only
 * runs the base version.
 */
using UnityEngine;

//デフォルトのアイテム説明を表示しないパネル
public class MatDispPanel : ItemDescPanel
{
    [SerializeField]
    private UILabel m_CountLabel;

    public UILabel CountLabel
    {
        get {return m_CountLabel; }
        set { m_CountLabel = value; }
    }

    protected override void Awake()
    {
        base.Awake();
    }
}
