/*
 * Pairs a color UIAtlas with a runtime clone of it whose sprite material uses a given shader, so
 * the same sprites can be drawn both ways. SetAtlas calls Clear before building the clone, and
 * Clear destroys the clone's material and atlas component.
 */
using UnityEngine;

public class AtlasPear
{
    private UIAtlas     m_color_atlas;
    private UIAtlas     m_monotone_atlas;

    public UIAtlas      color_atlas   { get { return m_color_atlas; } }
    public UIAtlas      monotone_atlas{ get { return m_monotone_atlas; } }

    public AtlasPear() { }

    public void SetAtlas( UIAtlas color_atlas, Shader monotone_shader )
    {
        GameObject monotone_atlas_parent = null;
        Clear();
        m_color_atlas = color_atlas;
        if (m_color_atlas != null)
        {
            monotone_atlas_parent   = GameObject.Instantiate( color_atlas.gameObject ) as GameObject;
            monotone_atlas_parent.name = color_atlas.name + "_monotone";
            m_monotone_atlas      = monotone_atlas_parent.GetComponent<UIAtlas>();
            // Copies the material first, so setting the shader leaves the color atlas's own
            // material unchanged.
            m_monotone_atlas.spriteMaterial = new Material( m_monotone_atlas.spriteMaterial );
            m_monotone_atlas.spriteMaterial.shader = monotone_shader;
        }
    }
    public void Clear()
    {
        m_color_atlas       = null;
        if (m_monotone_atlas)
        {
            Object.Destroy( m_monotone_atlas.spriteMaterial );
            Object.Destroy( m_monotone_atlas );
        }
    }

}
