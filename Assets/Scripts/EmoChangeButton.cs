/*
 * Toggles the shortcut bar between emotion and normal mode and keeps its sprite on the matching
 * on/off icon. Awake and OnClick read and flip ShortCutManager's mode. OnDestroy asks the menu
 * icon manager to refresh its emotion icon. PosSet anchors the button to the bottom-right corner
 * of the UI root, and PosOffset shifts it afterwards.
 */
using UnityEngine;

public class EmoChangeButton : MonoBehaviour
{
	[SerializeField] private UISprite _sprite;
	[SerializeField] protected Vector3 m_Offset;

	private UISprite sprite { get { return this._sprite; } }
	protected Vector3 m_BornPos;
	private ShortcutMode firstMode{ get; set; }
	private void Awake()
	{
		firstMode = ShortCutManager.m_inst.Mode;

		if ( firstMode != ShortcutMode.Emotion )
		{
			AtlasResources.inst.SetMainSpriteAtlas( sprite, MenuIconManagerBase.inst.GetIconTextureName( MenuIconDatas.IconKind.EmotionShortCutOff ) );
		}
		else
		{
			AtlasResources.inst.SetMainSpriteAtlas( sprite, MenuIconManagerBase.inst.GetIconTextureName( MenuIconDatas.IconKind.EmotionShortCutOn ) );
		}

		// Keeps the position the button had before any PosSet call moved it.
		m_BornPos = transform.localPosition;
	}
	private void OnClick()
	{
		if ( ShortCutManager.m_inst.Mode == ShortcutMode.Emotion )
		{
			ShortCutManager.m_inst.ShortCutChange( 0 );
			ShortCutManager.m_inst.Mode = ShortcutMode.Normal;

			AtlasResources.inst.SetMainSpriteAtlas( sprite, MenuIconManagerBase.inst.GetIconTextureName( MenuIconDatas.IconKind.EmotionShortCutOff ) );
		}
		else
		{
			ShortCutManager.m_inst.ShortCutChange( 0 );
			ShortCutManager.m_inst.Mode = ShortcutMode.Emotion;

			AtlasResources.inst.SetMainSpriteAtlas( sprite, MenuIconManagerBase.inst.GetIconTextureName( MenuIconDatas.IconKind.EmotionShortCutOn ) );
		}
	}
	private void OnDestroy()
	{
		// Skips the refresh when either manager is missing or already destroyed, since destroyed
		// Unity objects compare as false here.
		if ( ShortCutManager.m_inst )
		{
			if ( MenuIconManagerBase.inst )
			{
				MenuIconManagerBase.inst.UpdateEmotionIconSprite();
			}
		}
	}
	public virtual void PosSet( bool rescale, float scale, float adj_scale )
	{
		// With rescale, the root counts as UIRootHeight / scale tall; for scale 0.8 and height
		// 640, line_y is 800 - 640 = 160, so y = -320 - 80 = -400, the bottom edge of that taller
		// area.
		if ( rescale )
		{
			float org_width = GameSystemBase.UIRootWidth / scale;
			float line_y = ( GameSystemBase.UIRootHeight / scale - GameSystemBase.UIRootHeight );
			transform.localPosition = new Vector3( org_width * 0.5f, GameSystemBase.UIRootHeight * -0.5f - line_y * 0.5f, transform.localPosition.z );
		}
		else
		{
			float width = GameSystemBase.UIRootWidth;
			float height = GameSystemBase.UIRootHeight;
			transform.localPosition = new Vector3( width * 0.5f, height * -0.5f, transform.localPosition.z );
		}
		// The offset is subtracted, so positive values move the button left and up from the
		// corner.
		transform.localPosition -= m_Offset;
		transform.localScale = new Vector3( adj_scale, adj_scale, 1f );
		{
			// Pulls the button toward the bottom-right corner by 1 - adj_scale of its distance, so
			// the gap shrinks with the scale: corner x 480, x 400 and adj_scale 0.8 give 400 + 80
			// × 0.2 = 416.
			var ratio = ( 1f - adj_scale );
			float w = ( GameSystemBase.UIRootWidth * 0.5f - transform.localPosition.x ) * ratio;
			float h = ( GameSystemBase.UIRootHeight * -0.5f - transform.localPosition.y ) * ratio;
			transform.localPosition = new Vector3( transform.localPosition.x + w, transform.localPosition.y + h, transform.localPosition.z );
		}
	}
	public virtual void PosOffset( Vector3 unscaledOffset )
	{
		transform.localPosition = transform.localPosition + unscaledOffset;
	}
}
