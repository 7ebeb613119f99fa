/*
 * Holds atlas resources and has no logic of its own: several AtlasPearArray sets searched by
 * sprite name, one extra pair, one UIAtlas, a shader and a parent GameObject.
 */
using UnityEngine;

public class AtlasResourcesDesc
{
    public AtlasPearArray        main_atlases;
    public AtlasPearArray        item_atlases;
    public AtlasPearArray        eotion_atlases;
    public AtlasPearArray        skill_atlases;
    public AtlasPearArray        renewal_ui_atlases;

    public AtlasPear             novice_atlas1;
    public UIAtlas               creater_atlas1;
    public Shader                grayscaleShader;
    public GameObject            atlasParent;
}
