/*
 * Shows one selectable row of a hair salon menu. SetSalonElement looks up the element's ID in the
 * HairSalonMenu table for the given category, then fills the row's name label and color swatch.
 * The name turns yellow when that ID equals the matching avatar field. ChangeColor separately
 * swaps the row's background for a selected or unselected look.
 */
using UnityEngine;

public class HairSalonBar : MonoBehaviour
{
    [SerializeField] private UILabel _nameLabel;
    [SerializeField] private UISprite _backSprite;
    [SerializeField] private UISprite _colorSprite;

    private UILabel nameLabel => _nameLabel;
    private UISprite backSprite => _backSprite;
    private UISprite colorSprite => _colorSprite;

    /// <summary>
    /// Only stored and returned here; nothing in this class reads it.
    /// </summary>
    int m_BarIdx;
    public int Idx
    {
        set { m_BarIdx = value; }
        get { return m_BarIdx; }
    }

    IHairSatonTypeElement m_SalonElement = null;
    public IHairSatonTypeElement SalonElement
    {
        get { return m_SalonElement; }
    }

    private void Awake()
    {
        ResetInfo();
    }

    /// <summary>
    /// A null element is stored, then the method returns before touching the label or sprites, so
    /// they keep their previous content.
    /// </summary>
    public void SetSalonElement(HairSalonMenu.SalonCategory salonCategory, IHairSatonTypeElement element)
    {
        m_SalonElement = element;
        if (m_SalonElement == null)
        {
            return;
        }

        bool isSelected = false;
        string name = string.Empty;
        // Face and hair types never set a color, so their swatch stays transparent; any category
        // outside the four cases leaves the name empty too.
        Color color = Color.clear;

        switch (salonCategory)
        {
            case HairSalonMenu.SalonCategory.FaceType:
                {
                    var type = HairSalonMenu.GetFaceTypeInfo(element.ID);
                    // Each case compares the looked-up id with the avatar's matching *_org field.
                    isSelected = (type.id == PlayerController.inst.GetAvatar.face_id_org);
                    name = type.name;
                }
                break;
            case HairSalonMenu.SalonCategory.SkinColor:
                {
                    var type = HairSalonMenu.GetSkinColorInfo(element.ID);
                    isSelected = (type.id == PlayerController.inst.GetAvatar.body_color_id_org);
                    name = type.name;
                    color = type.color;
                }
                break;
            case HairSalonMenu.SalonCategory.HairType:
                {
                    var type = HairSalonMenu.GetHairTypeInfo(element.ID);
                    isSelected = (type.id == PlayerController.inst.GetAvatar.hair_id_org);
                    name = type.name;
                }
                break;
            case HairSalonMenu.SalonCategory.HairColor:
                {
                    var type = HairSalonMenu.GetHairColorInfo(element.ID);
                    isSelected = (type.id == PlayerController.inst.GetAvatar.hair_color_id_org);
                    name = type.name;
                    color = type.color;
                }
                break;
        }

        nameLabel.text = name;
        nameLabel.color = isSelected ? Color.yellow : Color.white;
        // Runs for every non-null element, so a row reused across categories has its swatch
        // overwritten.
        colorSprite.color = color;
    }

    public void ChangeColor(bool isSelect)
    {
        if (isSelect == true)
        {
            backSprite.spriteName = "ButtonMenu_white";
            // Color32 channels run 0–255, so this gives a green tint at roughly a third opacity.
            backSprite.color = new Color32(84, 255, 0, 80);
        }
        else
        {
            backSprite.spriteName = "card_servant_box_01";
            backSprite.color = new Color32(255, 255, 255, 255);
        }
    }

    /// <summary>
    /// Only drops the element reference; the label and sprites keep their text and colors.
    /// </summary>
    public void ResetInfo()
    {
        m_SalonElement = null;
    }
}
