/*
 * Builds an AtlasPearArray that pairs each given color atlas with a monotone atlas drawn with a
 * grayscale shader. CreateAtlasPearArray must run before SetAtlas, because SetAtlas fills the
 * slots of the array that CreateAtlasPearArray allocates. The grayscale shader for each atlas is
 * chosen from the shader name on that atlas's sprite material.
 */
using UnityEngine;

public class AtlasPearArrayBuilder : IAtlasPearArrayBuilder
{
    UIAtlas[] m_color_atlases = null;
    Shader m_grayscale_shader_transparent = null;
    Shader m_grayscale_shader_rmask = null;

    AtlasPearArray m_atlas_pears = null;
    Transform m_monotone_atlas_pearent = null;

    public AtlasPearArrayBuilder(UIAtlas[] color_atlases, Shader grayscale_shader_trans, Shader grayscale_shader_rmask, Transform monotone_atlas_pearent)
    {
        m_color_atlases = color_atlases;
        m_grayscale_shader_transparent = grayscale_shader_trans;
        m_grayscale_shader_rmask = grayscale_shader_rmask;
        m_monotone_atlas_pearent = monotone_atlas_pearent;
    }

    public void CreateAtlasPearArray()
    {
        m_atlas_pears = new AtlasPearArray();
        // Sizes the array from the current color atlases. The slots stay null until SetAtlas runs,
        // and SetAtlas indexes the color atlases by this length, so any later SetColorAtlases call
        // needs the same count.
        m_atlas_pears.pears = new AtlasPear[m_color_atlases.Length];
    }

    public void SetAtlas()
    {
        for (int i = m_atlas_pears.pears.Length - 1; i >= 0; i--)
        {
            AtlasPear atlasPear = m_atlas_pears.pears[i] = new AtlasPear();
            atlasPear.SetAtlas(m_color_atlases[i], getGrayScaleShader(m_color_atlases[i]));
            // Passing false keeps the monotone atlas's local transform values instead of its world
            // position.
            if (atlasPear.monotone_atlas != null) atlasPear.monotone_atlas.transform.SetParent(m_monotone_atlas_pearent, false);
        }
    }

    public AtlasPearArray GetAtlasPearArray()
    { 
        return m_atlas_pears;
    }

    public void SetColorAtlases(params UIAtlas[] color_atlases)
    {
        m_color_atlases = color_atlases;
    }

    /**
     * 使用シェーダーを取得する
     */
    Shader getGrayScaleShader(UIAtlas originalUIAtlas)
    {
        // Unity's implicit bool test treats a null or destroyed atlas as false, so such an atlas
        // falls back to the transparent grayscale shader.
        return (originalUIAtlas) ? getGrayScaleShader(originalUIAtlas.spriteMaterial) : getGrayScaleShader();
    }

    /**
     * 使用シェーダーを取得する
     */
    Shader getGrayScaleShader(Material originalMaterial)
    {
        return (originalMaterial) ? getGrayScaleShader(originalMaterial.shader.name) : getGrayScaleShader();
    }

    /**
     * 使用シェーダーを取得する
     */
    Shader getGrayScaleShader(string orginalShaderName = "")
    {
        // Only an exact match on the RMask shader name selects the RMask variant. Any other name,
        // including the default empty string, gets the transparent one.
        return (orginalShaderName.Equals("Unlit/Transparent Colored (RMask)")) ? m_grayscale_shader_rmask : m_grayscale_shader_transparent;
    }
}
