/*
 * A list row for a unit campaign: setting data fills the name label and shows or hides the applied
 * marker, Select and NonSelect swap the background sprite and tint, and a click passes the current
 * data to onClick. The marker's text is set once in Awake, so later data assignments only toggle
 * its visibility.
 */
using System;
using UnityEngine;

public class UnitCampaignBar : MonoBehaviour
{
    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private UILabel _alreadyLabel;
    [SerializeField] private UISprite _backSprite;
  
    private UILabel nameLabel { get { return _nameLabel; } }
    private UILabel alreadyLabel { get { return _alreadyLabel; } }
    private UISprite backSprite { get { return _backSprite; } }

    private UnitCampaignControl.UnitCampaignBarData _data;

    private readonly string NON_SELECT_SPRITE = "frm_BarBg";
    private readonly Color NON_SELECT_COLOR = new Color32(255,255,255,255);

    private readonly string SELECT_SPRITE = "frm_SelectBarBg";
    /// <summary>
    /// The selected tint is green at partial alpha (80 of 255), while the unselected tint is opaque
    /// white.
    /// </summary>
    private readonly Color SELECT_COLOR = new Color32(84, 255, 00, 80);

    private void Awake()
    {
        alreadyLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_5738);
    }

    public void Select()
    {
        backSprite.color = SELECT_COLOR;
        backSprite.spriteName = SELECT_SPRITE;
    }

    public void NonSelect()
    {
        backSprite.color = NON_SELECT_COLOR;
        backSprite.spriteName = NON_SELECT_SPRITE;
    }

    public UnitCampaignControl.UnitCampaignBarData data
    {
        get { return _data; }
        set
        {
            _data = value;

            // Null data shows a fallback string from the table and hides the applied marker.
            if (_data != null)
            {
                nameLabel.text = _data.element.name;
                alreadyLabel.gameObject.SetActive(_data.isApplied);
            }
            else
            {
                nameLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_5743);
                alreadyLabel.gameObject.SetActive(false);
            }
        }
    }

    public virtual Action<UnitCampaignControl.UnitCampaignBarData> onClick { get; set; }

    /// <summary>
    /// Rows with null data ignore clicks; otherwise onClick is called directly, so a handler must
    /// be assigned first.
    /// </summary>
    private void OnClick()
    {
        if (data != null)
        {
            onClick(data);
        }
    }


}
