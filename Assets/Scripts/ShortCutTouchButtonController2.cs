/*
 * Replaces the frame atlas setup: the passed atlas is ignored, and frame_texture gets the
 * SkillFrame sprite from the renewal top atlas.
 */
using UnityEngine;

public class ShortCutTouchButtonController2 : ShortCutTouchButtonController
{
    private const string kFrameSpriteName = "SkillFrame";

    protected override void SetFrameSpriteAtlas(UIAtlas normalAtlas)
    {
        AtlasResources.inst.SetRenewalTopUISpriteAtlas(frame_texture, kFrameSpriteName);
    }
}
