/*
 * Runs once on Awake: gives this object's UISprite the renewal button atlas and m_sprite_name,
 * applies spriteType if a UISprite exists, then destroys only this component.
 */
using UnityEngine;

/// <summary>
/// メニューボタンのスプライトにアトラスを設定する(NGUI用)
/// </summary>
public class SetRenewalMenuButtonSprite : MonoBehaviour
{
	[SerializeField] private string m_sprite_name;
	[SerializeField] private UISprite.Type spriteType;

	private void Awake()
	{
		var uiSprite = GetComponent<UISprite>();
		AtlasResources.inst.SetRenewalButtonUISpriteAtlas(uiSprite, m_sprite_name);
		if (uiSprite)
		{
			uiSprite.type = spriteType;
		}

		Destroy(this);
	}
}
