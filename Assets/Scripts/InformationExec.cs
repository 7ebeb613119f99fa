/*
 * Builds and runs the information panel. Create instantiates the UI and stores the completion
 * callback, and Awake fills the title and close labels from the string table. Start loads the
 * platform information text and turns on the background's collider only when the text is taller
 * than the background. The back button or the back key calls Delete, which reports through the
 * callback whether the title first-pass flag was set, clears that flag and destroys the panel.
 */
using System;
using UnityEngine;

/// <summary>
///	情報ポイントに出てくるUiの処理
/// </summary>
public class InformationExec : UiPanelControl
{
	//------------ 内部データ定義 ----------//

	//---------- inspector割り当て ----------//
	
	[SerializeField]
	private UILabel TitleLabel;	//	タイトルラベル
	[SerializeField]
	private UILabel CloseLabel;	//	Close　Label
	[SerializeField]
	private UILabel m_InfoText;	//	情報テキスト
	[SerializeField]
	private UISlicedSprite Background;	//	背景(タッチ判定用)
	//---------- ローカル変数宣言 ----------//
	private Action<bool> result;// 状態を返すアクション

	/// <summary>
	/// 生成処理
	/// </summary>
	/// <param name="res">終わった時に返す用</param>
	public static InformationExec Create(Action<bool> res)
	{
		var exec = CommonApiBase.CreateUi("Information", "InformationList").GetComponent<InformationExec>();
		exec.result = res;
		return exec;
	}

	/// <summary>
	/// 起動時処理
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Information);
		CloseLabel.text = StringTable.GetStringTable(StringTable.TableData.SHOP_CLOSEX);
	}


	/// <summary>
	/// 表示処理
	/// </summary>
	void Start()
	{
		m_InfoText.text = AvabelSetting.Instance.InfomationOnPlatform;
		// Text height is relativeSize.y times the label's y scale, checked against the background
		// height minus 10. For example, text 300 high against a background 250 high gives 300 >
		// 240, so the collider is enabled.
		if (m_InfoText.relativeSize.y * m_InfoText.transform.localScale.y > Background.transform.localScale.y - 10)
		{
			//	サイズを比較して
			//	足りなければタッチあり
			Background.GetComponent<Collider>().enabled = true;
		}
		else
		{	//	足りていたらタッチなし
			Background.GetComponent<Collider>().enabled = false;
		}
	}

	//-------------- メソッド定義 -------------//
	/// <summary>
	/// 削除
	/// </summary>
	private void Delete()
	{
		// result is assigned only in Create, so the panel has to be made through Create before
		// Delete runs.
		if (NetManager.inst.titleFirstPassFlag)
		{
			NetManager.inst.titleFirstPassFlag = false;
			result(true);
		}else result(false);
		
		// The callback runs first and the panel is destroyed after it.
		DestroyImmediate(gameObject);
	}


	//---------------- コールバック --------------//
	/// <summary>
	/// 子供がタッチされた時のコールバック
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		var name = component.name;

		if (name == null) { return; }


		if (AvaSelectButton.B_BACK == name)
		{
			this.Delete();
		}
	}

	/// <summary>
	/// バーチャルボタンのBackキーやデバイスのBackキー入力時
	/// </summary>
	public override void OnBackKey()
	{
		this.Delete();
	}
}
