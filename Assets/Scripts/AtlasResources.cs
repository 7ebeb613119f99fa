/*
 * Holds one shared set of UI atlas pairs: main, item, emotion, skill and renewal UI arrays, a
 * single novice pair and a creater atlas with no monotone partner. Initialize must run before any
 * atlas property or setter is used, because those dereference fields that start out null. The
 * setters give a sprite the atlas that holds a sprite name, or a fixed default atlas when no array
 * holds it. The color and monotone swaps search the five arrays gathered in Initialize. Each
 * sprite method has two overloads, one for UISprite and one for UGUI.AtlasImage, and the two
 * overloads do the same work.
 */
using UnityEngine;

//
// アトラス管理クラス
//

public class AtlasResources
{
	/// <summary>
	/// Created eagerly, and the constructor is private, so this field is the only instance.
	/// </summary>
	public static readonly AtlasResources inst = new AtlasResources();

	Shader m_grayscale_shader = null;
	public Shader grayscaleShader
	{
		get { return m_grayscale_shader; }
		private set { m_grayscale_shader = value; }
	}

	GameObject m_atlas_parent = null;
	public GameObject atlasParent
	{
		get { return m_atlas_parent; }
		private set { m_atlas_parent = value; }
	}

	AtlasPearArray m_main_atlases = null;
	public UIAtlas main_atlas1
	{
		get { return m_main_atlases.GetColorAtlas(0); }
	}
	public UIAtlas main_atlas2
	{
		get { return m_main_atlases.GetColorAtlas(1); }
	}

	AtlasPearArray m_item_atlases = null;
	public UIAtlas item_atlas1
	{
		get { return m_item_atlases.GetColorAtlas(0); }
	}
	public UIAtlas item_atlas2
	{
		get { return m_item_atlases.GetColorAtlas(1); }
	}

	AtlasPearArray m_emotion_atlases = null;
	public UIAtlas emotion_atlas1
	{
		get { return m_emotion_atlases.GetColorAtlas(0); }
	}

    AtlasPearArray m_skill_atlases = null;
	AtlasPearArray m_renewal_ui_atlases = null;
	
    /// <summary>
    /// The novice pair is not one of the arrays in m_all_pear, so the color and monotone swap loops
    /// never search it. It serves only as the fallback for skill sprites.
    /// </summary>
    AtlasPear m_novice_atlas1 = null;
	public UIAtlas novice_atlas1
	{
		get { return m_novice_atlas1.color_atlas; }
	}
	public UIAtlas novice_atlas1_mono
	{
		get { return m_novice_atlas1.monotone_atlas; }
	}

	UIAtlas m_creater_atlas1 = null;
	public UIAtlas creater_atlas1
    {
        get { return m_creater_atlas1; }
    }

    /// <summary>
    /// Empty until Initialize runs, so calling the swap methods before then returns false instead
    /// of throwing.
    /// </summary>
    AtlasPearArray[] m_all_pear = new AtlasPearArray[0];

    private AtlasResources() 
    { 
    }

	public void Initialize(AtlasResourcesDesc desc)
	{
		m_main_atlases = desc.main_atlases;
		m_item_atlases = desc.item_atlases;
		m_emotion_atlases = desc.eotion_atlases;
		m_skill_atlases = desc.skill_atlases;
		m_renewal_ui_atlases = desc.renewal_ui_atlases;
		m_novice_atlas1 = desc.novice_atlas1;
		m_creater_atlas1 = desc.creater_atlas1;

		m_grayscale_shader = desc.grayscaleShader;
		m_atlas_parent = desc.atlasParent;
    
        //全ペアー配列を作っておき、一度で処理するためにまとめる
        m_all_pear = new AtlasPearArray[]
        {
			m_main_atlases,
			m_item_atlases,
			m_emotion_atlases,
			m_skill_atlases,
			m_renewal_ui_atlases
        };
	}

    /// <summary>
    /// Unity's implicit bool conversion means this is true only once slot 1 of the renewal array
    /// holds a live color atlas. It requires that array to have at least two pears.
    /// </summary>
    public bool isReadyRenewalAtlas { get { return m_renewal_ui_atlases.pears[1].color_atlas; } }

	public void SetRenewalButtonAtlas(UIAtlas buttonAtlas)
	{
        AtlasPear[] renewalAtlases = m_renewal_ui_atlases.pears;
		// Unlike the builder, this always uses the single grayscaleShader and never chooses one by
		// shader name.
		renewalAtlases[1].SetAtlas(buttonAtlas, grayscaleShader);

		if (renewalAtlases[1].monotone_atlas)
		{
			// Puts the new monotone atlas under the shared atlas parent, as the builder does for
			// its own pairs.
			renewalAtlases[1].monotone_atlas.transform.SetParent(atlasParent.transform, false);
		}
    }

    public bool SetMainSpriteAtlas(UISprite sprite, string sprite_name) { 
		return m_main_atlases.SetColorSpriteAtlas(sprite, sprite_name, main_atlas1, "none"); 
	}

    public bool SetItemSpriteAtlas(UISprite sprite, string sprite_name) {
		return m_item_atlases.SetColorSpriteAtlas(sprite, sprite_name, item_atlas1, "none"); 
	}

