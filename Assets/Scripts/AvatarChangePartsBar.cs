/*
 * Drives one part row of the avatar change screen: it loads an item icon, lends that icon's atlas
 * to the frame and backdrop sprites, and swaps its background between a selected and an unselected
 * look. Awake saves the text label's starting x position and line width. ChangeNonExtendState
 * moves and widens the label for a message, and Select or NonSelect puts both values back.
 */
using UnityEngine;

public class AvatarChangePartsBar : MonoBehaviour
{
    [SerializeField]
    private UISlicedSprite m_Icon;
    [SerializeField]
    private UISlicedSprite m_iconFrame;
    [SerializeField]
    private UISprite m_iconBack;
    [SerializeField]
    private UILabel m_TextLabel;
    [SerializeField]
    private UILabel m_PartsNameLabel;
    [SerializeField]
    private UISlicedSprite m_BackSprite;
    [SerializeField]
    private UISlicedSprite m_keyIcon;
    private static readonly string NON_SELECT_SPRITE = "AvatarEquipment_47";
    private static readonly string SELECT_SPRITE = "AvatarEquipment_48";
    private static readonly UnityEngine.Color32 NON_SELECT_COLOR = new UnityEngine.Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue); 
    /// <summary>
    /// Green at alpha 80 of 255 makes the selected background translucent, while the opaque white
    /// of NON_SELECT_COLOR leaves the sprite untinted.
    /// </summary>
    private static readonly UnityEngine.Color32 SELECT_COLOR = new UnityEngine.Color32(84, byte.MaxValue, 0, 80);
    /// <summary>
    /// Set to true in Awake with the key icon hidden; through IsExtend the key icon shows only
    /// while this is false.
    /// </summary>
    private bool m_isExtend;
    private float m_textDefaultPosX;
    private int m_textDefaultLineWith;

    public EquipListResponsePacket.AvatarParts parts { get; set; }

    public UILabel Text
    {
        get
        {
            return this.m_TextLabel;
        }
    }

    public UILabel PartsName
    {
        get
        {
            return this.m_PartsNameLabel;
        }
    }

    public bool IsExtend
    {
        get
        {
            return this.m_isExtend;
        }
        set
        {
            this.m_isExtend = value;
            this.m_keyIcon.enabled = !value;
        }
    }

    private void Awake()
    {
        this.m_TextLabel.text = StringTable.GetStringTable((StringTable.TableData) 2211);
        // Captured here because SettingDefault restores this width and the x below, so they must
        // be read before any ChangeNonExtendState call alters them.
        this.m_textDefaultLineWith = this.m_TextLabel.lineWidth;
        this.m_keyIcon.enabled = false;
        this.m_textDefaultPosX = this.m_TextLabel.transform.localPosition.x;
        this.m_isExtend = true;
    }

    public void SetIcon(string iconPath)
    {
        AtlasResources.inst.SetItemSpriteAtlas((UISprite) this.m_Icon, iconPath);
        // The frame and backdrop reuse whatever atlas SetItemSpriteAtlas gave the icon, so all
        // three draw from one atlas.
        this.m_iconFrame.atlas = this.m_Icon.atlas;
        this.m_iconBack.atlas = this.m_Icon.atlas;
    }

    private void SettingDefault()
    {
        this.m_TextLabel.transform.SetLocalPosX(this.m_textDefaultPosX);
        this.m_TextLabel.lineWidth = this.m_textDefaultLineWith;
    }

    public void Select()
    {
        this.m_BackSprite.spriteName = AvatarChangePartsBar.SELECT_SPRITE;
        this.m_BackSprite.color = (Color) AvatarChangePartsBar.SELECT_COLOR;
        // Selecting also undoes any message layout left by ChangeNonExtendState.
        this.SettingDefault();
    }

    public void NonSelect()
    {
        this.m_BackSprite.spriteName = AvatarChangePartsBar.NON_SELECT_SPRITE;
        this.m_BackSprite.color = (Color) AvatarChangePartsBar.NON_SELECT_COLOR;
        this.SettingDefault();
    }

    public void ChangeNonExtendState(string message)
    {
        this.m_TextLabel.text = message;
        // Fixed layout for a message row: shifted left to x = -50 and wrapped at 300, restored
        // only by Select or NonSelect.
        this.m_TextLabel.transform.SetLocalPosX(-50f);
        this.m_TextLabel.lineWidth = 300;
    }
}
