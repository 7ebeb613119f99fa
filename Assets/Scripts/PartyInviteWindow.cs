/*
 * Builds a window that lists online friends who are not already in the given party, one bar per
 * friend, and lets the player send one of them a party application. Create instantiates the window
 * prefab, so Awake sets the labels and focus while the bar list is still empty; the Init coroutine
 * then fetches friends, builds bars and reloads the focus parts. Clicking a bar sends its
 * FriendInfo back to SelectExec via SendMessage, which opens a message dialog and then submits the
 * application. The result callback gets true after a successful application and false on close or
 * back key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class PartyInviteBar : MonoBehaviour
{
	[SerializeField]	//	メンバー名
	private UILabel NameLabel;
	[SerializeField]	//	レベル
	private UILabel LevelLabel;
	[SerializeField]	//	職業名
	private UILabel JobLabel;

	/// <summary>
	/// 制御オブジェクト
	/// </summary>
	private GameObject eventReceiver;
	/// <summary>
	/// 情報取得抽外メソッド名
	/// </summary>
	private string callWhenSelected;
	/// <summary>
	/// フレンド情報
	/// </summary>
	global::FriendInfo friendInfo;

	private UIPanel m_panel;
	private Transform parent = null;

	readonly int WINDOW_HALF_SIZE = 200;


	void Start()
	{
		parent = transform.parent;
		// The UIPanel is looked up on the grandparent, so the bar must sit two levels below a
		// panel object.
		m_panel = parent.parent.GetComponent<UIPanel>();
	}

	void Update()
	{
	}

	/// <summary>
	/// Must run before any click, since OnClick relies on eventReceiver and callWhenSelected set
	/// here.
	/// </summary>
	public void SetInfo(GameObject in_eventReceiver, string callName, global::FriendInfo info)
	{
		eventReceiver = in_eventReceiver;
		callWhenSelected = callName;

		friendInfo = info;

		NameLabel.text = friendInfo.inCharaName;
		LevelLabel.text = friendInfo.inLevel.ToString();
		JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName( friendInfo.inJobNo );
	}

	/// <summary>
	/// DontRequireReceiver means a click is silently ignored if the receiver has no method with
	/// that name.
	/// </summary>
	private void OnClick()
	{
		//	制御オブジェクトへ通知
		eventReceiver.SendMessage(callWhenSelected, friendInfo, SendMessageOptions.DontRequireReceiver);
	}
}

public class PartyInviteWindow : UiPanelControl
{
	[SerializeField]	//	WindowTitle
	UILabel		TitleLabel;
	[SerializeField]	//	×
	UILabel		CloseButtonLabel;
	[SerializeField]	//	表示に関するメッセージ
	UILabel		MessageLabel;
	[SerializeField]	//	フレンド数
	UILabel		FriendCountLabel;
	[SerializeField]	//	中身
	UIGrid		m_Grid;
	[SerializeField]
	UIDraggablePanel	m_ParentDraggablePanel;

	/// <summary>
	/// Creation order here is also the focus order, with the close button appended after the last
	/// bar.
	/// </summary>
	List<GameObject>	barList;
	GameObject barPrefab;

	//	戻り値を返すためのAction
	Action<bool> result = null;


	readonly string		SELECT_METHOD_NAME = "SelectExec";

	UIFocusableComponent	m_FocusCom;

	public static PartyInviteWindow Create( Action<bool> res, PartyMemberInfo[] memberInfo )
	{
		// Instantiation runs Awake before Init, so Awake sees an empty barList.
		PartyInviteWindow window = CommonApiBase.CreateUi( "UI/PartyJoinCheckWindow_new", "PartyJoinCheckWindow_new" ).GetComponent<PartyInviteWindow>();
		window.Init(res, memberInfo);

		return window;
	}


    protected override void Awake() 
	{
		base.Awake();
		barList = new List<GameObject>();
		barPrefab = (GameObject)Resources.Load("UI/PartyInviteBar");

		//	文字適用
		TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.Friend );
		CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.CloseWindow );
		MessageLabel.text = StringTable.GetStringTable( StringTable.TableData.PartyInviteMessage );

		SetFocus();
    }

	Coroutine Init( Action<bool> res, PartyMemberInfo[] memberInfo )
	{
		// Returns the Coroutine so a caller can yield until the list is built.
		return StartCoroutine( init( res, memberInfo ) );
	}

	IEnumerator init( Action<bool> res, PartyMemberInfo[] memberInfo )
	{
		result = res;

		//-----コネクションウインドウ
		CommonUtilBase.CreateConnectDialog();
		//-----

		FriendInfo[] FriendInfos = new FriendInfo[0];

		//	Listを強制更新
		yield return CommonApi.ListingFriend((infos)=>{
			// If this callback never runs, FriendInfos stays an empty array and no bars are made.
			FriendInfos = infos;
		}, true);

		//-----コネクションウインドウ
		CommonUtilBase.DeleteConnectDialog();
		//-----

		//	作成
		foreach( FriendInfo info in FriendInfos )
		{
			//	オンライン状態の人に限り
			if( !info.inLogined )
			{
				continue;
			}

			//	a.パーティメンバー
			bool isInvitable = false;
			// A friend whose inCharaNo matches any member's playerNo is already in the party;
			// isInvitable then becomes true and the friend is skipped.
			foreach( PartyMemberInfo member in memberInfo )
			{
				if( member.playerNo == info.inCharaNo )
				{
					isInvitable = true;
					break;
				}
			}

			//	aで引っかかるメンバーは
			if( isInvitable )
			{
				continue;
			}

			CreateBar( info );
		}

		// Lays out the bars once, after all are added; the count label then shows barList.Count,
		// e.g. 3 bars gives 3 over FRIEND_MEMBER_MAX.
		m_Grid.Reposition();

		//	フレンド数更新
		FriendCountLabel.text = StringTable.GetStringTable(StringTable.TableData.FriendCount)+"："+barList.Count+"/"+FriendManager.FRIEND_MEMBER_MAX;
		// Replaces the focus parts set in Awake, now that the bars exist.
		m_FocusCom.SetParts( GetFocusObjList(), true );
	}

	void CreateBar( FriendInfo info )
	{
		GameObject barObject = ChatWindowExec.CreatePreUI( barPrefab, m_Grid.transform );
		// When CreatePreUI returns null the friend gets no bar and is not counted.
		if( barObject != null )
		{
			PartyInviteBar bar = barObject.GetComponent<PartyInviteBar>();
			bar.SetInfo(gameObject, SELECT_METHOD_NAME, info);

			// Lets dragging a bar scroll the parent draggable panel.
			UIDragPanelContents contents = barObject.AddComponent<UIDragPanelContents>();
			contents.draggablePanel = m_ParentDraggablePanel;

			barList.Add(barObject);
		}
	}

	void SelectExec(global::FriendInfo info)
	{
		// The window stays hidden while the dialog is open and is shown again only when the dialog
		// reports failure.
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		//	申請
		FriendInputExec.Create
		(
			(bool res, string message) =>{
				if( !res )
				{
					//	失敗時のみウィンドウを閉じない
					CommonUtilBase.SetActiveRecursively(gameObject, true);
					return;
				}

				// The dialog text is passed through ReplaceInvalidChars before sending; once the
				// task completes, result gets true and the window is destroyed.
				FriendManager.m_inst.PartyApplyTask(
				info.inCharaNo, 
				info.inCharaName, 
				CommonUtilBase.ReplaceInvalidChars(message), 
				()=>{
					result(true);
					DestroyImmediate(gameObject);
				});
			},
			StringTable.GetStringTable( StringTable.TableData.PartyApplyTitle ),
			string.Format(StringTable.GetStringTable( StringTable.TableData.PartyApplyMessage ), info.inCharaName),
			StringTable.GetStringTable( StringTable.TableData.ApplyMessage )+"：",
			StringTable.GetStringTable( StringTable.TableData.PartyApply )
		);
	}

	public override void OnChildClick( GameObject component )
	{
		//	終了させるのみ
		string name = component.name;
		if( name == "CloseButton" )
		{
			result(false);
		}
		// Any other child click also destroys the window, but only CloseButton invokes result.
		DestroyImmediate(gameObject);
	}

	public override void OnBackKey()
	{
		result(false);
		DestroyImmediate( gameObject );
	}

	void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SCROLLABLE_VERTICAL, gameObject );
	}

	List<GameObject>	GetFocusObjList()
	{
		List<GameObject>	dest = new List<GameObject>();

		foreach( GameObject barObject in barList )
		{
			// barObject is already a GameObject, so this adds the bar itself.
			dest.Add( barObject.gameObject );
		}

		// The close button is the label's parent object.
		dest.Add( CloseButtonLabel.transform.parent.gameObject );

		return dest;
	}
}
