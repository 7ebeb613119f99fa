/*
 * Finds which of several color/monotone atlas pairs holds a sprite, and moves UISprite and
 * UGUI.AtlasImage widgets between the two halves of a pair. Name lookups scan the pears array in
 * order and take the first match, so earlier pairs win when atlases share a sprite name. Each
 * search ends in an index that GetPear bounds-checks, so a miss (-1) becomes a null atlas. The
 * swap methods match the widget's current atlas by reference and keep its sprite name.
 */
using System;
using UnityEngine;

public class AtlasPearArray
{
    private AtlasPear[]     m_pears;

    /// <summary>
    /// Lookups read whichever array is set at call time, and it must be non-null before any search,
    /// since Array.FindIndex throws on a null array.
    /// </summary>
    public AtlasPear[]      pears { get { return m_pears; } set { m_pears = value; } }

    public UIAtlas GetColorAtlasOrDefault( string sprite_name, UIAtlas default_atlas ) {

        UIAtlas atlas = GetColorAtlas( sprite_name );
        if (atlas != null)
            return atlas;
        return default_atlas;

    }
    public UIAtlas GetColorAtlas( string sprite_name )
    {
        // The first pear whose color atlas has the name wins. A null pear entry would throw here,
        // and pears whose color atlas is null are skipped.
        int index = Array.FindIndex( m_pears, pear => { return (pear.color_atlas != null) && (pear.color_atlas.GetSprite( sprite_name) != null); } );
        return GetColorAtlas( index );
    }
    public UIAtlas  GetColorAtlas( int index )
    {
        AtlasPear pear = GetPear( index );
        return pear != null ? pear.color_atlas : null;
    }

	public UIAtlas GetMonotoneAtlasOrDefault( string sprite_name, UIAtlas default_atlas ) {

        UIAtlas atlas = GetMonotoneAtlas( sprite_name );
        if(atlas != null)
            return atlas;
        return default_atlas;

	}
	public UIAtlas GetMonotoneAtlas(string sprite_name)
    {
        int index = Array.FindIndex( m_pears, pear => { return (pear.monotone_atlas != null) && (pear.monotone_atlas.GetSprite( sprite_name) != null); } );
        return GetMonotoneAtlas( index );
    }
    public UIAtlas  GetMonotoneAtlas( int index )
    {
        AtlasPear   pear  = GetPear( index );
        return pear != null ? pear.monotone_atlas : null;
    }

    public AtlasPear GetPear( int index )
    {
        // Rejects the -1 from a failed FindIndex and any other out-of-range index. With three
        // pears, indexes 0 to 2 return a pear, while 3 or -1 return null.
        return (index >= 0 && index < m_pears.Length) ? m_pears[index] : null;
    }

    public bool SetColorSpriteAtlas( UISprite sprite, string sprite_name, UIAtlas default_atlas, string default_sprite_name )
    {
        // The atlas argument is null when no pear holds the name, and the default atlas and name
        // are passed for that case.
        return sprite.SetSpriteAtlas( GetColorAtlas( sprite_name ), sprite_name, default_atlas, default_sprite_name );
    }
    public bool SetMonotoneSpriteAtlas( UISprite sprite, string sprite_name, UIAtlas default_atlas, string default_sprite_name )
    {
        return sprite.SetSpriteAtlas( GetMonotoneAtlas( sprite_name ), sprite_name, default_atlas, default_sprite_name );
    }

    public bool ChangeAtlasColorToMonotone( UISprite sprite )
    {
        UIAtlas first_sprite_atlas = sprite.atlas;

        // Matches by reference, so a sprite already on a monotone atlas, or on an atlas in no
        // pair, gives -1. The method then returns false without touching the sprite.
        int index = Array.FindIndex( m_pears, pear => { return pear.color_atlas == first_sprite_atlas; } );
        UIAtlas find_atlas = GetMonotoneAtlas( index );
        if (find_atlas != null)
        {
            // The sprite name can stay the same because the monotone atlas is a clone of the color
            // one and holds the same sprite names.
            sprite.SetSpriteAtlas( find_atlas, sprite.spriteName );
            return true;
        }
        return false;
    }
    public bool ChangeAtlasMonotoneToColor( UISprite sprite )
    {
        UIAtlas monotone_sprite_atlas = sprite.atlas;

        int index = Array.FindIndex( m_pears, pear => { return pear.monotone_atlas == monotone_sprite_atlas; } );
        UIAtlas find_atlas = GetColorAtlas( index );
        if (find_atlas != null)
        {
            sprite.SetSpriteAtlas( find_atlas, sprite.spriteName );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like the UISprite overload, an unknown sprite name falls back to the default atlas and
    /// name and returns false.
    /// </summary>
    public bool SetColorSpriteAtlas( UGUI.AtlasImage sprite, string sprite_name, UIAtlas default_atlas, string default_sprite_name )
    {
        // A null image short-circuits to false before any atlas lookup.
        return sprite != null && sprite.SetSpriteAtlas( GetColorAtlas( sprite_name ), sprite_name, default_atlas, default_sprite_name );
    }
    public bool SetMonotoneSpriteAtlas( UGUI.AtlasImage sprite, string sprite_name, UIAtlas default_atlas, string default_sprite_name )
    {
        return sprite != null && sprite.SetSpriteAtlas( GetMonotoneAtlas( sprite_name ), sprite_name, default_atlas, default_sprite_name );
    }

    public bool ChangeAtlasColorToMonotone( UGUI.AtlasImage sprite )
    {
        UIAtlas first_sprite_atlas = sprite.atlas;

        int index = Array.FindIndex( m_pears, pear => { return pear.color_atlas == first_sprite_atlas; } );
        UIAtlas find_atlas = GetMonotoneAtlas( index );
        if (find_atlas != null)
        {
            // Only the atlas is swapped here; unlike the UISprite overload, no sprite name is
            // passed.
            sprite.atlas = find_atlas;
            return true;
        }
        return false;
    }
    public bool ChangeAtlasMonotoneToColor( UGUI.AtlasImage sprite )
    {
        UIAtlas monotone_sprite_atlas = sprite.atlas;

        int index = Array.FindIndex( m_pears, pear => { return pear.monotone_atlas == monotone_sprite_atlas; } );
        UIAtlas find_atlas = GetColorAtlas( index );
        if (find_atlas != null)
        {
            sprite.atlas = find_atlas;
            return true;
        }
        return false;
    }
}
