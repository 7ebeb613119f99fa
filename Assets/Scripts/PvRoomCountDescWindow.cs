/*
 * Shows a full-screen notice about PVP records and removes itself when one particular child button
 * is clicked. Its title, message and checkbox caption come from the room manager's text table. If
 * the checkbox is ticked at that click, a per-player flag is saved in PlayerPrefs. Focus is given
 * to that button and the checkbox.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP戦績詳細波画面
/// </summary>
public class PvRoomCountDescWindow : UiPanelControl
{
	/// <summary>
	/// タイトル用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel = null;
	
	/// <summary>
	/// メッセージ用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_MessageLbel = null;
	
	/// <summary>
	/// 当たり判定付きのオブジェクト.
	/// </summary>
	[SerializeField]
	private BoxCollider m_Collider = null;
	
	/// <summary>
	/// チェックボックス.
	/// </summary>
    [SerializeField]
    private UICheckbox m_CheckBox = null;
	
	/// <summary>
	/// チェックボックス用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_CheckBoxLabel = null;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Awake()
	{
		base.Awake();
		
		// Focus is set up in Awake, before Start fills in the labels. The button is found by its
		// child path, so renaming it breaks this lookup.
		SetFocus();
	}
	
	private void Start()
	{
		var manager = PvRoomWindowManager.inst;
		
		// Sizing the collider to the whole UI root lets it catch taps anywhere on screen while the
		// window is open.
		m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 1.0f);
		m_TitleLabel.text = manager.m_TextDict[19];
		m_MessageLbel.text = manager.m_TextDict[20];
		transform.localPosition = new Vector3(0, 0, -600);
		m_CheckBoxLabel.text = manager.m_TextDict[21];
	}

	/// <summary>
	/// 子オブジェクトがクリックされた時の挙動.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		string name = component.name;
		if( name == null )
		{
			return;
		}

		// Clicks on any other child name are ignored.
		if( name == Module.gwm<string>(2055735815u))
		{
		  if (m_CheckBox.isChecked)
		  {
		    // The key ends with the player number, so each player on the device keeps a separate
		    // flag. Only the value 1 is written here; closing with the box unticked leaves any
		    // earlier value unchanged.
		    PlayerPrefs.SetInt(Module.gwm<string>(152751735u) + NetManager.inst.mainPlayer.playerNo, 1);
		  }

		  // The window closes whether or not the box was ticked.
		  Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// フォーカスを付与する.
	/// </summary>
	private void SetFocus()
	{
		List<GameObject> targetObjList = new List<GameObject>();
		
		// 戻るボタン.
		targetObjList.Add(transform.Find(Module.gwl<string>(2522501615u)).gameObject);
		
		// チェックボックス.
		targetObjList.Add(m_CheckBox.gameObject);
		
		// フォーカス付与.
		UIFocusableComponent.CreateAndSetFocus(targetObjList.ToArray(), UIFocusableComponent.OperationMode.TAP, gameObject);
	}
}
