/*
 * Displays one selectable list bar. The highlight sprite's active flag is the selection state,
 * metadata is shown as label text, and SetSize resizes the highlight, background and collider
 * together.
 */
using UnityEngine;

/// <summary>
/// 標準バーの表示コンポーネント.
/// </summary>
public class StandardBar : BarBase
{
	#region -Field-

	/// <summary>選択状態表示オブジェクト.</summary>
	[SerializeField]
	protected UISprite m_SelectedEffect;
	/// <summary>アイコン表示用テクスチャ.</summary>
	[SerializeField]
	protected UISprite m_Icon;
	/// <summary>背景表示用テクスチャ.</summary>
	[SerializeField]
	protected UISprite m_Background;
	/// <summary>文字列表示用テキスト.</summary>
	[SerializeField]
	protected UILabel m_Label;

	#endregion

	#region -Property-

	/// <summary>選択状態.</summary>
	public override bool IsSelected
	{
		// Unlike SetSize, this does no null check, so m_SelectedEffect must be assigned.
		get { return m_SelectedEffect.gameObject.activeSelf; }
		set { m_SelectedEffect.gameObject.SetActive( value ); }
	}
	public override object MetaData
	{
		set
		{
			base.MetaData = value;
			// A null value is still stored in the base class, but the label keeps its previous
			// text.
			if ( value != null )
			{
				m_Label.text = value.ToString();
			}
		}
		get { return base.MetaData; }
	}

	#endregion

	#region -Method-

	/// <summary>
	/// サイズの設定.
	/// </summary>
	/// <param name="width">横幅.</param>
	/// <param name="hight">高さ.</param>
	public override void SetSize ( float width , float hight )
	{
		BoxCollider collider = GetComponent< BoxCollider >();

		if ( m_SelectedEffect != null )
		{
			// Width and height become the x and y of localScale, and the existing z scale is kept.
			m_SelectedEffect.transform.localScale = new Vector3( width , hight , m_SelectedEffect.transform.localScale.z );
		}

		if ( m_Background != null )
		{
			m_Background.transform.localScale = new Vector3( width , hight , m_Background.transform.localScale.z );
		}

		if ( collider != null )
		{
			// x and y are written as local collider size, while z comes from the world-space
			// bounds depth.
			collider.size = new Vector3( width , hight , collider.bounds.size.z );
		}
	}

	#endregion
}
