using UnityEngine;
using System.Collections.Generic;



////////////////////////////////////////////////////using追加で警告が出る場合あり

#if _ENV_BUNDLE_MAC_OSX_DEV_ || _ENV_BUNDLE_MAC_OSX_DIS_ 
#endif

#if _IOS || _ENV_BUNDLE_IPHONE_PRODUCT_
#endif

#if _ANDROID || _ENV_BUNDLE_ANDROID_PRODUCT_
#endif

public class OptionSelectWindow : UiPanelControl
{
	private OptionWindowManager m_Mane = null;
	private GameObject m_GraphicButton = null;
	private GameObject m_SoundButton = null;
	private GameObject m_ControlButton = null;
	private GameObject m_ChatButton = null;
	private GameObject m_DefaultButton = null;
	private GameObject m_OKButton = null;
	private GameObject m_MiniMapButton = null;

	private GameObject m_GraphicSprite = null;
	private GameObject m_SoundSprite = null;
	private GameObject m_ControlSprite = null;
	private GameObject m_ChatSprite = null;
	private GameObject m_MiniMapSprite = null;

	private Color m_SelectColor;

	/// <summary>
	/// タイトルラベル
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel = null;

	/// <summary>
	/// グラフィックラベル
	/// </summary>
	[SerializeField]
	private UILabel m_GraphicLabel = null;

	/// <summary>
	/// サウンドラベル
	/// </summary>
	[SerializeField]
	private UILabel m_SoundLabel = null;

	/// <summary>
	/// コントロールラベル
	/// </summary>
	[SerializeField]
	private UILabel m_ControlLabel = null;

	/// <summary>
	/// チャットラベル
	/// </summary>
	[SerializeField]
	private UILabel m_ChatLabel = null;

	/// <summary>
	/// ミニマップラベル
	/// </summary>
	[SerializeField]
	private UILabel m_MinimapLabel = null;

	/// <summary>
	/// 初期設定ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_DefaultLabel = null;

	/// <summary>
	/// 決定ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_DecideLabel = null;

	/// <summary>
	/// ヘルプブック
	/// </summary>
	[SerializeField]
	GameObject m_helpBookButton;

	/// <summary>
	/// ヘルプブック要素.
	/// </summary>
	private HelpBookElement helpBookElement;

