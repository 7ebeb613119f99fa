/*
 * Extension methods that set an atlas and sprite name on a sprite widget. The four-argument
 * overloads fall back to a default atlas and sprite name when the given atlas is null, and the
 * return value reports which pair was applied.
 */
using UnityEngine;

public static class UISpriteExtend
{
    public static void SetSpriteAtlas(this UISprite self, UIAtlas atlas, string sprite_name)
    {
        self.atlas = atlas;
        self.spriteName = sprite_name;
    }

    /// <summary>
    /// Returns true only when atlas is non-null. Otherwise the default pair is applied as given,
    /// even if default_atlas is itself null.
    /// </summary>
    public static bool SetSpriteAtlas(this UISprite self, UIAtlas atlas, string sprite_name, UIAtlas default_atlas, string default_sprite_name)
    {
        if (atlas != null)
        {
            self.SetSpriteAtlas(atlas, sprite_name);
            return true;
        }
        else
        {
            self.SetSpriteAtlas(default_atlas, default_sprite_name);
            return false;
        }
    }

    /// <summary>
    /// The same as the UISprite overload above, for a UGUI.AtlasImage.
    /// </summary>
    public static bool SetSpriteAtlas(this UGUI.AtlasImage self, UIAtlas atlas, string sprite_name, UIAtlas default_atlas, string default_sprite_name)
    {
        if (atlas != null)
        {
            self.atlas = atlas;
            self.spriteName = sprite_name;
            return true;
        }
        else
        {
            self.atlas = default_atlas;
            self.spriteName = default_sprite_name;
            return false;
        }
    }
}
