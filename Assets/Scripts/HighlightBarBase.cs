/*
 * Changes the background sprite's colour through CommonApiBase.ChangeBarColor before storing each
 * new IsSelected value.
 */
using UnityEngine;

/// <summary>
/// リストに表示するバーの、基底クラス。<br/>
/// このクラスはSelectGroupと連携して使うことを、主目的としている。
/// </summary>
public abstract class HighlightBarBase : BarBase
{
	// このバーが選択されてるか
	bool m_is_selected;
	[SerializeField] UISprite m_back_sprite;

	/// <summary>
	/// このバーが選択されているか。<br/>
	/// trueになるとここでバーの背景色を変更。
	/// </summary>
	public override bool IsSelected
	{
		get { return m_is_selected; }
		set
		{
			CommonApiBase.ChangeBarColor( m_back_sprite, value );
			m_is_selected = value;
		}
	}
}