	protected override void Awake(){
		base.Awake ();
		m_SelectColor = new Color32 (84, 255, 0, 255);

		m_GraphicButton = gameObject.transform.Find ("GraphicButton").gameObject;
		m_SoundButton = gameObject.transform.Find ("SoundButton").gameObject;
		m_ControlButton = gameObject.transform.Find ("ControlButton").gameObject;
		m_ChatButton = gameObject.transform.Find ("ChatButton").gameObject;
		m_DefaultButton = gameObject.transform.Find ("DefaultButton").gameObject;
		m_OKButton = gameObject.transform.Find ("CheckButton").gameObject;
		m_MiniMapButton = gameObject.transform.Find ("MiniMapButton").gameObject;

		m_GraphicSprite = m_GraphicButton.transform.Find ("ClickSprite").gameObject;
		m_SoundSprite = m_SoundButton.transform.Find ("ClickSprite").gameObject;
		m_ControlSprite = m_ControlButton.transform.Find ("ClickSprite").gameObject;
		m_ChatSprite = m_ChatButton.transform.Find ("ClickSprite").gameObject;
		m_MiniMapSprite = m_MiniMapButton.transform.Find ("ClickSprite").gameObject;
		UISlicedSprite spt= m_GraphicSprite.GetComponent<UISlicedSprite>();
		spt.color = m_SelectColor;

		// ヘルプブック
		var helpBook = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.OPTION);
		if (helpBook != null)
		{
			var content = helpBook.Value;
			if (content.isEnable)
			{
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(content.help_book_id);
			}
		}
		if (helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	/// <summary>
	/// ラベル設定
	/// </summary>
	private void SetText(){
		m_TitleLabel.text 		= m_Mane.m_TextDict[0];
		m_GraphicLabel.text 	= m_Mane.m_TextDict[1];
		m_SoundLabel.text 		= m_Mane.m_TextDict[2];
		m_ControlLabel.text 	= m_Mane.m_TextDict[3];
		m_ChatLabel.text 		= m_Mane.m_TextDict[4];
		m_MinimapLabel.text 	= m_Mane.m_TextDict[5];
		m_DefaultLabel.text 	= m_Mane.m_TextDict[6];
		m_DecideLabel.text 		= m_Mane.m_TextDict [7];
	}

	private void Start(){
		SetText ();
	}

	/// <summary>
	/// フォーカスオブジェクトリスト取得
	/// </summary>
	/// <returns>フォーカスオブジェクトリスト</returns>
	public List<GameObject> GetFocusObjList(){
		List<GameObject> objList = new List<GameObject>();

		objList.Add(m_GraphicButton);
		objList.Add(m_SoundButton);
		objList.Add(m_ControlButton);
		objList.Add(m_ChatButton);
		objList.Add(m_MiniMapButton);
		objList.Add(m_DefaultButton);
		objList.Add(m_OKButton);

		return objList;
	}

	/// <summary>
	/// マネージャ設定
	/// </summary>
	/// <param name="in_Mane">マネージャ</param>
	public void SetManager(OptionWindowManager in_Mane){
		m_Mane = in_Mane;
	}

	public override void OnChildClick (GameObject component)
	{
		if(m_Mane.IsUpdateTask){
			return;
		}
		ClickTask (component);
	}

	/// <summary>
	/// ボタン押下処理
	/// </summary>
	/// <param name="component">押下されたボタン</param>
	private void ClickTask(GameObject component){
		var dicWord = new Dictionary<string,int>(8);
		dicWord.Add("GraphicButton", 0);
		dicWord.Add("SoundButton", 1);
		dicWord.Add("ControlButton", 2);
		dicWord.Add("ChatButton", 3);
		dicWord.Add("MiniMapButton", 4);
		// ヘルプボタン
		dicWord.Add("HelpBook_Button", 5);
		dicWord.Add("DefaultButton", 6);
		dicWord.Add("CheckButton", 7);

		string name = component.name;
		if(name != null){
			int value;
			if(dicWord.TryGetValue(name, out value)){
				switch (value) {
				case 0: ClickGraphicButton (); break;
				case 1: ClickSoundButton (); break;
				case 2: ClickControlButton (); break;
				case 3: ClickChatButton (); break;
				case 4: ClickMiniMapButton (); break;
				case 5: OnClickHelpBook(); break;
				case 6: ClickDefaultButton (); break;
				case 7: ClickOKButton (); break;
				}
			}
		}
	}

	/// <summary>
	/// ヘルプブックボタン押下.
	/// </summary>
	void OnClickHelpBook()
	{
		if (helpBookElement != null)
		{
			// ヘルプ表示オブジェクトを生成し、自身のページを閉じた後一番最後にヘルプページを開き表示する
			m_Mane.ChangeOff();
			gameObject.SetActive(false);
			HelpContentExec.Create(res => 
			{
				m_Mane.ChangeOn();
				gameObject.SetActive(true);
			}, helpBookElement);
		}
	}

	/// <summary>
	/// バックキーでのコールバック
	/// </summary>
	public override void OnBackKey(){
		if (!m_Mane.IsUpdateTask) {
			m_Mane.CloseNotSave();
		}
	}

	/// <summary>
	/// グラフィックボタン押下処理
	/// </summary>
	private void ClickGraphicButton(){
		m_Mane.ChangeGraphic ();
		m_GraphicSprite.GetComponent<UISlicedSprite> ().color = m_SelectColor;
		m_ChatSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ControlSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_SoundSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_MiniMapSprite.GetComponent<UISlicedSprite> ().color = Color.white;
	}

	/// <summary>
	/// サウンドボタン押下処理
	/// </summary>
	private void ClickSoundButton(){
		m_Mane.ChangeSound ();
		m_GraphicSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ChatSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ControlSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_SoundSprite.GetComponent<UISlicedSprite> ().color = m_SelectColor;
		m_MiniMapSprite.GetComponent<UISlicedSprite> ().color = Color.white;
	}

	/// <summary>
	/// 操作ボタン押下処理
	/// </summary>
	private void ClickControlButton(){
		m_Mane.ChangeControl ();
		m_GraphicSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ChatSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ControlSprite.GetComponent<UISlicedSprite> ().color = m_SelectColor;
		m_SoundSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_MiniMapSprite.GetComponent<UISlicedSprite> ().color = Color.white;
	}

	/// <summary>
	/// チャットボタン押下処理
	/// </summary>
	private void ClickChatButton(){
		m_Mane.ChangeChat ();
		m_GraphicSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ChatSprite.GetComponent<UISlicedSprite> ().color = m_SelectColor;
		m_ControlSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_SoundSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_MiniMapSprite.GetComponent<UISlicedSprite> ().color = Color.white;
	}

	/// <summary>
	/// ミニマップボタン押下処理
	/// </summary>
	private void ClickMiniMapButton(){
		m_Mane.ChangeMiniMap ();
		m_GraphicSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ChatSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_ControlSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_SoundSprite.GetComponent<UISlicedSprite> ().color = Color.white;
		m_MiniMapSprite.GetComponent<UISlicedSprite> ().color = m_SelectColor;
	}

	/// <summary>
	/// 初期設定ボタン押下処理
	/// </summary>
	private void ClickDefaultButton(){
		m_Mane.StartCoroutine (m_Mane.ChangeDefault ());
	}

	/// <summary>
	/// OKボタン押下処理
	/// </summary>
	private void ClickOKButton(){
		m_Mane.CloseAll();
	}

	/// <summary>
	/// ボタンを押下不能にする
	/// </summary>
	public void ButtonOff(){
		m_GraphicButton.GetComponent<BoxCollider> ().enabled = false;
		m_SoundButton.GetComponent<BoxCollider> ().enabled = false;
		m_ControlButton.GetComponent<BoxCollider> ().enabled = false;
		m_ChatButton.GetComponent<BoxCollider> ().enabled = false;
		m_DefaultButton.GetComponent<BoxCollider> ().enabled = false;
		m_OKButton.GetComponent<BoxCollider> ().enabled = false;
		m_MiniMapButton.GetComponent<BoxCollider> ().enabled = false;
	}

	/// <summary>
	/// ボタンを押下可能にする
	/// </summary>
	public void ButtonOn(){
		m_GraphicButton.GetComponent<BoxCollider> ().enabled = true;
		m_SoundButton.GetComponent<BoxCollider> ().enabled = true;
		m_ControlButton.GetComponent<BoxCollider> ().enabled = true;
		m_ChatButton.GetComponent<BoxCollider> ().enabled = true;
		m_DefaultButton.GetComponent<BoxCollider> ().enabled = true;
		m_OKButton.GetComponent<BoxCollider> ().enabled = true;
		m_MiniMapButton.GetComponent<BoxCollider> ().enabled = true;
	}
}
