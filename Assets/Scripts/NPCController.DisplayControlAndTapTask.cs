/*
 * Decides whether an NPC may be shown and runs the sequence that plays when it is tapped.
 * DisplayControl holds four flags, one each for hide quest, show quest, level and time, and
 * IsDisplayable is true only when all of them allow display. Callers refresh the flags through
 * CheckDisp, CheckDispLevel and CheckDispTime. NPCTapTask runs ExecNPCTapTask to the end and then,
 * if a tutorial manager exists, hands control to it. ExecNPCTapTask uses m_isUpdateTask to mark
 * that a tap sequence is running.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NPC制御
/// </summary>
public partial class NPCController : FieldPlayerController {

	/// <summary>
	/// 表示制御
	/// </summary>
	private class DisplayControl
	{
		/// <summary>
		/// 非表示クエストクリアのチェック
		/// </summary>
		private bool isClearedHideQuest = true;

		/// <summary>
		/// 表示クエストクリアのチェック
		/// </summary>
		private bool isClearedShowQuest;

		/// <summary>
		/// NPCのレベル状態
		/// </summary>
		private bool isDisplayableLevel;

		/// <summary>
		/// NPCの表示時間状態
		/// </summary>
		private bool isDisplayableTime;

		/// <summary>
		/// NPC要素
		/// </summary>
		private NPCElement npcElement;

		/// <summary>
		/// public構築
		/// </summary>
		/// <param name="ele">NPC要素</param>
		public DisplayControl( NPCElement ele )
		{
			npcElement = ele;
			// With a hide condition set, the NPC counts as hidden until CheckDisp evaluates that
			// condition; with none, the hide flag starts false.
			isClearedHideQuest = ( npcElement.hideCondition != NPCConditionType.None );
			// 全部無い場合、表示クエストがクリアされた状態にしておく
			isClearedShowQuest = ( npcElement.showCondition == NPCConditionType.None );
			// A level of zero or below means that bound is unused, so the NPC starts displayable
			// by level only when neither bound is set.
			isDisplayableLevel = ( ( npcElement.hideLevel <= 0 &&
			                      ( npcElement.showLevel <= 0 ) ) );
			// A year of 1 or less is read as an unset date, so the NPC starts displayable by time
			// only when both dates are unset; otherwise CheckDispTime must run first.
			isDisplayableTime = ( ( npcElement.dispStartDate.Year <= 1 &&
			                      ( npcElement.dispEndDate.Year <= 1 ) ) );
		}

		/// <summary>
		/// 表示制御外部取得
		/// </summary>
		/// <value><c>状態が正常であれば true;それ以外は false.</c></value>
		public bool IsDisplayable
		{
			get {
				if ( IsDisplayableQuest && isDisplayableLevel && isDisplayableTime ) {
					return true;
				} else {
					return false;
				}
			}
		}
		
		/// <summary>
		/// NPCクエストの表示状態を設定します
		/// </summary>
		/// <returns><c>表示状態がtrueならtrue;それ以外はfalse.</c></returns>
		private bool IsDisplayableQuest {
			get {
				return ( !isClearedHideQuest && isClearedShowQuest );
			}
		}

		
		/// <summary>
		/// クエスト条件の確認
		/// </summary>
		/// <returns><c>trueならクエストクリア確認;それ以外はfalse.</c></returns>
		/// <param name="condition">条件種別</param>
		/// <param name="conditionId">条件ID</param>
		private bool CheckCondition ( NPCConditionType condition, int conditionId )
		{
			switch ( condition )
			{
				case NPCConditionType.QuestAccept:
					return ( GameSystem.inst.questManager.ContainsAcceptedQuest( conditionId ) );
				case NPCConditionType.QuestClearPercent:
					// A quest counts as met only once its progress reaches 100; 99 fails.
					return ( GameSystem.inst.questManager.GetQuestProgress( conditionId ) >= 100 );
				case NPCConditionType.QuestAchieveClear:
					return ( GameSystem.inst.questManager.ContainsClearedAchievement( conditionId ) );
				case NPCConditionType.QuestClear:
					return ( GameSystem.inst.questManager.ContainsClearedQuest( conditionId ) );
			}
			// Any other condition type, None included, counts as not met.
			return false;
		}
		
		/// <summary>
		/// 状態チェック
		/// </summary>
		/// <param name="checkType">状態種別</param>
		public void CheckDisp( NPCConditionType checkType ) {
			if( npcElement.hideCondition != NPCConditionType.None ) {
				// None as checkType re-evaluates every condition; any other type re-evaluates only
				// the condition of that same type.
				if( checkType == NPCConditionType.None ||
				    npcElement.hideCondition == checkType ) {
					isClearedHideQuest = CheckCondition( npcElement.hideCondition, npcElement.hideConditionId );
				}
			}
			
			if( npcElement.showCondition != NPCConditionType.None ) {
				if( checkType == NPCConditionType.None ||
				    npcElement.showCondition == checkType ) {
					isClearedShowQuest = CheckCondition( npcElement.showCondition, npcElement.showConditionId);
				}
			}
		}
		
		/// <summary>
		/// 指定レベルと、現在のレベルの状態を確認します
		/// </summary>
		/// <param name="level">現在のレベル</param>
		public void CheckDispLevel( int level ) {
			isDisplayableLevel = CheckDispLevelInternal( level );
		}
		
		/// <summary>
		/// 指定レベルと、現在のレベルの状態を確認します
		/// </summary>
		/// <returns><c>true</c> 範囲に収まっている場合; それ以外は<c>false</c>.</returns>
		/// <param name="level">現在のレベル</param>
		private bool CheckDispLevelInternal( int level ) {
			// Both bounds are inclusive. With hideLevel 10 and showLevel 5, levels 5 through 10
			// pass, while levels 4 and 11 fail.
			if( npcElement.hideLevel > 0 ) {
				// 指定レベルより現在のレベルが高い場合。
				if( level > npcElement.hideLevel ) {
					return false;
				}
			}
			if( npcElement.showLevel > 0 ) {
				// 指定レベルより現在のレベルが低い場合。
				if( level < npcElement.showLevel ) {
					return false;
				}
			}
			
			// 問題なし
			return true;
		}
		
		/// <summary>
		/// 表示時間の整合性を調べます
		/// </summary>
		/// <param name="time">タイム</param>
		public void CheckDispTime( System.DateTime time ) {
			isDisplayableTime = ( npcElement.CheckDispTime( time ) );
		}
	}

	/// <summary>
	/// タップ処理とチュートリアル処理を行うタスク。
	/// </summary>
	private IEnumerator<object> NPCTapTask()
	{
		yield return ExecNPCTapTask();

		if( TutorialFlowManager.instance ) {
			yield return TutorialFlowManager.instance.CallTask( null, 1 );
		}
	}

	/// <summary>
	/// 行う処理タスク。
	/// </summary>
	/// <returns>The NPC tap task.</returns>
	private IEnumerator<object> ExecNPCTapTask()
	{
		NPCType npcType = (NPCType)npcElement.npcType;
		
		// メニューを閉じる
		ShortCutManager.m_inst.AllButtonCancel();
		
		bool isAttackGuild = ( TowerAttackController.m_inst != null && TowerAttackController.m_inst.IsAttackGuild );
		// The takeover runs only when no guild attack is active, the NPC is not a tower-attack
		// NPC, IsForceDisp holds and no tap sequence is already marked as running.
		if( !isAttackGuild && npcType != NPCType.TowerAttack && IsForceDisp && !m_isUpdateTask ) {
			m_isUpdateTask = true;
			// Gameplay is made invalid while the sequence runs unless this NPC accepts damage.
			SceneManager.invalidGamePlay = !npcElement.receive_damage;
			UIManager.MainUIVisible = false;
			if( effectObj != null ) {
				Destroy( effectObj );
			}
		}

		// タップ開始モーション
		if( charAnim != null && npcElement.tap_start_motion_name != string.Empty ) {
			yield return AnimationPlay( npcElement.tap_start_motion_name, false );
		}

		// Npcのタイプによって処理を行う
		yield return ExecNPCFunctionTask( NpcElement, talkCount, this );

		// NPC number 1 with a tutorial touch marker removes the marker, and shows the guide arrow
		// when the first value of the looked-up constant parses to 1.
		if( npcElement.npcNo == 1 ) {
			// 最初にタップしたNPCが初期NPCの場合（チュートリアル）。
			if( tutorialTouchObj != null ) {
				DestroyImmediate( tutorialTouchObj );
				ConstElement element = gr.constData.Find( "" );
				if( element != null && int.Parse( element.value[0] ) == 1 ) {
					GuideArrow.Create();
				}
			}
		}

		// For talk-count text, each tap moves on to the next line and records when that count
		// started.
		if( npcElement.textType == NpcTextType.TalkCount ) {
			talkCount++;
			talkCountStartTime = Time.time;
		}

		// イベント終了モーション
		if( npcElement.event_end_motion_name != string.Empty ) {
			yield return AnimationPlay( npcElement.event_end_motion_name, true );
		}

		// Clears the running mark so a later tap can start a new sequence.
		m_isUpdateTask = false;
	}
}
