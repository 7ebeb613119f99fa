/*
 * Draws one friend row with name, level, job and online state, and notifies a receiver object when
 * it is clicked. SetInfo stores the receiver, the method name and the FriendInfo that OnClick
 * sends with SendMessage. Each frame Update compares the parent panel's clip centre with the row
 * position and turns the collider off when the row is scrolled far away. BackColorCheck swaps the
 * background sprite and colour depending on whether this row's character number matches the
 * selected one.
 */
using UnityEngine;

//! <summary>
//! バーの表示用のクラス
//! </summary>
public class WisperFriendBar : MonoBehaviour {

	//>@定数
	private const string NON_SELECT_SPRITE	= "windowFrameBlack";	//未選択時の背景画像
	private const string SELECT_SPRITE		= "windowFrameWhite";	//選択時の背景画像

	//>@データメンバー
	[SerializeField]
	private UILabel				 m_NameLabel		= null;	//フレンド名ラベル
	[SerializeField]
	private UILabel				 m_LevelLabel		= null;	//レベル
	[SerializeField]
	private UILabel				 m_JobLabel			= null;	//職業
	[SerializeField]
	private UILabel				 m_OnlineLabel		= null;	//在線状態
	[SerializeField]
	private UISlicedSprite		 m_buttonBack		= null;	//ボタンの背景

	private GameObject			 eventReceiver	= null;		//通知を受け取るオブジェクト
	private string				 callWhenSelected = null;	//選択された時に受け取る関数
	private FriendInfo			 friendInfo		= default;		//フレンドの情報

	private WisperChatExec		 whisExec		= null;		//個チャのプロセスクラス

	//ここから描画のクリップ用
	private UIPanel				m_panel;					//このクラスに持たせているパネルを取る
	private Transform			parent;						//親のトランスフォーム

	private readonly Color32		NON_SELECT_COLOR = new Color32( 255, 255, 255,255 );	//非選択時のカラー
	private readonly Color32		SELECT_COLOR	 = new Color32(  84, 255,   0,  80 );	//選択時のカラー

	//>@定数
	private readonly int WINDOW_HALF_SIZE = 210;


	//! <summary>
	//! 初期化処理
	//! </summary>
	void Start () {

		//描画クリップ初期化
		parent	= transform.parent;
		// m_panel is set only in Start, so Update depends on Start having run and on the parent
		// carrying a UIPanel.
		m_panel = parent.GetComponent< UIPanel >();

	}
	
	//! <summary>
	//! 更新処理
	//! </summary>
	void Update () {

		//パネルの表示範囲から外れていたら、当たり判定を切る
		Vector4 baseClip	= m_panel.clipRange;
		// A row counts as in range only when the clip centre, relative to the parent, is within
		// WINDOW_HALF_SIZE of the row's y. Example: row y = -300 with parent y 0 gives clip.y -100
		// enabled (-100 ≤ -90 and -100 ≥ -510), while clip.y 0 disables it.
		if ( !( ( baseClip.y - parent.localPosition.y ) <= ( transform.localPosition.y + WINDOW_HALF_SIZE ) ) ) {
			GetComponent< Collider >().enabled = false;
			return;
		}

		//表示範囲内なら当たり判定を有効にする
		Vector4 currentClip	= m_panel.clipRange;
		// This is the lower half of the same range test; clip values more than 210 below the row
		// also disable the collider.
		if ( ( currentClip.y - parent.localPosition.y ) >= ( transform.localPosition.y - WINDOW_HALF_SIZE ) ) {
			GetComponent< Collider >().enabled = true;
		}
		else {
			GetComponent< Collider >().enabled = false;
		}
	}


	//! <summary>
	//! 初期化処理
	//! </summary>
	public void SetInfo( GameObject in_eventReceiver, string callName, FriendInfo in_info ) {

		eventReceiver		 = in_eventReceiver;
		callWhenSelected	 = callName;

		friendInfo			 = in_info;											//リストの初期化
		m_NameLabel.text	 = in_info.inCharaName;								//名前表示
		m_LevelLabel.text	 = in_info.inLevel.ToString();						//レベル
		m_JobLabel.text		 = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName( friendInfo.inJobNo );	//職業
		// The online flag picks one of two table strings and is not shown as text directly.
		if( friendInfo.inLogined == true ) {
			m_OnlineLabel.text = StringTable.GetStringTable( StringTable.TableData.EVENT_195 );			//オンライン
		}
		else {
			m_OnlineLabel.text = StringTable.GetStringTable( StringTable.TableData.EVENT_196 );			//オフライン
		}
	}

	//! <summary>
	//! 押されたときの処理
	//! </summary>
	private void OnClick() {

		//通知を行う
		eventReceiver.SendMessage( callWhenSelected, friendInfo, SendMessageOptions.DontRequireReceiver );
	}

	//! <summary>
	//! 背景の色を設定
	//! </summary>
	public void BackColorCheck( int select_pc_no ) {

		// Only a change of state writes the sprite and colour, so calling this every frame with
		// the same selection does no extra writes.
		if( friendInfo.inCharaNo != select_pc_no ) 
		{
			if( m_buttonBack.spriteName != NON_SELECT_SPRITE ) {
				m_buttonBack.spriteName = NON_SELECT_SPRITE;
				m_buttonBack.color		= NON_SELECT_COLOR;
			}
		}
		else
		{
			if( m_buttonBack.spriteName != SELECT_SPRITE ) {
				m_buttonBack.spriteName = SELECT_SPRITE;
				m_buttonBack.color		= SELECT_COLOR;
			}
		}
	}
}