    public bool SetSkillSpriteAtlas(UISprite sprite, string sprite_name) {
		// Skill sprites fall back to the novice color atlas, not to an entry in the skill array.
		return m_skill_atlases.SetColorSpriteAtlas(sprite, sprite_name, novice_atlas1, "none"); 
	}

    public void SetRenewalTopUISpriteAtlas(UISprite sprite, string sprite_name)
    {
		// When slot 0 has no live atlas, the sprite is left unchanged.
		UIAtlas atlas = m_renewal_ui_atlases.GetColorAtlas(0);
		if (atlas)
		{
			UISpriteExtend.SetSpriteAtlas(sprite, atlas, sprite_name);
		}
    }

	public void SetRenewalButtonUISpriteAtlas(UISprite sprite, string sprite_name)
	{
		UIAtlas atlas = m_renewal_ui_atlases.GetColorAtlas(1);
		if (atlas)
		{
			UISpriteExtend.SetSpriteAtlas(sprite, atlas, sprite_name);
		}
    }

    public bool SetSkillSpriteAtlasMono(UISprite sprite, string sprite_name) {
		return m_skill_atlases.SetMonotoneSpriteAtlas(sprite, sprite_name, novice_atlas1_mono, "none"); 
	}

    public UIAtlas GetItemSpriteAtlas(string sprite_name) {
		return m_item_atlases.GetColorAtlasOrDefault(sprite_name, item_atlas1); 
	}

    public UIAtlas GetItemSpriteAtlasMono(string sprite_name) {
		// Item monotone lookups fall back to the monotone atlas of item slot 0.
		return m_item_atlases.GetMonotoneAtlasOrDefault(sprite_name, m_item_atlases.GetMonotoneAtlas(0)); 
	}

    public UIAtlas GetSkillSpriteAtlas(string sprite_name) {
		return m_skill_atlases.GetColorAtlasOrDefault(sprite_name, novice_atlas1); 
	}

    public UIAtlas GetSkillSpriteAtlasMono(string sprite_name) {
		return m_skill_atlases.GetMonotoneAtlasOrDefault(sprite_name, novice_atlas1_mono); 
	}
	
    public bool ChangeAtlasColorToMonotone(UISprite sprite)
    {
        // Searches from the last array to the first, so the renewal UI array is checked first and
        // the main array last. The first array that reports a change ends the search. Every array
        // passed in through the desc must be non-null, or this loop throws.
        for(int i = m_all_pear.Length - 1; i >= 0; i--) {
            if(m_all_pear[i].ChangeAtlasColorToMonotone(sprite)) return true;
        }
		return false;
	}
	
    public bool ChangeAtlasMonotoneToColor(UISprite sprite)
    {
        for(int i = m_all_pear.Length - 1; i >= 0; i--) {
            if(m_all_pear[i].ChangeAtlasMonotoneToColor(sprite)) return true;
        }
		return false;
	}



	/// <summary>
	/// These AtlasImage overloads do the same work as the UISprite versions above.
	/// </summary>
	public bool SetMainSpriteAtlas(UGUI.AtlasImage sprite, string sprite_name) { 
		return m_main_atlases.SetColorSpriteAtlas(sprite, sprite_name, main_atlas1, "none"); 
	}

	public bool SetItemSpriteAtlas(UGUI.AtlasImage sprite, string sprite_name) {
		return m_item_atlases.SetColorSpriteAtlas(sprite, sprite_name, item_atlas1, "none"); 
	}

	public bool SetSkillSpriteAtlas(UGUI.AtlasImage sprite, string sprite_name) {
		return m_skill_atlases.SetColorSpriteAtlas(sprite, sprite_name, novice_atlas1, "none"); 
	}

	public void SetRenewalTopUISpriteAtlas(UGUI.AtlasImage sprite, string sprite_name)
	{
		UIAtlas atlas = m_renewal_ui_atlases.GetColorAtlas(0);
		if (atlas)
		{
			// The atlas is set before the sprite name so that the name is looked up in the new
			// atlas.
			sprite.atlas = atlas;
			sprite.spriteName = sprite_name;
		}
	}

	public void SetRenewalButtonUISpriteAtlas(UGUI.AtlasImage sprite, string sprite_name)
	{
		UIAtlas atlas = m_renewal_ui_atlases.GetColorAtlas(1);
		if (atlas)
		{
			sprite.atlas = atlas;
			sprite.spriteName = sprite_name;
		}
	}

	public bool SetSkillSpriteAtlasMono(UGUI.AtlasImage sprite, string sprite_name) {
		return m_skill_atlases.SetMonotoneSpriteAtlas(sprite, sprite_name, novice_atlas1_mono, "none"); 
	}

	public bool ChangeAtlasColorToMonotone(UGUI.AtlasImage sprite)
	{
		// Same reverse search order as the UISprite overload, stopping at the first array that
		// handles the image.
		for(int i = m_all_pear.Length - 1; i >= 0; i--) {
			if(m_all_pear[i].ChangeAtlasColorToMonotone(sprite)) return true;
		}
		return false;
	}
	
	public bool ChangeAtlasMonotoneToColor(UGUI.AtlasImage sprite)
	{
		for(int i = m_all_pear.Length - 1; i >= 0; i--) {
			if(m_all_pear[i].ChangeAtlasMonotoneToColor(sprite)) return true;
		}
		return false;
	}
}
