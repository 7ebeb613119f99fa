/*
 * Runs a start and end event cycle for the listed event components. Start arms the start
 * condition: a timer for the Time type, after waiting for login when NetManager exists, or trigger
 * components added to key objects. FixedUpdate checks the fixed-time deadline while waiting.
 * EventStart and EventEnd only set flags, which Update handles on a later frame by sending Start
 * or End mode to each non-null component. Loop mode then arms the start again, and other modes
 * stop.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 進化ダンジョンのイベントコンポーネント
/// </summary>
public class EventComponentManager : MonoBehaviour 
{
	public enum EventPlayMode
	{
		Once,	//	一度だけ起動
		Loop,	//	繰り返し起動
		Not,	//	未設定
	};


	private enum EventState
	{
		StartWait,	//	イベント開始前
		Start,		//	イベント中
		EndWait,	//	イベント終了前
		End,		//	イベント終了

		Not,		//	未設定
	};

	public enum EventType
	{
		Time,	//	経過時間 ステージ開始からの経過時間
		Triger,	//	トリガー

		//	簡易設定
		Notice,	//	通知イベント
        Not,		//	未設定
    };

	//	イベント起動をするか繰り返し戦闘するか
	public EventPlayMode eventPlayMode = EventPlayMode.Once;


	public EventType startEventType = EventType.Notice;

	public float startEventStartTime = 0f;

	/// <summary>
	/// One deadline shared by the start and end timers; float.MaxValue keeps a Time wait from
	/// firing before a deadline is set.
	/// </summary>
	private float eventStartTime = float.MaxValue;

	public GameObject startTrigerKeyObj = null;
	public string startJudgObjName;


	public EventType endEventType = EventType.Notice;

	public float endEventStartTime  = 0.0f;

	public GameObject endTrigerKeyObj = null;
	public string endJudgObjName;


	/// <summary>
	/// FixedUpdate acts only on StartWait and EndWait, so End stops all timer checks.
	/// </summary>
	private EventState eventState = EventState.StartWait;

	/// <summary>
	/// Update clears this after sending the event, so several EventStart calls before one Update
	/// start the event once.
	/// </summary>
	public bool eventStart = false;
	public bool eventEnd = false; 

	public EventComponent [] eventComponents = new EventComponent [ 0 ];
	public EventCameraComponent eventCamera = null;

	/// <summary>
	/// 開始処理
	/// </summary>
	IEnumerator Start ()
	{

		switch( startEventType )
		{
		case EventType.Time:
			{
				//	ログインが完了するまで待機
				if( NetManager.inst != null )
				{
					// The start delay counts from login, not from scene load: login at 3s with
					// startEventStartTime 5 gives a deadline of 8s.
					while( NetManager.inst.isLogin == false )
					{
						yield return null;
					}
				}
				eventStartTime = Time.fixedTime + startEventStartTime;
			}
			break;
		case EventType.Triger:
			{
				// startTrigerKeyObj must be assigned for the Triger type, because AddComponent is
				// called on it directly.
				var info = startTrigerKeyObj.AddComponent< EvolutionDungionEventTriger >();
				info.SetInfo( this.gameObject ,MyWWW.app.String( "data/event/kas_22e31c" ) , startJudgObjName );
			}
			break;
		}

		switch( endEventType )
		{
		case EventType.Triger:
			{
				// endTrigerKeyObj must be assigned when endEventType is Triger.
				var info = endTrigerKeyObj.AddComponent< EvolutionDungionEventTriger >();
				info.SetInfo( this.gameObject , MyWWW.app.String( "data/event/kas_8ebf0f" ) , endJudgObjName );
			}
			break;
		}
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update () 
	{
		//	イベント開始
		if( eventStart == true )
		{
			//	リストにイベントコンポーネントが設定されているか
			for( int i = 0; i < eventComponents.Length; i++ )
			{
				var ev = eventComponents[ i ];
				//	設定
				if( ev != null )
				{
					ev.EventStart( EventComponent.EventMode.Start , this );
				}
			}

			if( eventCamera != null )
			{
				eventCamera.EventStart();
			}

			//	ダンジョンのイベント開始したのでフラグを初期化
			eventStart = false;

			// EndWait makes FixedUpdate check the end condition; a Time end deadline counts from
			// this frame.
			eventState = EventState.EndWait;

			//	イベント終了待機シーケンス
			switch( endEventType )
			{
			case EventType.Time:
				{
					eventStartTime = Time.fixedTime + endEventStartTime;
				}
				break;
			}
			// Returning here means an end flag raised in the same frame is handled on the next
			// Update.
			return;
		}

		//	イベント終了
		if( eventEnd == true )
		{
			//	リストにイベントコンポーネントが設定されているか
			for( int i = 0; i < eventComponents.Length; i++ )
			{
				var ev = eventComponents[ i ];
				if( ev != null )
				{
					ev.EventStart( EventComponent.EventMode.End , this );
				}
			}

			eventEnd = false;

			//	繰り返し起動なら再度開始待機
			if( eventPlayMode == EventPlayMode.Loop )
			{
				eventState = EventState.StartWait;

				//	イベント起動シーケンス
				switch( startEventType )
				{
				case EventType.Time:	//	開始時までの経過時間
					{
						// Loop restarts the delay from the moment the event ended.
						eventStartTime = Time.fixedTime + startEventStartTime;
					}
					break;
				}
			}
			else
			{
				eventState = EventState.End;
			}
		}
	}

	/// <summary>
	/// 待機処理
	/// </summary>
	void FixedUpdate () 
	{
		switch( eventState )
		{
		case EventState.StartWait:
			{
				switch( startEventType )
				{
				case EventType.Time:
					{
						//	指定する時間を超えたらイベント開始
						if( Time.fixedTime >= eventStartTime )
						{
							// The state stays StartWait until Update runs, so this may fire on
							// several fixed steps; it only sets a flag, so that is harmless.
							EventStart();
						}
					}
					break;
				}
			}
			break;
		case EventState.EndWait:
			{
				switch( endEventType )
				{
				case EventType.Time:
					{
						//	指定する時間を超えたらイベント終了
						if( Time.fixedTime >= eventStartTime )
						{
							EventEnd();
						}
					}
					break;
				}
			}
			break;
		}
	}


	/// <summary>
	/// イベント開始
	/// </summary>
	public void EventStart()
	{
		eventStart = true;
	}

	/// <summary>
	/// イベント終了
	/// </summary>
	public void EventEnd()
	{
		eventEnd = true;
	}

	/// <summary>
	/// オブジェクトを指定時間使用不可にして再度使用可能にする。
	/// </summary>
	public Coroutine ObjectShowExec( GameObject obj , float waitTime )
	{
		// Returns the Coroutine so callers can yield on it; obj and its children are activated
		// after waitTime seconds of scaled time.
		return StartCoroutine( objectShowExec( obj , waitTime ) );
	}

	/// <summary>
	/// オブジェクト表示コルーチン
	/// </summary>
	private IEnumerator objectShowExec( GameObject obj , float waitTime )
	{
		yield return new WaitForSeconds( waitTime );
		CommonUtilBase.SetActiveRecursively( obj , true );
	}
}
