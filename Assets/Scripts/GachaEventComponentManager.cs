/*
 * Plays a configured sequence of events, where each event is a list of timed actions that play an
 * animation, destroy, show or hide a target object. isEventedIndex records the last finished
 * event, and the next one is always the index after it. FixedUpdate starts that next event when
 * its time has come or any key is held, then keeps calling EventStart(int) each fixed step until
 * all of its actions have fired and its end time has passed. eventStartTime is shared by both
 * EventStart overloads, and every action time is counted from it. The event camera is started and
 * ended at configured event indices.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// ガチャを引くシーンで、当たった英雄によってムービー的なものを制御するスクリプト
/// </summary>
public class GachaEventComponentManager : MonoBehaviour {

	/// <summary>
	/// 次回のEvent開始処理を行うのか
	/// </summary>
	public bool	nextEventStart = false;

	public enum EventPlayMode{
		Once	= 0,
		Loop	= 1,
		Not		= 2,
	};

	public EventPlayMode	eventPlayMode = EventPlayMode.Once;	//１回で終了か、繰り返すか
	private bool eventInstructing = false;

	//次のイベント開始時間
	private float	eventStartTime = float.MaxValue;

	/// <summary>
	/// FixedUpdate starts only Time and KeyInput events by itself. Triger and Notice events need
	/// nextEventStart to be set or the click component added in Start.
	/// </summary>
	public enum EventStartCondition{
		Time	= 0,	//時間
		Triger	= 1,	//触反
		Notice	= 2,	//ネット
		KeyInput= 3,	//キー入力
		Not		= 4,
	}

	//各アクションの動かし方
	public enum ActionType
	{
		Animation = 0,	//指定名のアニメーション再生
		Destroy,		//大破壊
		Show,			//active=>true
		Hide,			//active=>false
		Not,
	}

	//一つのEvent単位のクラス
	[System.Serializable]
	public class OneEventClass{
		public EventStartCondition	eventStartCondition	= EventStartCondition.Time;
		public float		allActionEndTime		= 0.0f;	//最後のアクションの終了時間を記載しておく
		public float		eventActionStartTime	= 0.0f;	//ガチャ開始後の、イベント開始までの時間
		public GameObject	trigerKeyObj			= null;	//クリック反応させるためのオブジェクト
		public string		judgObjName				= null;	//ヒットしたときのオブジェクト名称種別
		public ActionObjectData[] actionDataArray	= new ActionObjectData[ 0 ];
	}
	public OneEventClass[] eventClassArray	= new OneEventClass[ 0 ];	//イベントクラス配列
	/// <summary>
	/// -1 means no event has finished yet. It only moves forward, and only when EventStart(int)
	/// completes an event.
	/// </summary>
	private int				isEventedIndex	= -1;						//現状イベント終了しているイベント配列の番号

	//カメラ制御を開始・終了するイベントのインデックス。
	public EventCameraComponent	eventCamera			= null;
	public int					eventCameraStartingIndex;
	public int					eventCameraEndingIndex;

	//未終了 チェック用
	public bool isAllEventEnd()
	{
		// With three events, this becomes true once index 2 is done. With an empty array, -1 >= -1
		// is already true.
		return isEventedIndex >= eventClassArray.Length - 1;
	}
	//現状更新インデックス 照会用
	public int IsEventedIndex()
	{
		return isEventedIndex;
	}

	private GameObject	eventStartSendObject	= null;	//イベント開始時に呼び出す
	private string		eventStartCallMethodName	= null; //同上
	public void SetEventSendObject( GameObject obj, string method )
	{
		eventStartSendObject	 = obj;
		eventStartCallMethodName = method;
	}

	//***
	//
	// 初期化、
	//
	//***
	IEnumerator Start(){
		//イベントが無ければ自分を破棄
		if( eventClassArray.Length <= 0 ){
			Destroy( gameObject );
			yield break;
		}

		//表示アクションの対象は最初に非表示にしておく
		foreach( OneEventClass eventClass in eventClassArray ){
			if( eventClass.actionDataArray.Length > 0 ){
				foreach( ActionObjectData actionObj in eventClass.actionDataArray ){
					// Show targets are hidden up front, so they stay invisible until their action
					// fires.
					if( actionObj.actionType == ActionType.Show ){
						if( actionObj.targetObject.activeInHierarchy ){
							CommonUtilBase.SetActiveRecursively( actionObj.targetObject, false );
						}
					}
				}
			}
		}

		if( eventClassArray[ 0 ].eventStartCondition == EventStartCondition.Time ){
			//ログインが完了するまで待つ
			if( NetManager.inst != null ){
				while( !NetManager.inst.isLogin ){
					yield return null;
				}
			}
			// The first timed event waits for the login flag and then for its own
			// eventActionStartTime. Actions run only after FixedUpdate starts the event.
			this.eventStartTime = Time.fixedTime + eventClassArray[ 0 ].eventActionStartTime;
		}else if( eventClassArray[ 0 ].eventStartCondition == EventStartCondition.Triger ){
			//クリック反応用のコンポーネントを付ける
			EvolutionDungionEventTriger triger = eventClassArray[ 0 ].trigerKeyObj.AddComponent<EvolutionDungionEventTriger>();
			// Only the first event gets a click component here, on its trigerKeyObj, with this
			// object and judgObjName passed in.
			triger.SetInfo( gameObject, "", eventClassArray[ 0 ].judgObjName );
		}
	}


	//***
	//
	// 更新処理
	//
	//***
	void Update(){
		// Lets other code start the next event on the following frame, whatever its start
		// condition.
		if( nextEventStart ){
			EventStart();

			nextEventStart = false;
		}
	}
	void FixedUpdate(){
		bool eventStarted = false;

		//次のイベントインデックス
		int i = isEventedIndex+1;

		//全イベント終了
		if( i >= eventClassArray.Length ){
			return;
		}

		//制御方法が時間
		if( !eventInstructing ){
			if( eventClassArray[ i ].eventStartCondition == EventStartCondition.Time ){
				//指定時間が経ってるかどうか
				if( Time.fixedTime >= this.eventStartTime )
				{
					EventStart();
					eventStarted = true;
				}
			}
		}

		//制御方法がキー入力
		if( !eventInstructing ){
			if( eventClassArray[ i ].eventStartCondition == EventStartCondition.KeyInput ){
				if( Input.anyKey )
				{
					EventStart();
					eventStarted = true;
				}
			}
		}

		// A freshly started event already ran its first step inside EventStart(), so it is not
		// stepped a second time in the same fixed step.
		if( eventStarted ){
			return;
		}

		//イベント処理中なら続きを進める
		if( eventInstructing ){
			// Steps the running event until EventStart(int) clears eventInstructing.
			EventStart( i );
		}
	}


	/// <summary>
	/// Start イベントクラスを引数のイベントクラスで開始する
	/// </summary>
	public void EventStart( int startIndex ){
		// An out-of-range index stops the in-progress state, so FixedUpdate stops stepping.
		if ( startIndex < 0 || startIndex >= eventClassArray.Length ){
			//failsafe
			eventInstructing = false;
			return;
		}

		bool allActionStarted = true;

		//カメラ開始
		if( eventCamera != null && !eventCamera.IsEventing() ){
			// Checked on every step, but the IsEventing guard starts the camera only once.
			if( eventCameraStartingIndex == startIndex ){
				eventCamera.EventStart();
			}
		}

		//変数を分かり易く雑に
		OneEventClass eventClass = eventClassArray[ startIndex ];

		//そのイベントのオブジェクトリストを回して開始！
		ActionObjectData[] dataArray = eventClass.actionDataArray;
		for(int actionIndex=0; actionIndex<dataArray.Length;actionIndex++){
			ActionObjectData actionObj	= dataArray[ actionIndex ];

			//実行済みのアクションは飛ばす
			if( actionObj.isActioning ){
				continue;
			}

			//開始時間がきてなかったら次のアクションへ
			if( Time.fixedTime < eventStartTime+actionObj.actionStartTime ){
				allActionStarted = false;
				continue;
			}

			// Marked before it runs, so each action fires at most once.
			actionObj.isActioning = true;
			ActionType eventType		= actionObj.actionType;

			//実行開始
			switch( eventType )
			{
			case ActionType.Animation:
				// An empty animationName skips playback, including the queued clip.
				if( actionObj.animationName != string.Empty ){
					Animation animation = actionObj.targetObject.GetComponent<Animation>();
					if( actionObj.isCrossFade == true ){
						animation.CrossFade ( actionObj.animationName );
					}else{
						animation.Play      ( actionObj.animationName );
					}

					//キューのデータが有れば更に再生
					if( actionObj.queuedAnimationName != string.Empty ){
						animation.CrossFadeQueued( actionObj.queuedAnimationName );
					}
				}
				break;
			case ActionType.Destroy:
				GameObject.Destroy( actionObj.targetObject );
				break;
			case ActionType.Show:
				CommonUtilBase.SetActiveRecursively(actionObj.targetObject, true);
				break;
			case ActionType.Hide:
				CommonUtilBase.SetActiveRecursively(actionObj.targetObject, false);
				break;
			case ActionType.Not:
				break;
			}
		}

		//まだ開始していないアクションがある
		if( !allActionStarted ){
			return;
		}

		//全アクションの終了時間が来ていない
		if( Time.fixedTime <= eventStartTime + eventClass.allActionEndTime ){
			return;
		}

		//イベント終了
		isEventedIndex = startIndex;
		eventInstructing = false;

		//次のイベントが おこなわれるべき時間 を入力
		if( isEventedIndex+1 < eventClassArray.Length ){
			// The next timed step waits from now by its own eventActionStartTime.
			this.eventStartTime 	= Time.fixedTime + eventClassArray[ isEventedIndex+1 ].eventActionStartTime;
		}

		//カメラの演出を終わらせる
		if( eventCamera != null ){
			if( eventCameraEndingIndex == startIndex ){
				// The camera effect is ended here only for the Notice play type. Out-of-range
				// ending indices are handled in OnDestroy instead.
				if( eventCamera.playType == EventCameraComponent.PlayType.Notice ){
					eventCamera.EventEnd();
				}
			}
		}
	}


	/// <summary>
	/// Start イベントをキックする
	/// </summary>
	void EventStart()
	{
		// The event to start is always the one after the last finished event.
		int eventTrgIndex	= isEventedIndex+1;

		//イベント処理中返り値を入れる
		eventInstructing = true;

		if( eventTrgIndex >= 0 && eventTrgIndex < eventClassArray.Length ){
			//開始したイベントが、何のアクションで推移するか次回のフレームで判定できるように設定しておく
			this.eventStartTime 	= Time.fixedTime + eventClassArray[ eventTrgIndex ].eventActionStartTime;

			//指定イベントで始める
			EventStart( eventTrgIndex );

			if( eventStartSendObject != null ){
				// Receives the index of the event that was just started.
				eventStartSendObject.SendMessage( eventStartCallMethodName, eventTrgIndex);
			}
		}
	}

	//***
	//
	// 終了処理
	//
	//***
	void OnDestroy(){
		//終了インデックスがイベント範囲外なら、ここでカメラの演出を終わらせる
		if( eventCameraEndingIndex < 0 || eventCameraEndingIndex >= eventClassArray.Length ){
			// An ending index such as -1 can never match in EventStart(int), so the camera is
			// ended when this object goes away.
			if( eventCamera != null ){
				eventCamera.EventEnd();
			}
		}
	}

	//****************************
	//アクション単位のデータ
	//	対象オブジェクトに、　アニメーションを開始させたり
	//	Destroyや、　ONとOFFの切り替えを行ったりします。
	//****************************
	[System.Serializable]
	public class ActionObjectData{
		public GameObject 	targetObject			= null;							//対象オブジェクト（実行開始前に指定する)
		public ActionType 	actionType				= ActionType.Animation;			//処理の種類
		public float		actionStartTime			= 0.0f;							//イベント開始から何秒後に始まるのか
		public bool			isCrossFade				= false;
		[HideInInspector] 
		public bool			isActioning				= false;
		public string		animationName			= string.Empty;					//再生指定アニメーション名
		public string		queuedAnimationName		= string.Empty;					//終了後の再生アニメーション名
	}

}
