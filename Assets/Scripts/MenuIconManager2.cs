/// <summary>
/// Classic icon layout. Each non-null icon in m_IconList is moved under m_ParentObj, shown or
/// hidden per isClassicVisibleChace, and placed at x = left edge + 40 + slot * iconSpace. In room
/// edit, icons passing isEditRoomIcon fill their own row 355 below the top. The rest fill a row 255
/// below the top, and each row counts its slots separately.
/// </summary>
public class MenuIconManager2 : MenuIconManagerBase
{
	protected override void _IconRepositionClassic()
	{
		int page = 0;
		int index = 0;
		for( int i = 0; i < m_IconList.Count; ++i )
		{
			MenuIcon _MenuIcon = m_IconList[ i ];
			if( _MenuIcon )
			{
				// 親を変える.
				_MenuIcon.transform.SetParent( m_ParentObj.transform, false );
				_MenuIcon.gameObject.SetActive( isClassicVisibleChace );

				if( MenuIconManagerBase.IsRoomEdit && isEditRoomIcon( i ) ) {
					/** ルーム編集アイコン */
					float pos_x = index * iconSpace;
					_MenuIcon.transform.localPosition = new UnityEngine.Vector3( -GameSystemBase.UIRootWidth * 0.5f + 40.0f + pos_x, GameSystemBase.UIRootHeight * 0.5f - 355.0f, 5.0f );
					++index;
				}
				else {
					/** 通常時 */
					float pos_x = page * iconSpace;
					_MenuIcon.transform.localPosition = new UnityEngine.Vector3( -GameSystemBase.UIRootWidth * 0.5f + pos_x + 40.0f, GameSystemBase.UIRootHeight * 0.5f - 255.0f, 5.0f );
					++page;
				}
			}
		}
	}
}
