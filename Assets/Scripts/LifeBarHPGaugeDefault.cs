/*
 * Builds and drives a horizontal HP bar made of three stacked sprites: a sliced base, a
 * horizontally filled gauge and a sliced frame on top. The static CreateGauge builds an inactive
 * template hierarchy under the bottom-left UI anchor. The instance CreateGauge clones such a
 * template, finds the three sprites by child name, resizes them, reparents the clone and activates
 * it. SetGaugeRate then sets the fill, visible toggles the sprites and DestroyGauge releases the
 * clone and its sprite objects, so creation must come before the other calls.
 */
using UnityEngine;
using System;

public class LifeBarHPGaugeDefault : LifeBarHPGauge
{
    private const string FigureSpriteName = "IngameLifeGage_Figure";
    private const string BaseSpriteName = "IngameLifeGage_Base";
    /// <summary>
    /// Clone owned by this instance; null until the instance CreateGauge runs and again after
    /// DestroyGauge.
    /// </summary>
    private GameObject m_game_object = null;
    private UISprite m_gauge_sprite = null;
    private UISprite m_frame_sprite = null;
    private UISprite m_base_sprite = null;

    public GameObject gameObject
    {
        get { return m_game_object; }
    }

    public bool visible
    {
        get { return m_gauge_sprite.enabled; }
        set
        {
            if (m_gauge_sprite != null)
            {
                m_gauge_sprite.enabled = value;
            }
            if (m_frame_sprite != null)
            {
                m_frame_sprite.enabled = value;
            }
            if (m_base_sprite != null)
            {
                m_base_sprite.enabled = value;
            }
        }
    }

    public Vector3 position
    {
        get { return m_game_object.transform.position; }
    }

    public Vector3 local_position
    {
        get { return m_game_object.transform.localPosition; }
        set { m_game_object.transform.localPosition = value; }
    }
    /// <summary>
    /// Reports the frame's depth, the highest of the three (base, base+1, base+2), so callers can
    /// layer other widgets above the bar.
    /// </summary>
    public int base_depth
    {
        get { return m_frame_sprite.depth; }
    }

    public void SetGaugeRate(float rate)
    {
        // Clamping keeps the fill within 0..1; for example 1.3 shows a full bar and -0.2 an empty
        // one.
        m_gauge_sprite.fillAmount = Mathf.Clamp01(rate);
    }

    /// <summary>
    /// Releases the clone and then each sprite's object, nulling every reference, so a repeated
    /// call or a call before creation does nothing.
    /// </summary>
    public void DestroyGauge()
    {
        if (m_game_object != null)
        {
            GameObject.Destroy(m_game_object);
            m_game_object = null;
        }
        if (m_gauge_sprite != null)
        {
            GameObject.Destroy(m_gauge_sprite.gameObject);
            m_gauge_sprite = null;
        }
        if (m_frame_sprite != null)
        {
            GameObject.Destroy(m_frame_sprite.gameObject);
            m_frame_sprite = null;
        }
        if (m_base_sprite != null)
        {
            GameObject.Destroy(m_base_sprite.gameObject);
            m_base_sprite = null;
        }
    }

    public void SetGaugeName(string name)
    {
        m_gauge_sprite.spriteName = name;
    }

    /// <summary>
    /// Returns the frame's x scale, which the instance CreateGauge sets to frame_size.x.
    /// </summary>
    public float GetGaugeLenght()
    {
        return m_frame_sprite.transform.localScale.x;
    }

    /// <summary>
    /// Caches the UI layer index on the first call and reuses it for every later template.
    /// </summary>
    private static int? layerId = null;
    public static GameObject CreateGauge(string gauge_sprite_name, Vector2 gauge_size, Vector2 frame_size, string name)
    {
        if (!layerId.HasValue)
        {
            layerId = AvabelLayerMask.inst.UI;
        }
        var result = new GameObject(string.Format("GaugeTestDefault{0}", name));
        result.AddComponent<UIPanel>();

        result.transform.SetParent(GameSystemBase.AnchorBottomLeft.transform, false);
        result.transform.localPosition = Vector3.zero;
        result.transform.localScale = Vector3.one;
        result.layer = layerId.Value;

        // The fourth argument of each CreateUISprite call is the child name that the instance
        // CreateGauge later passes to Find, so those names must stay in step.
        var base_sprite = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas2, FigureSpriteName, result, FigureSpriteName);
        base_sprite.type = UISprite.Type.Sliced;
        base_sprite.transform.parent = result.transform;
        base_sprite.pivot = UIWidget.Pivot.Center;
        base_sprite.transform.localPosition = Vector3.zero;
        base_sprite.transform.localScale = gauge_size;

        var gauge_sprite = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas2, gauge_sprite_name, result, StaticParameters.SprCmnGaugeFrame);
        gauge_sprite.type = UISprite.Type.Filled;
        gauge_sprite.fillDirection = UISprite.FillDirection.Horizontal;
        // Depths stack the base, then the fill at base+1, then the frame at base+2, so the fill
        // draws over the base and under the frame.
        gauge_sprite.depth = base_sprite.depth + 1;
        gauge_sprite.transform.parent = result.transform;
        gauge_sprite.pivot = UIWidget.Pivot.Center;
        gauge_sprite.transform.localPosition = Vector3.zero;
        gauge_sprite.transform.localScale = gauge_size;

        var frame_sprite = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas2, BaseSpriteName, result, StaticParameters.SprCmnGaugeNokoriHp);
        frame_sprite.type = UISprite.Type.Sliced;
        frame_sprite.depth = gauge_sprite.depth + 1;
        frame_sprite.transform.parent = result.transform;
        frame_sprite.pivot = UIWidget.Pivot.Center;
        frame_sprite.transform.localPosition = Vector3.zero;
        frame_sprite.transform.localScale = frame_size;

        // Left inactive so the template itself never renders; clones of it also start inactive
        // until the instance CreateGauge activates them.
        result.SetActive(false);

        return result;

    }

    public void CreateGauge(GameObject gameObject, Transform parent, Vector2 gauge_size, Vector2 frame_size, string name)
    {
        // Any earlier clone is destroyed first, so calling this again replaces the bar instead of
        // leaving the old one in the scene.
        DestroyGauge();

        // The template must have children with the three names used below; if Find returns null,
        // the GetComponent call on it throws.
        m_game_object = GameObject.Instantiate(gameObject);
        {
            m_base_sprite = m_game_object.transform.Find(FigureSpriteName).GetComponent<UISprite>();
            m_base_sprite.transform.localScale = gauge_size;
            m_gauge_sprite = m_game_object.transform.Find(StaticParameters.SprCmnGaugeFrame).GetComponent<UISprite>();
            m_gauge_sprite.transform.localScale = gauge_size;
            m_frame_sprite = m_game_object.transform.Find(StaticParameters.SprCmnGaugeNokoriHp).GetComponent<UISprite>();
            m_frame_sprite.transform.localScale = frame_size;
            // Passing false keeps the clone's local position, rotation and scale rather than its
            // world placement.
            m_game_object.transform.SetParent(parent, false);
            m_game_object.name = string.Format("LifeBarHPGaugeDefault{0}", name);
            m_game_object.SetActive(true);
        }
    }
}
