/*
 * Builds small sprite icons around a player's life bar name and clan name, grouped by five
 * positions. Init allocates one list per position. AddIcon clones a shared hidden template sprite
 * into the matching list with the icon hidden. SetAllEnable, SetEnableOption and the predicate
 * overload later show or hide the icons, while UpdatePosition lays out each group from the name
 * label and the text lengths. The public update methods run coroutines that wait for login or
 * server data, then call back to clear one icon type and add it again; PvP ranking and fort data
 * are cached in static fields shared by every instance, so only the first caller loads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeBarIconCtrl : MonoBehaviour
{
	#region custom_enum
	//	アイコンサイズ
	private static readonly Vector3		ELEMENT_ICON_SCALE		= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		TYPE_ICON_SCALE			= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		ORDER_ICON_SCALE		= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		TOWER_ICON_SCALE		= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		WVW_FORCE_ICON_SCALE	= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		EV201509_REWARD_ICON_SCALE	= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		REINCARNATION_ICON_SCALE	= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		TEAMDEATHMATCH_ICON_SCALE	= new Vector3 ( 22.5f, 22.5f, 0f );
	private static readonly Vector3		NICOEVENT_ICON_SCALE	= new Vector3 ( 22.5f, 22.5f, 0f );

	/// <summary>
	/// Flags lets callers pass a combined mask to ClearIcon and SetEnableOption. An icon matches
	/// when its type shares any bit with the mask, so ORDER | TOWER matches both kinds.
	/// </summary>
	[Flags]
	public enum IconType
	{
		PROPERTY			= 1 << 0,		//	属性表示
		ORDER				= 1 << 1,		//	順位登録表示
		TOWER				= 1 << 2,		//	タワー登録表示
		WVW					= 1 << 3,		//	WvW順位表示
		EV201509			= 1 << 4,		//	2015夏イベント
		REINCARNATION		= 1 << 5,		//	転生証
		TEAMDEATHMATCH      = 1 << 6,       //	チーム制デスマッチ参加
		NICO_EVENT			= 1 << 7,		//	ニコニコイベント
	}

	/// <summary>
	/// The values double as indexes into m_IconSpriteListArray and are cast back from the index in
	/// UpdatePosition, so they must stay zero-based and contiguous.
	/// </summary>
	public enum IconPositionType : int
	{
		NameTop				= 0,            //	名前上
		NameLeft			= 1,            //	名前左
		NameRight			= 2,            //	名前右
		GuildNameLeft		= 3,            //	クラン名左側
		GuildNameRight		= 4,            //	クラン名右側
		/// <summary>
		/// ENUM_COUNT sizes the list array in Init (five lists). It also marks an unset position in
		/// AddOrderIcon and AddEv201509RewardIcon until a case assigns a real one.
		/// </summary>
		ENUM_COUNT,
	}
	#endregion

	#region custom_struct
	//	アイコン情報
	public struct LifeBarIcon
	{
		/// <summary>
		/// Because this is a struct, a copy read from a list still holds the same UISprite
		/// reference, so setting enabled through the copy changes the real sprite.
		/// </summary>
		private UISprite m_sprite;
		private IconType m_type;
		public LifeBarIcon( UISprite sprite, IconType type ) { m_sprite = sprite; m_type = type; }
		public UISprite Sprite { get { return m_sprite; } }
		public IconType Type { get { return m_type; } }
	}
	#endregion

	#region serialize_settings
	/// <summary>
	/// Holds one list per IconPositionType, filled in creation order; UpdatePosition lays the icons
	/// out in that order. Init replaces this array, so the other methods expect Init to have run.
	/// </summary>
	[SerializeField]
	//	タイプアイコン
	private List<LifeBarIcon>[] m_IconSpriteListArray;
	#endregion

	#region member_variables
	/// <summary>
	/// Only AddReincarnationIcon reads this, and it adds nothing while the value is null.
	/// </summary>
	private GameObject m_lifeBarPanelObject;
	private UIAtlas m_Atlas;
	/// <summary>
	/// Icons are drawn at one above this depth.
	/// </summary>
	private int m_base_depth;
    private UILabel m_NameLabel;
    /// <summary>
    /// Multiplier on the name label's x scale in GetIconPosition, set by SetNameSizeRatio; 1 means
    /// no correction.
    /// </summary>
    private float fontWidthRatio = 1f;
    /// <summary>
    /// Last name passed to SetNameSizeRatio, so repeated calls with the same name skip the
    /// recomputation.
    /// </summary>
    private string prevName = string.Empty;
    /// <summary>
    /// Per instance, and true only while this instance runs the load in UpdatePvPData. OnDisable
    /// uses it to decide whether to roll back the shared static flag.
    /// </summary>
    private bool m_IsPvPDataLoading;
    #endregion

    #region static_member
    /// <summary>
    /// Shared by all instances and set as soon as one instance starts loading, before any data
    /// exists, so it means started rather than finished.
    /// </summary>
    static private bool m_IsPvPDataLoaded;
    /// <summary>
    /// Maps each tournament number to the member arrays of its top teams, in ranking order, so a
    /// list position is read as a rank.
    /// </summary>
    static private CompactDictionary<int, List<OfficialPvPteamMemberData[]>> m_PvPDataList;
    /// <summary>
    /// Maps each tournament number to up to eight ranking entry numbers, which UpdatePvPIcon
    /// compares with the player's guild number.
    /// </summary>
    static private CompactDictionary<int, List<int>> m_GvGDataList;
	/// <summary>
	/// Cached fort list, fetched again when null or when the player shown is the local player.
	/// </summary>
	static private SiegeFortSimpleInfo[] m_FortInfoArray;
    /// <summary>
    /// Hidden template created once from the first icon ever requested, then cloned for every later
    /// icon by every instance; each clone gets its own sprite name.
    /// </summary>
    static private UISprite originSprite;
    #endregion

	#region instance_method

	//	アイコンを追加
	public void AddIcon( IconPositionType iconPosType, string spriteName, IconType iconType, Vector3 iconScale )
	{
		GameObject      newObject;
		UISprite        sprite;
		// Looks up the group by position index; the null return covers calls made before Init has
		// created the lists.
		List<LifeBarIcon>  iconSprite = m_IconSpriteListArray [(int)iconPosType];
		if ( iconSprite == null ) { return; }
        

        // オリジナルが生成されていなければ、最初に一度生成する
        if (originSprite == null)
        {
            // 専用Anchorに生成
            originSprite = UIUtil.CreateUISprite(m_Atlas, spriteName, GameSystemBase.AnchorBottomLeft.gameObject, "UISprite");

            // 無効化
            originSprite.gameObject.SetActive(false);
        }

		// 生成
		newObject                       = GameObject.Instantiate ( originSprite.gameObject );
		// The clone of an inactive template starts inactive. It is parented under this object
		// keeping its local values, given this instance's atlas, the sprite name, depth
		// m_base_depth + 1, a bottom pivot and the requested scale, and only then activated. Its
		// sprite component is disabled at the end, so a new icon stays hidden until one of the
		// enable methods turns it on.
		sprite							= newObject.GetComponent<UISprite>();

		// 親を設定
		newObject.transform.SetParent ( this.transform, false );

		//	アトラス設定
		sprite.atlas					= m_Atlas;

		// 表示文字列設定
		sprite.spriteName				= spriteName;

		// 描画深度値
		sprite.depth					= m_base_depth + 1;

		// ピボット設定
		sprite.pivot					= UIWidget.Pivot.Bottom;

		// スケール設定
		sprite.transform.localScale		= iconScale;

		// 有効化
		newObject.SetActive ( true );

		// Siteline対応
		AtlasResources.inst.SetMainSpriteAtlas(sprite, spriteName);

		// 非表示
		sprite.enabled					= false;

		// 配列追加
		iconSprite.Add( new LifeBarIcon( sprite, iconType ) );
    }

	//	アイコンを全て破棄
	public void ClearIcon()
	{
		// Before Init there is nothing to destroy.
		if ( m_IconSpriteListArray == null ) { return; }

		List<LifeBarIcon>[]   lifeBarIconOrderList = m_IconSpriteListArray;
		for ( int groupIndex = 0; groupIndex < lifeBarIconOrderList.Length; ++groupIndex )
		{
			var iconSpriteList = lifeBarIconOrderList [ groupIndex ];

			if ( iconSpriteList != null )
			{
				//	スプライトを削除
				foreach ( var lifeBarIcon in iconSpriteList )
				{
					// Entries whose sprite is null are skipped; each list is still cleared
					// afterwards, so every position ends empty.
					if ( lifeBarIcon.Sprite != null )
						UnityEngine.Object.Destroy ( lifeBarIcon.Sprite.gameObject );
				}

				//	リスト内容を破棄
				iconSpriteList.Clear();
			}

		}
		return;
	}

	// 指定したアイコンを破棄
	public void ClearIcon( IconType iconType )
	{
		// Removes each icon in every position whose type shares a bit with iconType. For example,
		// passing ORDER | TOWER removes both rank and tower icons.
		if (m_IconSpriteListArray == null)
		{
			return;
		}

		var lifeBarIconOrderList = m_IconSpriteListArray;
		for ( var groupIndex = 0; groupIndex < lifeBarIconOrderList.Length; ++groupIndex )
		{
			var iconSpriteList = lifeBarIconOrderList [ groupIndex ];
			if (iconSpriteList == null)
			{
				continue;
			}

			// Walks backwards so that RemoveAt does not shift entries still waiting to be checked.
			for (var sIndex = iconSpriteList.Count - 1; sIndex >= 0; --sIndex)
			{
				var lifeBarIcon = iconSpriteList [sIndex];

				// iconType条件を満たさないなら続行
				if ((lifeBarIcon.Type & iconType) == 0)
				{
					continue;
				}

				// スプライトを削除
				UnityEngine.Object.Destroy(lifeBarIcon.Sprite.gameObject);

				// リストから削除
				iconSpriteList.RemoveAt(sIndex);
			}

		}

		return;
	}

	// 指定したアイコン(icon_type_value)のみを破棄
	public void ClearIcon( IconType iconType,IconPositionType iconPosType )
	{
		// Same removal as the overload above, limited to the list of one position.
		if ( m_IconSpriteListArray == null ) { return; }
		List<LifeBarIcon>  iconSpriteList = m_IconSpriteListArray [(int)iconPosType];

		if ( iconSpriteList != null )
		{
			for ( int iconIndex = iconSpriteList.Count - 1; iconIndex >= 0; --iconIndex )
			{
				LifeBarIcon   lifeBarIcon = iconSpriteList [ iconIndex ];

				//	iconType条件を満たすもののみ削除
				if ( ( lifeBarIcon.Type & iconType ) == 0 )
					continue;

				UnityEngine.Object.Destroy ( lifeBarIcon.Sprite.gameObject );

				//	リストから削除
				iconSpriteList.RemoveAt ( iconIndex );
			}

		}
		return;
	}
	
	//	位置更新( 名前,クラン名(ギルド名) )
	public void UpdatePosition( string playerName, string guildName )
    {
		// Lengths are character counts taken after NGUITools.StripSymbols. GetIconPosition turns
		// them into distances by multiplying by the label's x scale.
		int         nameLen = NGUITools.StripSymbols ( playerName, Module.gwl<string>(1845947401u) ).Length;
		int         guildLen = NGUITools.StripSymbols( guildName, Module.gwm<string>(2948054097u) ).Length;

		// Assumes Init has run, so every list is non-null. iconScaleSum restarts at 0 for each
		// group, so each position is laid out independently from the name.
		for ( int groupIndex = 0; groupIndex < m_IconSpriteListArray.Length; ++groupIndex )
		{
			var         iconSpriteList = m_IconSpriteListArray[groupIndex];
			float       iconScaleSum = 0f;
			for ( int iconIndex = 0; iconIndex < iconSpriteList.Count; ++iconIndex )
			{
				UISprite   sprite = iconSpriteList [ iconIndex ].Sprite;

				//	位置計算
				sprite.transform.localPosition = GetIconPosition ( (IconPositionType)groupIndex, iconIndex, nameLen, guildLen, iconScaleSum );
				// Each icon is offset by the widths of the icons placed before it in the same
				// group. For example, with two 22.5-wide icons already placed, the third receives
				// 45.
				iconScaleSum += sprite.transform.localScale.x;
			}

		}
		return;
	}

	//	全てのスプライトのdisableを切り替える
	public void SetAllEnable( bool enable )
	{
		// Every icon in every group gets the same state; the reverse order does not change the
		// result.
		for ( int groupIndex = m_IconSpriteListArray.Length - 1; groupIndex >= 0; --groupIndex )
		{
			for ( int iconIndex = m_IconSpriteListArray[groupIndex].Count - 1; iconIndex >= 0; --iconIndex )
			{
				var   lifeBarIcon = m_IconSpriteListArray [groupIndex] [iconIndex];

				lifeBarIcon.Sprite.enabled = enable;
			}

		}
	}

	//	有効設定オプション付き(無効にする時は一部を除く)
	public void SetEnableOption( bool enable, IconType ignoreTypes )
	{
		// With enable true, every icon is shown. With enable false, icons whose type intersects
		// ignoreTypes are set to !enable, which shows them, and all others are hidden;
		// SetEnableOption(false, REINCARNATION) leaves only reincarnation icons visible.
		for ( int groupIndex = m_IconSpriteListArray.Length - 1; groupIndex >= 0; --groupIndex )
		{
			for ( int iconIndex = m_IconSpriteListArray [ groupIndex ].Count - 1; iconIndex >= 0; --iconIndex )
			{
				//	有効にする場合は全て有効
				if ( enable )
				{
					var		   enableLifeBarIcon = m_IconSpriteListArray [ groupIndex ] [ iconIndex ];
					enableLifeBarIcon.Sprite.enabled = enable;
					continue;
				}

				var		   beforeLifeBarIcon = m_IconSpriteListArray [ groupIndex ] [ iconIndex ];
				var		   afterLifeBarIcon = m_IconSpriteListArray [ groupIndex ] [ iconIndex ];

				//	無視するタイプは反対の設定にする
				if ( ( beforeLifeBarIcon.Type & ignoreTypes ) != 0 )
				{
					afterLifeBarIcon.Sprite.enabled = !enable;
					continue;
				}

				//	指定された条件で設定する
                afterLifeBarIcon.Sprite.enabled = enable;
			}

		}
	}

	//	全てに行う条件付き
	public void SetAllEnable( Func<LifeBarIcon, bool> settingFunc )
	{
		// The predicate receives each icon's struct, and its return value becomes that sprite's
		// enabled state.
		for ( int groupIndex = m_IconSpriteListArray.Length - 1; groupIndex >= 0; --groupIndex )
		{
			for ( int iconIndex = m_IconSpriteListArray [ groupIndex ].Count - 1; iconIndex >= 0; --iconIndex )
			{
				var		   afterLifeBarIcon = m_IconSpriteListArray [ groupIndex ] [ iconIndex ];
                afterLifeBarIcon.Sprite.enabled = settingFunc(m_IconSpriteListArray[groupIndex][iconIndex]);
			}
		}
	}

	//	アイコンの位置取得
	private Vector3 GetIconPosition( IconPositionType	iconPosType, int posIndex, int playerNameLen, int guildNameLen, float iconScaleSum )
    {
        // Starts from the name label's local position. The label's x scale, after fontWidthRatio,
        // is treated as one character width and its y scale as one line height.
        Vector3     playerNameTransform = m_NameLabel.transform.localPosition;
        Vector3     playerNameScale     = m_NameLabel.transform.localScale;
        Vector3     basePosition        = playerNameTransform;	//プレイヤーネーム
        // The group size is needed only to center NameTop icons.
        int         posNum              = m_IconSpriteListArray[ (int)iconPosType ].Count;
        float       offsetX;
        float       playerNamePos;
        float       guildNamePos;

		//	ktKr->enはフォントが違うことによる文字海の為、幅でカバー
		playerNameScale.x *= fontWidthRatio;

        // Half of the text width, used as the distance from the label position to the text edge.
        playerNamePos = playerNameScale.x * playerNameLen * 0.5f;
        guildNamePos = playerNameScale.x * guildNameLen * 0.5f;
        // Adds one character width of gap. With x scale 20 and a six-character name, playerNamePos
        // is 60, so the first NameLeft icon moves 20 + 60 = 80 left and the next moves 22.5 + 20 +
        // 60 = 102.5 left.
        iconScaleSum += playerNameScale.x;

        switch (iconPosType)
        {
        // Centers the row over the name. With x scale 20 and three icons, offsetX is 20, giving x
        // offsets of -20, 0 and +20, two line heights up.
        case IconPositionType.NameTop:
            //	名前上はアイコンを水平方向中央に
            offsetX = playerNameScale.x * ( posNum - 1 ) * 0.5f;
            basePosition.x += playerNameScale.x * posIndex - offsetX;
            basePosition.y += playerNameScale.y * 2f;

            break;

        // Left groups move in negative x from the text edge and right groups in positive x; the
        // guild cases also shift y by one line height.
        case IconPositionType.NameLeft:
            //	名前左はアイコンを右始めに
            basePosition.x -= iconScaleSum + playerNamePos;
            break;

        case IconPositionType.NameRight:
            //	名前右はアイコンを左始めに
            basePosition.x += iconScaleSum + playerNamePos;
            break;

        case IconPositionType.GuildNameLeft:
            //	クラン名左はクラン名にアイコン右始まりでズラす
            basePosition.x -= iconScaleSum + guildNamePos;
            basePosition.y += playerNameScale.y;

            break;

        case IconPositionType.GuildNameRight:
            //	クラン名右はクラン名にアイコン左始まりでズラす
			basePosition.x						+= iconScaleSum + guildNamePos;
			basePosition.y						+= playerNameScale.y;
            break;
        }

        return basePosition;
	}

	//	属性アイコンの追加
	public bool AddElementIcon( FieldPlayerController  playerCtrl )
	{
		// Fire-element players get no icon. The check compares icon names, so any element that
		// shares the flame icon name is also skipped; the method returns whether an icon was
		// added.
		string         elementIconName = CommonUtil.GetElementIconName ( (ElementType)playerCtrl.monster.def_element_no );

		//	属性が火属性であれば追加しない
		if ( elementIconName == CommonUtil.GetElementIconName ( ElementType.ELEMENT_FLAME ) )
			return false;

		//	アイコンを追加
		AddIcon ( IconPositionType.NameLeft, elementIconName, IconType.PROPERTY, ELEMENT_ICON_SCALE );

		return true;
	}

	//	タイプアイコンの追加
	public bool AddTypeIcon( FieldPlayerController  playerCtrl )
	{
		string         spriteName;

		//	インデックスチェック
		if ( playerCtrl.monster.race >= DispItemBarBase.RaceIconPash.Length )
			return false;

		spriteName = DispItemBarBase.RaceIconPash [ (int)playerCtrl.monster.race ];
		if ( string.IsNullOrEmpty ( spriteName ) )
			return false;

		//	アイコンを追加
		AddIcon ( IconPositionType.NameLeft, spriteName, IconType.PROPERTY, TYPE_ICON_SCALE );

		return true;
	}

	/// <summary>
	/// Accepts ranks 0 through 3, the range ConvRank produces. The tournament type selects a base
	/// sprite name and position, and rank + 1 is appended, so rank 2 under win_rate gives the base
	/// name followed by "3" at NameLeft; types without a case add nothing.
	/// </summary>
	private bool AddOrderIcon( OfficialPvElement.TournamentType orderIconType, int rank )
	{
		//	ランクが不正な場合はfalse
		if ( rank < 0 )
			return false;

		//	4位より下なら表示しない
		if ( rank > 3 )
			return false;

		//	アイコン名
		string			iconName = string.Empty;

		//	ポジション
		IconPositionType	iconTypePos = IconPositionType.ENUM_COUNT;

		switch ( orderIconType )
		{
		case OfficialPvElement.TournamentType.default_01:
			{
				iconName		+= Module.gwm<string>(3663226848u);
				iconTypePos		= IconPositionType.NameLeft;
				break;
			}

		case OfficialPvElement.TournamentType.kill_number:
			{
				iconName		+= Module.gwp<string>(3027270305u);
				iconTypePos		= IconPositionType.GuildNameLeft;
				break;
			}

		case OfficialPvElement.TournamentType.win_rate:
			{
				iconName		+= Module.gwn<string>(3188735107u);
				iconTypePos		= IconPositionType.NameLeft;
				break;
			}

		case OfficialPvElement.TournamentType.tower:
			{
				iconName		+= Module.gwn<string>(2832976757u);
				iconTypePos		= IconPositionType.GuildNameLeft;
				break;
			}

		default:
			return false;
		}

		//	順位を付加
		iconName += ( rank + 1 ).ToString();

		//	アイコンを追加
		AddIcon ( iconTypePos, iconName, IconType.ORDER, ORDER_ICON_SCALE );

		return true;
	}

	//	Siegeアイコンの追加
	private bool AddSiegeIcon( int siegeFortsID )
	{
		//	タワー占領サイトからデータを取得
		SiegeFortsElement		siegeFortData = GlobalResources.GLOBAL_RESOURCES.siegeFortsData.Find( siegeFortsID );

		//	データ取得できずは不正
        if (siegeFortData == null)
            return false;

		//	アイコンを追加
		AddIcon ( IconPositionType.GuildNameRight, siegeFortData.owner_icon_path, IconType.TOWER, TOWER_ICON_SCALE );

		return true;
	}

	//	pvp順位データ更新
	IEnumerator UpdatePvPData()
	{
		//	既に読み込みを開始していれば完了を待つ
		if ( m_IsPvPDataLoaded )
		{
			// The flag is static and set before loading, so a second caller waits here until both
			// result tables are published instead of starting another load. If the loading life
			// bar is disabled first, the flag is cleared and a waiting caller starts the load itself.
			while ( m_IsPvPDataLoaded && ( m_PvPDataList == null || m_GvGDataList == null ) )
				yield return null;
			// When the flag is set and both tables are already published, the wait ends at once
			// and this returns without any network calls.
			if ( m_PvPDataList != null && m_GvGDataList != null )
				yield break;
		}
		// Both flags are set before the wait for login, so other instances begin waiting straight
		// away.
		m_IsPvPDataLoaded = true;
		m_IsPvPDataLoading = true;

		//	ログインするまで待つ
		while ( NetManager.inst == null || !NetManager.inst.isLogin )
			yield return null;

		// Defaults to an empty array; if the server-time callback never assigns it, the loop does
		// nothing and empty tables are published.
		OfficialPvElement[] iconSetList = new OfficialPvElement[] {};
		yield return CommonApi.GetServerTime((t) =>
		{
			// Icon periods are chosen from the server time converted to local time, not from the
			// device clock.
			iconSetList = GlobalResources.GLOBAL_RESOURCES.officialPvData.GetTournamentIconPeriod(CommonUtilBase.GetTimeOnLocale(t));
		});

		// The tables are built in locals and assigned to the statics only at the end, so a waiting
		// caller never sees a half-filled table.
		var pvpDataList = new CompactDictionary<int, List<OfficialPvPteamMemberData[]>>();
		var gvgDataList = new CompactDictionary<int,List<int>>();

		for ( int i = 0; i < iconSetList.Length; i++ )
		{
			var iconSet = iconSetList[i];

			//	ランキングの種類を決める
			PvpTotalRankingCorse    corse;
			// default_01 and win_rate read the individual ranking, kill_number and tower read the
			// club ranking, and other types are skipped.
			switch ( iconSet.tournament_type )
			{
			case OfficialPvElement.TournamentType.default_01:
			case OfficialPvElement.TournamentType.win_rate:
				corse = PvpTotalRankingCorse.DEFAULT;
				break;
			case OfficialPvElement.TournamentType.kill_number:
			case OfficialPvElement.TournamentType.tower:
				corse = PvpTotalRankingCorse.CLUB;
				break;
			default:
				continue;
			}

			PvpTotalRanking[] rankingDatas = new PvpTotalRanking[]{};
			yield return CommonApi.PvpGetTotalRankingStart( (dst) => rankingDatas = dst, corse, iconSet.tournament_no );

			if ( corse == PvpTotalRankingCorse.DEFAULT )
			{
				var mem = new List<OfficialPvPteamMemberData[]>();

				//	上位8位までのメンバーを取得
				for ( int rankIndex = 0; rankIndex < rankingDatas.Length && rankIndex < 8; rankIndex++ )
				{
					var rankingData = rankingDatas[rankIndex];

					yield return CommonApi.OPvPGetMemberinfo(
						(dst) => mem.Add(dst),
						iconSet.tournament_no,
						rankingData.character_no
					);
				}

				pvpDataList.Add(iconSet.tournament_no,mem);
			}
			else if ( corse == PvpTotalRankingCorse.CLUB )
			{
				var ctgrScoreIndexList = new List<int>();
				//	ギルド8位までを取得
				for (int rank = 0; rank < 8 && rank < rankingDatas.Length; rank ++)
				{
					// For club rankings, the character_no field of each entry is stored and later
					// compared with the player's guild number.
					ctgrScoreIndexList.Add(rankingDatas[rank].character_no);
				}
				gvgDataList.Add(iconSet.tournament_no,ctgrScoreIndexList);
			}
		}

		// Publishing both tables ends the wait loop in other instances.
		m_PvPDataList = pvpDataList;
		m_GvGDataList = gvgDataList;
		m_IsPvPDataLoading = false;
	}

	//	読み込み中に無効化された場合は読み込み状態を戻す
	private void OnDisable()
	{
		// Only the instance running the load acts here. If both tables are not yet published, the
		// shared started flag is reset, which releases callers waiting in UpdatePvPData.
		if ( !m_IsPvPDataLoading )
			return;
		m_IsPvPDataLoading = false;
		if ( m_PvPDataList == null || m_GvGDataList == null )
			m_IsPvPDataLoaded = false;
	}

	// pvp順位アイコン更新
	public Coroutine PvPIconUpdate( FieldPlayerController parentCtrl )
	{
		// Rank icons are cleared in the callback, after the data is ready, so old icons stay until
		// the new ranks are known. A null result leaves no rank icons.
		return StartCoroutine( UpdatePvPIcon( rankingList => {
			// pvp順位アイコンを削除
			ClearIcon( IconType.ORDER );

			// 空データなら終了
			if( rankingList == null ) return;

			// 追加する
			foreach( var ranking in rankingList.GetEnumerable() )
				AddOrderIcon( ranking.Key.tournament_type, ranking.Value );
		}, parentCtrl ) );
	}

	/// <summary>
	/// Negative input returns -1. Tournaments map team index 0 to 0, 1 to 1, 2–3 to 2 and 4–7 to 3,
	/// and reject 8 or more; other types keep 0–3 and reject 4 or more.
	/// </summary>
	private int ConvRank( int rank, bool isTournament )
	{
		if( rank < 0 ) return -1;

		if( isTournament )
		{
			if( rank >= 8 ) return -1;

			for( int index = 0; index < 4; index++ )
				if( rank < Math.Pow( 2, index ) ) return index;

			return -1;
		}
		else
		{
			if( rank >= 4 ) return -1;

			return rank;
		}
	}

	private IEnumerator UpdatePvPIcon( System.Action<CompactDictionary<OfficialPvElement,int>> action, FieldPlayerController parentCtrl )
	{
		// The player and guild numbers are read before the wait, from the controller passed in.
		int				charNo = parentCtrl.fieldPlayer.playerNo;
		int				guildNo = parentCtrl.fieldPlayer.guildNo;

		//	順位データ初期化
		yield return UpdatePvPData();

		// Maps each tournament entry to the player's converted rank, 0 through 3.
		var ctgrScoreIndexList = new CompactDictionary<OfficialPvElement,int>();

		//	自キャラが何位のチームに入っているか
		foreach ( var iconSet in m_PvPDataList.GetEnumerable() )
		{
			int				foundIndex = -1;
			int				teamIndex = 0;
			// The break only exits the member loop, so if the player appears in several teams, the
			// last matching team index is kept.
			foreach ( var datas in iconSet.Value )
			{
				foreach ( var member in datas )
				{
					if ( member.char_no != charNo )
					{
						continue;
					}
					foundIndex = teamIndex;
					break;
				}
				teamIndex++;
			}

			//	見つかってないなら終了
			if ( foundIndex <0 )
			{
				continue;
			}
			
			var data = GlobalResources.GLOBAL_RESOURCES.officialPvData.find(iconSet.Key);
			// For example, team index 5 in a tournament converts to 3, and AddOrderIcon then
			// appends "4".
			foundIndex = ConvRank(foundIndex,data.IsTournament);
			if ( foundIndex < 0 )
			{
				continue;
			}
			ctgrScoreIndexList.Add( data, foundIndex );
		}

		//	ギルドランキングで自分が何位に入っているか
		foreach( var icon_rank_set in m_GvGDataList.GetEnumerable() )
		{
			int foundIndex = -1;
			var rankList = icon_rank_set.Value;

			// ギルドランキング取得
			for ( int rankIndex = 0; rankIndex < rankList.Count; rankIndex++ )
			{
				// There is no break, so if the guild number appears twice, the later position
				// wins.
				if ( guildNo != rankList[rankIndex] )
				{
					continue;
				}
				foundIndex = rankIndex;
			}

			// 見つかってないor変換に失敗したら終了
			if ( foundIndex < 0 )
			{
				continue;
			}
			var data = GlobalResources.GLOBAL_RESOURCES.officialPvData.find(icon_rank_set.Key);
			foundIndex = ConvRank(foundIndex,data.IsTournament);
			if ( foundIndex < 0 )
			{
				continue;
			}
			ctgrScoreIndexList.Add( data, foundIndex );
		}

		//	終わり
		action.Invoke( ctgrScoreIndexList );
	}

	//	シージアイコン更新
	public Coroutine SiegeIconUpdate( FieldPlayerController parentCtrl )
	{
		// Tower icons at GuildNameRight are cleared only after the fort lookup finishes; if the
		// clan owns no fort, none remain.
		return StartCoroutine ( UpdateSiegeIcon( fortInfo =>
		{
			//	タワーアイコンを削除
			ClearIcon( IconType.TOWER,IconPositionType.GuildNameRight );

			if( fortInfo.HasValue ) {
				SiegeFortSimpleInfo fort = fortInfo.Value;
				AddSiegeIcon( fort.fort_no );
			}
		}, parentCtrl ) );
	}

	/// <summary>
	/// 城の情報を取得して、所属クランが所有する城を通知する。
	/// </summary>
	/// <param name="action"></param>
	/// <param name="parentCtrl"></param>
	/// <returns></returns>
	private IEnumerator UpdateSiegeIcon( Action<SiegeFortSimpleInfo?> action, FieldPlayerController parentCtrl )
	{
		// The clan number is compared with each fort's owner_allience_no; zero or below means no
		// clan, and the callback receives null.
		var clanNo			        = parentCtrl.fieldPlayer.alliNo;
		SiegeFortSimpleInfo? fortInfo = null;

		//	クランに所属していなければ終了
		if ( clanNo <= 0 )
		{
			if ( action != null )
				action.Invoke(null);
			yield break;
		}

		//	フォート情報が未取得の場合などは取得する
		if ( m_FortInfoArray == null || parentCtrl.fieldPlayer.playerType == GameConstants.PlayerType.MY_PLAYER )
			yield return CommonApi.FortInfoListingStart(arg1 => m_FortInfoArray = arg1);

		//	フォート情報取得
		if ( m_FortInfoArray != null )
		{
			// Only the first fort owned by the clan is reported, so at most one tower icon is
			// added.
			var			checkFort = m_FortInfoArray;
			for ( int idx = 0; idx < checkFort.Length; idx++ )
			{
				//	クラン番号が違うなら抜ける
				if ( checkFort [ idx ].owner_allience_no != clanNo )
					continue;

				fortInfo = checkFort [ idx ];
				break;
			}
		}

		if ( action != null )
			action.Invoke(fortInfo);
	}

	public Coroutine TeamDeathMatchIconUpdate(FieldPlayerController parentCtrl)
	{
		// The existing team icon is always removed; a new one is added only when the room turns
		// out to be a team deathmatch.
		return StartCoroutine(UpdateTeamDeathMatchIcon((isTeamDeathMatch)=>
		{
			ClearIcon(IconType.TEAMDEATHMATCH);
			if (isTeamDeathMatch)
			{
				AddTeamDeathMatchIcon(parentCtrl);
			}
			
		}));
	}

	//	チーム制デスマッチアイコンの追加
	private bool AddTeamDeathMatchIcon( FieldPlayerController playerCtrl )
	{
		// The base sprite name gets a team-specific suffix for team index 0 or 1; any other index
		// keeps the base name alone.
		var spriteName = Module.gwm<string>(1992756719u);
		// GetTeamIndex needs PvController.m_inst, which UpdateTeamDeathMatchIcon waits for before
		// reporting true.
		var teamIndex = PvController.m_inst.GetTeamIndex( playerCtrl.fieldPlayer.teamType );

		//	チームごとのアイコン名
		if ( teamIndex == 0 )
		{
			spriteName += Module.gwp<string>(3983943365u);
		}
		else if ( teamIndex == 1 )
		{
			spriteName += Module.gwp<string>(3232502331u);
		}

		if ( string.IsNullOrEmpty ( spriteName ) )
			return false;

		//	アイコンを追加
		AddIcon ( IconPositionType.NameLeft, spriteName, IconType.TEAMDEATHMATCH, TEAMDEATHMATCH_ICON_SCALE );

		return true;
	}

	IEnumerator UpdateTeamDeathMatchIcon(Action<bool> action)
	{
		//	ログインするまで待つ
		while ( NetManager.inst == null || !NetManager.inst.isLogin )
			yield return null;

		// Stays null if the callback never fires, which counts as not a team deathmatch.
		PvpRoomDetailInfo? detailInfo = null;
		yield return CommonApi.PvpGetRoomDetailStart( (info) => detailInfo = info );

		var isTeamDeathMatch = false;
		// Only normal-mode rooms whose rule is TEAM_DEATHMATCH or TEAM_DEATHMATCH_EX qualify.
		if ( detailInfo.HasValue && detailInfo.Value.roomMode == PvpRoomMode.NORMAL )
		{
			var rule = detailInfo.Value.rule;
			if ( rule == FieldVsRule.TEAM_DEATHMATCH || rule == FieldVsRule.TEAM_DEATHMATCH_EX )
			{
				//	PvControllerの生成を待つ
				while ( PvController.m_inst == null )
					yield return null;

				isTeamDeathMatch = true;
			}
		}
		// The callback runs once, after login and the room query.
		action(isTeamDeathMatch);
	}

	//	WvWアイコン更新
	public Coroutine WvWForceIconUpdate(FieldPlayerController parentCtrl)
	{
		return StartCoroutine(UpdateWvWForceIcon((isWvWServer) =>
		{
			ClearIcon(IconType.WVW);
			// The icon needs both a WvW server group and the planner's isWvWASFMode setting;
			// otherwise the WvW icon stays cleared.
			if( isWvWServer && PlannerSetting.instance.isWvWASFMode )
			{
				AddWvWForceIcon(parentCtrl);
			}
		}));
	}

	//	WvWアイコンの追加
	private bool AddWvWForceIcon( FieldPlayerController playerCtrl )
	{
		//	自キャラならWvWForceInfoControlerから、他人はWvWPlayerDataから陣営ランクを取得
		string		spriteName;
		// The local player's rank comes from PlayerController status; another player without
		// WvWPlayerData gets no icon. If the rank yields no sprite name, the rank 0 name is used
		// and added without a further check.
		if ( playerCtrl.isOwnPC )
		{
			spriteName = WvWForceInfoControler.GetForceIconName( (int)playerCtrl.fieldPlayer.teamType, PlayerController.inst.playerStatus.WvWRankId );
		}
		else 
		{
			if ( playerCtrl.WvWPlayerData == null )
				return false;
			spriteName = WvWForceInfoControler.GetForceIconName( (int)playerCtrl.fieldPlayer.teamType, playerCtrl.WvWPlayerData.RankId );
		}
			

		//	spriteNameが削除されている,もしくは存在しなければ、NONEのアイコンを取得
		if ( string.IsNullOrEmpty ( spriteName ) )
			spriteName = WvWForceInfoControler.GetForceIconName( (int)playerCtrl.fieldPlayer.teamType, 0 );

		//	アイコンを追加
		AddIcon ( IconPositionType.NameLeft, spriteName, IconType.WVW, WVW_FORCE_ICON_SCALE );

		return true;
	}

	IEnumerator UpdateWvWForceIcon(Action<bool> action)
	{
		//	ログインするまで待つ
		while ( NetManager.inst == null || !NetManager.inst.isLogin )
			yield return null;

		// WvW status depends only on the current server's group number, read after login.
		var serverGroupNo = ServerInfo.currentServerInfo.serverGroupNo;
		var isWvWServer = GameConstants.IsWvWServer(serverGroupNo);
		action(isWvWServer);
	}

	//	2015夏イベント表彰
	public Coroutine Ev201509RewardIconUpdate(FieldPlayerController parentCtrl)
	{
		// The old event icon is removed first, so an icon number with no case, including the
		// default 0, leaves no icon.
		return StartCoroutine (UpdateEv201509RewardIcon ( icon_no => {
			ClearIcon( IconType.EV201509 );
			AddEv201509RewardIcon( icon_no );
		}, parentCtrl ) );
	}

	//	2015夏イベント表彰アイコン番号の取得
	IEnumerator UpdateEv201509RewardIcon( Action<int> action, FieldPlayerController parentCtrl )
	{
		// Starts at 0, which AddEv201509RewardIcon treats as no icon, in case the callback never
		// assigns a value.
		int icon_no = 0;
		yield return CommonApi.Event201509GetRewardIconStart( (response) => icon_no = response.icon_no, parentCtrl.fieldPlayer.playerNo );
		action.Invoke( icon_no );
	}

	//	ev201509イベントアイコンの追加
	private bool AddEv201509RewardIcon( int icon_no )
	{
		string         iconName = string.Empty;
		IconPositionType	iconTypePos = IconPositionType.ENUM_COUNT;

		// Numbers 1, 2 and 3 each select their own sprite, all at NameLeft.
		switch ( icon_no )
		{
		case 1:
			{
				iconName		= Module.gwo<string>(1155877795u);
				iconTypePos		= IconPositionType.NameLeft;
				break;
			}

		case 2:
			{
				iconName		= Module.gwo<string>(2265718799u);
				iconTypePos		= IconPositionType.NameLeft;
				break;
			}

		case 3:
			{
				iconName		= Module.gwm<string>(330946951u);
				iconTypePos		= IconPositionType.NameLeft;
				break;
			}

		//	それ以外は追加しない
		default:
			return false;
		}

		//	アイコンを追加
		AddIcon ( iconTypePos, iconName, IconType.EV201509, EV201509_REWARD_ICON_SCALE );

		return true;
	}

	//	転生証アイコンの追加
	public void ReincarnationIconUpdate(int reincarnationCount)
	{
		// Replaces the reincarnation icon at NameRight; a count of 0 or below, or a missing panel,
		// leaves none.
		ClearIcon( IconType.REINCARNATION, IconPositionType.NameRight );
		AddReincarnationIcon( reincarnationCount );
	}

	//	転生証アイコンの追加
	private bool AddReincarnationIcon( int reincarnationCount )
	{
		//	パネルが無ければ追加しない
		if ( m_lifeBarPanelObject == null )
			return false;

		//	転生回数が0以下の場合は何も表示しない
		if ( reincarnationCount <= 0 )
			return false;

		//	名前右に転生証表示
		AddIcon ( IconPositionType.NameRight, Module.gwn<string>(2807109661u), IconType.REINCARNATION, REINCARNATION_ICON_SCALE );

		return true;
	}
    #endregion

    #region coroutine_method
    public void SetNameSizeRatio(string playerName)
    {
        // Calling again with the same name does not recompute the ratio.
        if( prevName == playerName ) return;

        NguiDynamicFont font = m_NameLabel.font as NguiDynamicFont;

        // 全角文字を含む場合は幅の補正をしない
        if( font == null || font.halfCharaRate100 == font.halfCharaRate100_Def || NguiDynamicFont.isExistFullChara( playerName ) )
        {
            fontWidthRatio = 1f;
        }
        else
        {
            // The ratio is the current half-width rate over the default. For example, 90 / 100
            // gives 0.9, which narrows character widths in GetIconPosition by 10%; names with
            // full-width characters, fonts that are not NguiDynamicFont, and the default rate keep
            // 1.
            fontWidthRatio = (float)font.halfCharaRate100 / (float)font.halfCharaRate100_Def;
        }

        prevName = playerName;
    }
	#endregion

	#region extension_method

	//	ライフゲージ初期化
	public void Init( FieldPlayerController parentCtrl, GameObject lifeBarPanelObject, UIAtlas atlas, int base_depth, UILabel nameLabel)
	{
        
        // Must run before any other method. It replaces the group array with five new empty lists,
        // one per IconPositionType.
        m_Atlas						= atlas;
		m_IconSpriteListArray		= new List<LifeBarIcon>[(int)IconPositionType.ENUM_COUNT];
		for ( int i = 0; i < m_IconSpriteListArray.Length; ++i )
			m_IconSpriteListArray [ i ] = new List<LifeBarIcon> ();
		m_lifeBarPanelObject		= lifeBarPanelObject;
		m_base_depth				= base_depth;
        m_NameLabel                 = nameLabel;
    }

    // ニコニコイベントアイコンの更新
    public void UpdateNicoEventIcon(FieldPlayerController parentCtrl)
    {
        // Clears the event icon at NameLeft, then adds it again only if the menu manager exists
        // and returns team info.
        ClearIcon(LifeBarIconCtrl.IconType.NICO_EVENT, LifeBarIconCtrl.IconPositionType.NameLeft);
        AddNicoEventIcon(parentCtrl);
    }

    // ニコニコイベントアイコンの追加
    void AddNicoEventIcon(FieldPlayerController parentCtrl)
    {
        EventPacketDefine.NicoTeamDetailInfo? teamInfo = null;
        if (NicoEventMenuManager.m_instance != null)
        {
            teamInfo = NicoEventMenuManager.m_instance.GetTeamInfo(parentCtrl.fieldPlayer.teamType);
        }
        if (!teamInfo.HasValue)
        {
            return;
        }

        // The position is held as an int constant and cast back to the enum for AddIcon.
        const int ICON_POS = (int)LifeBarIconCtrl.IconPositionType.NameLeft;
        var value = teamInfo.Value;

        // The sprite name is the team's PlayerIconPath, shown at NameLeft.
        AddIcon((LifeBarIconCtrl.IconPositionType)ICON_POS, value.PlayerIconPath, LifeBarIconCtrl.IconType.NICO_EVENT, NICOEVENT_ICON_SCALE);
    }
    #endregion
}
