/*
 * Tracks the trigger areas on the current map and reports each area once, when the player's
 * position enters it. SetMapNo loads the map's areas. CheckCondition is meant to run once per
 * frame: it first re-adds queued areas, then fires the callback for each area entered and removes
 * it. Areas whose switch id still has a playing action are skipped. ActionFinishCallback removes
 * that action and queues looping elements to return on the next CheckCondition.
 */
using UnityEngine;
using System.Collections.Generic;




/// <summary>
/// イベント発行スイッチの管理クラス
/// </summary>
public class SwitchConditionManager
{
	/// <summary>
	/// 現在マップ中のスイッチ
	/// </summary>
	List<SwitchActionArea>		m_areas = new List<SwitchActionArea>();

	/// <summary>
	/// アクション管理
	/// </summary>
	SwitchActionManager			m_action_manager	= new SwitchActionManager();

	/// <summary>
	/// エリア作成を仕掛けるアクション
	/// </summary>
	List<int> m_area_create_tasks = new List<int>();

	/// <summary>
	/// Returns a copy, so callers cannot add or remove tracked areas through it.
	/// </summary>
	protected SwitchActionArea[] areas
	{
		get{ return m_areas.ToArray(); }
	}







	/// <summary>
	/// マップによってActionコリジョンを作成
	/// </summary>
	/// <param name="map_no"></param>
	virtual public void SetMapNo( int map_no )
	{
		m_areas.Clear();

		SwitchActionElement[] eles = GlobalResources.GLOBAL_RESOURCES.switchActionData.FindInMapNo( map_no );

		// マップのアクション
		foreach( var ele in eles )
		{
			AddArea( ele );
		}

		// A fresh manager drops every action registered for the previous map.
		m_action_manager = new SwitchActionManager();
	}







	/// <summary>
	/// 状態を調べてUPDATE１フレーム結果
	/// </summary>
	virtual public void CheckCondition(System.Action<int> hit_action)
	{
		//-- アクション開始でエリア作成のものを作る
		if( m_area_create_tasks.Count > 0 )
		{
			foreach( var event_id in m_area_create_tasks )
			{
				var ele = GlobalResources.GLOBAL_RESOURCES.switchActionData.Find( event_id );
				AddArea( ele );
			}
			m_area_create_tasks.Clear();
		}


		Vector3 char_pos = PlayerController.inst.transform.position;

		int i;
		// Walks backwards so RemoveAt(i) only shifts entries already checked; with areas for ids 5
		// and 7 and the player inside 7, index 1 is removed and reported, then index 0 is still
		// tested.
		for( i = m_areas.Count - 1; i >= 0; i-- )
		{
			// アクション実行中なら処理しない
			if( m_action_manager.IsPlayingAction( m_areas[i].switch_id ) ) continue;

			// エリア内なら
			if( m_areas[i].InArea( char_pos ) )
			{
				int h_id = m_areas[i].switch_id;
				// ヒットしたエリアは削除
				m_areas.RemoveAt( i );
				
				hit_action( h_id );
			}
		}
	}



	/// <summary>
	/// エリア内にいてUPDATE発動
	/// </summary>
	/// <param name="id"></param>
	/// <param name="action"></param>
	public void AddAction( int id , ISwitchAction action )
	{
		m_action_manager.AddAction( id , action );
	}


	/// <summary>
	/// 退出で次回ヒットまで解除
	/// </summary>
	public void ClearActionInActionStart( int id )
	{
		// イベント内容
		var switch_eles = GlobalResources.GLOBAL_RESOURCES.switchActionData.FindInClearSwitchID( id );
		if( switch_eles != null )
		{
			foreach( var sw_ele in switch_eles )
			{
				m_action_manager.ClearAction( sw_ele.id );
			}
		}
	}

	/// <summary>
	/// アクション終了
	/// </summary>
	/// <param name="id"></param>
	public void ActionFinishCallback( int id )
	{
		SwitchActionElement ele = GlobalResources.GLOBAL_RESOURCES.switchActionData.Find( id );

		// エリア作成を仕掛モノに追加
		if( ele != null )
		{
			// Non-looping areas stay gone after their hit; looping ones are re-added on the next
			// CheckCondition, not immediately.
			if( ele.loop )
			{
				//-- ループするものはエリアを再作成
				m_area_create_tasks.Add( id );
			}
		}
		
		m_action_manager.RemoveAction( id );
	}


	/// <summary>
	/// Returns null without adding when the element is limited to one map (switch_condition 1) and
	/// that map is not the current channel field, or when an area for the same id already exists,
	/// so each switch id has at most one area.
	/// </summary>
	virtual public SwitchActionArea AddArea( SwitchActionElement element )
	{
		// マップごとに区別が必要
		if( element.switch_condition == 1 )
		{
			if( element.map_no != NetManager.inst.channelFieldNo ) return null;
		}
		
		// 使用可能か
		int i;
		for( i = m_areas.Count - 1; i >= 0; i-- )
		{
			if( m_areas[i].switch_id == element.id ) return null;
		}

		Vector3 left_bottom, right_top;
		element.GetSwitchArea( out left_bottom , out right_top );
		
		SwitchActionArea add = new SwitchActionArea();
		add.switch_id = element.id;
		add.left_bottom = left_bottom;
		add.right_top = right_top;
		m_areas.Add( add );

		return add;
	}

}
