/*
 * Relays a click on a banner to an assigned callback along with the banner's stored id. It also
 * exposes a selected or unselected colour tween, which starts unselected on Awake.
 */
using UnityEngine;

public class AcShopBannerButton : MonoBehaviour
{
	[SerializeField]
	private TweenColor m_TweenColor = null;

	[SerializeField]
	private byte m_Id = 0;

	private System.Action<byte> m_ClickAction = null;

#region プロパティ
public byte Id
{
	get { return m_Id; }
	set { m_Id = value; }
}
public System.Action<byte> ClickAction
{
	get { return m_ClickAction; }
	set { m_ClickAction = value; }
}
#endregion プロパティ


private void Awake()
{
	this.ChangeColor( false );
}

public void ChangeColor( bool select )
{
	this.m_TweenColor.Play( select );
}

private void OnClick()
{
	// Clicks do nothing until a ClickAction has been assigned.
	if( this.m_ClickAction != null )
	{
		this.m_ClickAction( this.m_Id );
	}
}
}
