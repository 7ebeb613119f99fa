/*
 * Drives one shop category button: it stores the category it stands for, shows either a category
 * image or a spinning loading icon in one sprite, and toggles a separate selection highlight.
 * SetLoadingMode and SetImg switch that sprite between the two looks, and each resets scale and
 * rotation so one look doesn't carry into the other.
 */
using UnityEngine;

public class AcShopCategoryBar : MonoBehaviour 
{
    [SerializeField]
    private UISprite m_ImgSprite;
    [SerializeField]
    private TweenRotation m_ImgTweenRota;

    [SerializeField]
    private UISprite m_SelectSprite;

    public AcShopTopWindow.AcShopCategory       Category{ 
        get{ return m_Category; }
        set{ m_Category = value; }                              }   private AcShopTopWindow.AcShopCategory m_Category = default( AcShopTopWindow.AcShopCategory );

    private void Awake()
    {
        m_ImgTweenRota.enabled = false;

        ChangeSelect( isSelect : false );
    }

    public void SetImg(UIAtlas atlas, string sp_name )
    {
        m_ImgSprite.atlas      = atlas;

        // The tween is stopped before the rotation is reset below, so the image isn't left tilted
        // at the loading spin's last angle.
        if( m_ImgTweenRota != null )
        {
            m_ImgTweenRota.enabled = false;
        }

        m_ImgSprite.spriteName = sp_name;
        m_ImgSprite.transform.localScale     = new Vector3( 125.0f, 125.0f, 1.0f );
        m_ImgSprite.transform.localRotation  = Quaternion.identity;
    }

    public void SetLoadingMode()
    {
        m_ImgSprite.atlas      = AtlasResources.inst.main_atlas1;
        m_ImgSprite.spriteName = "Shop_btn_loading";
        // The loading icon is drawn smaller than category images: 80 here against 125 in SetImg.
        m_ImgSprite.transform.localScale     = new Vector3( 80.0f, 80.0f, 1.0f );
        m_ImgSprite.transform.localRotation  = Quaternion.identity;
        if( m_ImgTweenRota != null )
        {
            m_ImgTweenRota.enabled = true;
        }
    }

    public void ChangeSelect( bool isSelect )
    {
        if( isSelect )
        {
            m_SelectSprite.enabled = true;
        }
        else
        {
            m_SelectSprite.enabled = false;
        }
    }
}
