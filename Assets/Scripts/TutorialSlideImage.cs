/*
 * Slides a texture in from the left, holds it until clicked, then slides it out to the right and
 * destroys itself. SetPath downloads the texture, or SetTexture takes one directly. Either way, an
 * atlas with a single sprite is built around the texture, a sprite object is parented under this
 * transform, and the sprite is placed one UI root width to the left. FixedUpdate then moves it
 * through the IN, STOP, OUT and DELETE states, and OnClick is the only way out of STOP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialSlideImage : UnityEngine.MonoBehaviour 
{
    #region member

    private Texture2D m_Tex = null;
    private UIAtlas m_Atlas = null;

    private GameObject m_Image = null;
    private GameObject m_AtlasObj = null;

    /// <summary>
    /// Units moved per FixedUpdate. For example, with a UI root width of 960, the slide-in from
    /// -960 takes 14 steps: after 13 steps x is -50, and the 14th overshoots to 20 and is clamped
    /// to 0.
    /// </summary>
    private readonly float SLIDE_SPD = 70; 

    enum SLIDE_STATE
    {
        PRE,
        IN,
        STOP,
        OUT,
        DELETE
    }

    /// <summary>
    /// PRE keeps FixedUpdate idle until SetInitPos runs, because m_Image does not exist before
    /// then.
    /// </summary>
    private SLIDE_STATE m_State = SLIDE_STATE.PRE;

    #endregion

    #region operator

    void Start()
    {
        m_State = SLIDE_STATE.PRE;
    }

    void FixedUpdate()
    {
        Vector3 vec;
        float ImgPos = 0;
        float localPos = 0;

        if (m_State == SLIDE_STATE.STOP)
        {
            return;
        }

        if (m_State == SLIDE_STATE.PRE)
        {
            return;
        }

        vec = m_Image.transform.localPosition;
        // IN is the only state reaching here with a negative x, since OUT starts from the clamped
        // 0.
        if (vec.x < 0)
        {
            vec = m_Image.transform.localPosition;
            ImgPos = vec.x;

            ImgPos += SLIDE_SPD;

            m_Image.transform.localPosition = new Vector3(ImgPos, m_Image.transform.localPosition.y);

            if(0 <= m_Image.transform.localPosition.x)
            {
                // Clamping to exactly 0 removes the overshoot and lets the OUT branch take over
                // after a click.
                m_Image.transform.localPosition = new Vector3(0, m_Image.transform.localPosition.y);
                m_State = SLIDE_STATE.STOP;
            }
        }
        else if(m_State == SLIDE_STATE.OUT)
        {
            vec = m_Image.transform.localPosition;
            localPos = vec.x;

            localPos += SLIDE_SPD;

            m_Image.transform.localPosition = new Vector3(localPos, m_Image.transform.localPosition.y);

            vec = m_Image.transform.localPosition;
            // The DELETE check below runs in the same step that this sets it.
            if (GameSystemBase.UIRootWidth < vec.x)
            {
                m_State = SLIDE_STATE.DELETE;
            }
        }

        if(m_State == SLIDE_STATE.DELETE)
        {
            // Removes the sprite and atlas objects created in CreateSprite, then this object.
            Destroy(m_Image);
            Destroy(m_AtlasObj);

            Destroy(gameObject);
        }
    }

    #endregion

    #region public

    /// <summary>
    /// Coroutine that must be started by the caller. It resumes only after the request finishes.
    /// </summary>
    public IEnumerator SetPath(string path)
    {
        WWW www = CommonApi.LoadWWWResource(path);

        yield return www;

        SetTexture(www.texture);

        yield break;
    }

    public void SetTexture(Texture2D inTex)
    {
        m_Tex = inTex;

        CreateSprite();

        SetInitPos();
    }

    #endregion

    #region private

    private void CreateSprite()
    {
        List<UIAtlas.Sprite> SpriteList = null;
        UIAtlas atlas = null;
        UISprite sprite = null;

        Material material = null;
        Shader shader = null;

        shader = Shader.Find( "Unlit/Transparent Colored" );

        material = new Material(shader);

        material.mainTexture = m_Tex;

        // A 0 to 1 rectangle covers the whole texture, because the atlas reads sprite rectangles
        // as texture coordinates.
        UIAtlas.Sprite tempSprite = new UIAtlas.Sprite();
        tempSprite.name = "TutorialImg";
        tempSprite.outer.xMin = 0;
        tempSprite.outer.xMax= 1;
        tempSprite.outer.yMin= 0;
        tempSprite.outer.yMax = 1;

        SpriteList = new List<UIAtlas.Sprite>();
        SpriteList.Add(tempSprite);

        m_Image = new GameObject();
        m_Image.layer = AvabelLayerMask.inst.UI;

        m_Image.transform.parent = this.transform;

        sprite = m_Image.AddComponent<UISprite>();

        sprite.spriteName = "test";

        m_AtlasObj = new GameObject();

        atlas = m_AtlasObj.AddComponent<UIAtlas>();
        atlas.name = "TutorialImg";
        atlas.spriteMaterial = material;

        atlas.coordinates = UIAtlas.Coordinates.TexCoords;
        atlas.spriteList = SpriteList;

        sprite.atlas = atlas;

        // Sizes the sprite to the texture's pixel dimensions.
        sprite.transform.localScale = new Vector3((float)m_Tex.width, (float)m_Tex.height, 1);
        // Requires a BoxCollider on this GameObject and stretches it to the UI root size, so the
        // clickable area spans the screen.
        this.gameObject.GetComponent<BoxCollider>().size = new Vector3(GameSystemBase.UIRootWidth,GameSystemBase.UIRootHeight, 1.0f);
    }

    private void SetInitPos()
    {
        // Puts the image one full UI root width to the left. Entering IN lets FixedUpdate start
        // moving it.
        m_Image.transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth, m_Image.transform.localPosition.y);

        m_State = SLIDE_STATE.IN;
    }

    #endregion 
    private void OnClick()
    {
        // Clicks during a slide are ignored. Only a resting image starts sliding out.
        if(m_State == SLIDE_STATE.STOP)
            m_State = SLIDE_STATE.OUT;
    }
}
