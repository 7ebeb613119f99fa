/*
 * Shows a dismissable title-and-message window. Create builds it from the prefab, fills both
 * labels and moves it to the requested depth. Awake sets the button text, links the button to this
 * panel, sizes the background collider to the full UI root and gives the button focus. Any child
 * click or the back key only deactivates the window and does not destroy it.
 */
using System.Collections.Generic;
using UnityEngine;

// OKつき結果画面
public class CopperCoinGashaOKWindow : UiPanelControl
{
	[SerializeField]
	private UISprite m_back_ground;
	[SerializeField]
	private UILabel m_title_label;
	[SerializeField]
	private UILabel m_message_label;
	[SerializeField]
	private UILabel m_ok_button_label;
	
	//===============================================
	// Constant(定数)
	//===============================================
	//プレハブのパス
	private static readonly string RESOURCE_PATH = "Prefabs/UI/GashaResult/CopperCoinGashaOK" + CommonUtil.GetUILayerExtension();
	/// <summary>
	/// Used by the two-argument Create; only the local z coordinate is affected.
	/// </summary>
	private static readonly float DEFAULT_Z = -9.0f;
	
	public CopperCoinGashaOKWindow()
	{
	}
	
	public static CopperCoinGashaOKWindow Create( string title_text, string message_text )
	{
		return Create( title_text, message_text, DEFAULT_Z );
	}
	
	//インスタンス生成
	public static CopperCoinGashaOKWindow Create( string title_text, string message_text, float z )
	{
		CopperCoinGashaOKWindow window = CommonApiBase.CreateUi(typeof(CopperCoinGashaOKWindow).Name, RESOURCE_PATH).GetComponent<CopperCoinGashaOKWindow> ();
		//タイトル文字列
		window.m_title_label.text = title_text;

		//メッセージ文字列
		window.m_message_label.text = message_text;

		// 座標調整
		Vector3 pos = window.transform.localPosition;
		// Keeps the prefab's x and y and replaces only z, so callers can place the window in front
		// of or behind other UI.
		window.transform.localPosition = new Vector3( pos.x, pos.y, z );

		return window;
	}

	protected override void Awake(){
		base.Awake ();

		// ボタン
		m_ok_button_label.text = StringTable.GetStringTable ((StringTable.TableData)10);
		// The button's parent object gets a UiComponentControl that points back to this panel.
		m_ok_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		// タッチ登録
		m_back_ground.gameObject.GetComponent<BoxCollider> ().size = new Vector3 (GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
		this.SetFocus ();
	}

	// 子のクリックを検知
	public override void OnChildClick( GameObject component )
	{
		// The clicked component is ignored, so any child click closes the window; the instance
		// stays in the scene, inactive.
		this.gameObject.SetActive (false);
	}
	
	// BackKeyを検知
	public override void OnBackKey()
	{	
		this.gameObject.SetActive (false);
	}
	
	//必要な場所からのみ呼び出し、と表記
	private void SetFocus()
	{
		var buttons = new System.Collections.Generic.List<GameObject>();
		buttons.Add (m_ok_button_label.transform.parent.gameObject);
		// The OK button object is the only focus target, and the returned focus component is not
		// stored.
		UIFocusableComponent.CreateAndSetFocus(buttons.ToArray(), UIFocusableComponent.OperationMode.ANY_BUTTON_OR_MAPPING, this.gameObject);
	}
}
