/*
 * Shows a single sprite from a UIAtlas by pointing the RawImage texture at the atlas texture and
 * cropping it with uvRect. Setting atlas or spriteName resolves the sprite through SetAtlasSprite,
 * which keeps mSprite, mSpriteName and the displayed texture in step.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// uGUI用コンポーネントを拡張する。
/// </summary>
namespace UGUI
{
	/** 
	 *  Atlas用のイメージ
	 */
	public class AtlasImage : RawImage
	{
		// Fields
		private UIAtlas mAtlas = null;                         // Atlas reference
        private string mSpriteName;                     // Sprite name
		private UIAtlas.Sprite mSprite;

		// Properties
		/// <summary> UIAtlas </summary>
		public UIAtlas atlas
		{
			get { return mAtlas; }
			set 
			{
				// Assigning the same atlas again does nothing, so the sprite is not looked up
				// again.
				if ( mAtlas != value )
				{
					mAtlas = value;
					mSprite = null;
					if (string.IsNullOrEmpty(mSpriteName))
					{
						if (mAtlas != null && mAtlas.spriteList.Count > 0)
						{
						    SetAtlasSprite( mAtlas.spriteList[0] );
						    mSpriteName = mSprite.name;
						}
					}
					// mSpriteName is cleared before calling the spriteName setter because that
					// setter skips a name equal to the current one. This makes the kept name be
					// looked up again in the new atlas.
					if (!string.IsNullOrEmpty(mSpriteName))
                    {
                        var name = mSpriteName;
                        mSpriteName = string.Empty;
						spriteName = name;
                    }
				}
			}
		}

		/// <summary> スプライト名 </summary>
		public string spriteName
		{
			get { return mSpriteName; }
			set
			{
                // An empty name clears the sprite and the texture, whether or not an atlas is set.
                if (string.IsNullOrEmpty(value)) 
                {
                    mSpriteName = string.Empty;
                    mSprite = null;
                    SetAtlasSprite( null );
                    return;
                }

                if (mSpriteName != value)
				{
					mSpriteName = value;
					mSprite = null;
					if (mAtlas != null)
					{
                        // mSprite was set to null just above, so if the lookup gives null,
                        // SetAtlasSprite sets mSpriteName to empty rather than keeping the
                        // requested name.
                        SetAtlasSprite(mAtlas.GetSprite(mSpriteName));
					}
				}
			}
		}

		// アトラス情報設定
        protected void SetAtlasSprite( UIAtlas.Sprite sp )
		{
            if ( sp != null ) // sprite が null の場合注意が必要
            {
                mSprite = sp;
                mSpriteName = mSprite.name;
            }
            else
            {
                mSpriteName = (mSprite != null) ? mSprite.name : string.Empty;
                mSprite = sp;
            }

            // The outer rect is in atlas pixels measured from the top, while uvRect is normalised
            // from the bottom, so y is flipped. Example: a 512x256 texture with outer
            // (64,32,128,64) gives h=0.25, y=1-0.125-0.25=0.625, and uvRect
            // (0.125,0.625,0.25,0.25).
            if ( mAtlas != null && mSprite != null )
            {
                base.texture = mAtlas.texture;

                //DefaultUVを上書きする
                float px = 1f / texture.width;
                float py = 1f / texture.height;
                
                float h = mSprite.outer.height * py;
                float y = 1f - (mSprite.outer.y * py) - h;

				base.uvRect = new Rect( mSprite.outer.x * px, y, mSprite.outer.width * px, h );
			}
			else
			{
                base.texture = null;
            }
		}
	}
}
