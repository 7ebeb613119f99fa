/*
 * A count-picker window for one inventory stack: the player chooses how many items to discard
 * (Destroy) or to withdraw from storage (Drawer), and the matching server request then runs.
 * Create instantiates the prefab and calls Init, which stores the callback, bag and type, sets the
 * labels and places the panel. Init then calls SetInfo, which fills in the item details and resets
 * the count to the whole stack. Up and Down step the count through NumberChange, and holding
 * either button lets Update repeat the step. Ok runs ItemDestroy or ItemDrawer, while Cancel or
 * the back key reports BackKey and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/**
* 強化アイテム数選択ウィンドウ.
*/
public class EvolutionItemCountWindow : UiPanelControl {
	/// <summary>
	/// While Up or Down is held, the count steps every 0.25 s. After 1.5 s of continuous holding,
	/// CountPress switches to one step every 0.05 s.
	/// </summary>
	private readonly float COUNT_INTERVAL_TIME_NORMAL = 0.25f;
	private readonly float COUNT_INTERVAL_TIME_FAST = 0.05f;
	private readonly float COUNT_INTERVAL_CHANGE_TIME = 1.5f;

	[SerializeField]					private UILabel m_TitleLabel;
	[SerializeField]					private UILabel m_OkButtonLabel;
	[SerializeField]					private UILabel m_CancelButtonLabel;
	[SerializeField]					private UILabel m_NumberTextLabel;
	[SerializeField]					private UILabel m_ItemNameLabel;
	[SerializeField]					private UILabel m_ItemDetailLabel;
	[SerializeField]					private UILabel m_ItemEffectLabel;
	[SerializeField]					private UISprite m_ElementIcon;
	[SerializeField]					private UIGrid m_RankRoot;
	[SerializeField]					private UILabel m_SlashLabel;
	[SerializeField]					private InputCheck m_CountInput;
	[SerializeField]					private GameObject m_UpButton;
	[SerializeField]					private GameObject m_DownButton;
	[SerializeField]					private Transform m_itemIconRoot;

	/// <summary>
	/// Holds the confirmation or result dialog currently shown. OnBackKey ignores the back key
	/// while this object still exists, because Unity's null test turns false once the dialog is
	/// destroyed.
	/// </summary>
	private GameObject dialog{ get; set; }


	/// <summary>
	/// Seconds since the last repeated step. CountPress compares it with m_IntervalTime.
	/// </summary>
	private float m_CountTime = 0f;
	/// <summary>
	/// Seconds since the hold began. It decides when the faster interval takes over.
	/// </summary>
	private float m_SpeadUpTime = 0f;
	private float m_IntervalTime;
	/// <summary>
	/// True only while Up or Down is held down. Update polls it.
	/// </summary>
	private bool m_PressFlag = false;
	/// <summary>
	/// Step direction: true counts up, false counts down.
	/// </summary>
	private bool m_UpDownFlag = false;

  
	/// <summary>
	/// 選択数.
	/// </summary>
	private int m_NowCount;

	/// <summary>
	/// Created in Awake by SetFocus. SetInfo uses it, so Awake must have run before Init.
	/// </summary>
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// バーアクティブ.
	/// </summary>
	[SerializeField]
	private GameObject m_BarWindow;

	/// <summary>
	/// Bagモンスター情報.
	/// </summary>
	private InventoryListResponsePacket.Bag m_Bag;

	/// <summary>
	/// ItemElement.
	/// </summary>
	private ItemElement element;

	/// <summary>
	/// 結果を返すクラス.
	/// </summary>
	private Action<GameConstants.WindowResult> m_Result;

	/// <summary>
	/// 共通部品.
	/// </summary>
	protected ItemBarCommonParts CommonParts = default(ItemBarCommonParts);

	private ItemIcon m_itemIcon;

	/// <summary>
	/// 生成種類.
	/// </summary>
	public enum Type{
		Destroy,	//!< 破壊用.
		Drawer,		//!< 引き出し用.
	}
	/// <summary>
	/// Selects the title, the Ok label, the panel side and which coroutine Ok starts.
	/// </summary>
	private Type m_WindowType;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public EvolutionItemCountWindow()
	{
	}


	/// <summary>
	/// 生成.
	/// </summary>
	/// <param name="res">実行結果.</parap>
	/// <param name="bag">Bagモンスター`.</parap>
	/// <param name="type">呼び出しタイプ.</parap>
	public static EvolutionItemCountWindow Create( Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_bag, Type type )
	{
		// CreateUi instantiates the prefab. Init must follow because the window has no bag or
		// callback until then.
		EvolutionItemCountWindow countWindow = 
			CommonApiBase.CreateUi(UiGameObjectName.RARE_CHANGE_BAR_WINDOW, UiPrefabName.EVOLUTION_ITEM_COUNT_WINDOW).GetComponent<EvolutionItemCountWindow>();
		countWindow.Init( res, in_bag, type);
		return countWindow;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="res">実行結果.</parap>
	/// <param name="bag">Bagモンスター.</parap>
	/// <param name="type">呼び出しタイプ.</parap>
	private void Init( Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_bag, Type type )
	{
		m_Result = res;

		m_Bag = in_bag;
		m_WindowType = type;

		// A Destroy window sits 265 units in from the left edge, and a Drawer window mirrors it on
		// the right. For example, with UIRootWidth 1280 the x position is -640 + 265 = -375, or
		// 640 - 265 = 375.
		if (m_WindowType == Type.Destroy) {
			m_TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.sid_sozai_seiri_title);
			m_OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_ok_button);

			Transform trans = this.transform;
			Vector3 vec = trans.localPosition;
			trans.localPosition = new Vector3((-GameSystemBase.UIRootWidth * 0.5f) + 265f, vec.y, vec.z);
		} else {
			m_TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.sid_sozai_hikidasi_title);

			// The element is looked up here because the Drawer label depends on isPet before
			// SetInfo runs.
			element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
			if (element.isPet == true) {
				m_OkButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.sid_sozai_hikidasi_ok_button_pet);
			} else {
				m_OkButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.sid_sozai_hikidasi_ok_button);
			}

			Vector3 pos = transform.localPosition;
			transform.localPosition = new Vector3( (GameSystemBase.UIRootWidth * 0.5f) - 265f, pos.y, pos.z);
		}
		SetInfo(m_Bag);
	}

	/// <summary>
	/// 初期化関数.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.sid_sozai_cancel);
		m_NumberTextLabel.text = StringTable.GetStringTable (StringTable.TableData.sid_sozai_kazu);
		m_itemIcon = ItemIcon.Create(m_itemIconRoot);
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);

		SetFocus();
	}


	/// <summary>
	/// 情報セット.
	/// </summary>
	/// <param name="in_Bag">Bagモンスター情報.</parap>
	public void SetInfo( InventoryListResponsePacket.Bag in_Bag )
	{
		// The connect dialog stays up until the description callback below removes it.
		CommonUtilBase.CreateConnectDialog();
		m_Bag = in_Bag;
		element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
		m_itemIcon.SetItemInfo(element);

		// The description is loaded by a coroutine, so the labels fill in later than the count set
		// below. Pets show their jpDescription plus a line feed instead of dec.desc.
		StartCoroutine (ItemDescription.SetDescription (m_Bag, 0, (dec) => {
			if( element.isPet == true ){
				m_ItemDetailLabel.text = element.jpDescription + CInventoryPacketData.CLIENT_LF;
			}else{
				m_ItemDetailLabel.text = dec.desc;
			}
			m_ItemNameLabel.text = dec.name;
			m_ItemEffectLabel.text = dec.param;

			CommonParts.SetDescription(dec);
			// An empty attribute icon name hides the element sprite.
			if( dec.attIconName != string.Empty ){
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = dec.attIconName;
			}else{
				m_ElementIcon.enabled = false;
			}

			// The bar's collider is enabled only when the detail text is taller than the bar minus
			// 10. For example, a relative height of 5 at scale 24 gives 120, which exceeds 100 -
			// 10 and turns the collider on.
			Vector2 t_size = m_ItemDetailLabel.relativeSize;
			Vector3 t_lSize = m_ItemDetailLabel.transform.localScale;
			float t_textHeight = t_size.y * t_lSize.y;
			Vector3 t_barSize = m_BarWindow.transform.localScale;;
			if( t_textHeight >  t_barSize.y - 10 ){
				m_BarWindow.GetComponent<Collider>().enabled = true;
			}else{
				m_BarWindow.GetComponent<Collider>().enabled = false;
			}
			CommonUtilBase.DeleteConnectDialog ();
		}));

		// The count starts at the full stack, so Up is hidden. Down appears only when more than
		// one item exists.
		m_NowCount = m_Bag.itemCount;
		m_CountInput.text = m_NowCount.ToString ();
		CommonUtilBase.SetActiveRecursively (m_UpButton, false);

		if (m_NowCount > 1) {
			CommonUtilBase.SetActiveRecursively (m_DownButton, true);
		} else {
			CommonUtilBase.SetActiveRecursively (m_DownButton, false);
		}
		m_CountTime = 0f;
		m_SpeadUpTime = 0f;

		// Refreshes the focus targets, since the visible buttons may have changed.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	/// <summary>
	/// アイテム削除コルーチン.
	/// </summary>
	/// <returns>leader</returns>
	IEnumerator ItemDestroy()
	{
		// Asks for confirmation, sends the discard request, updates shortcuts, then shows a dialog
		// for the server's result.
		YesNoWindow window = null;
		bool result = false;
		InventoryDumpResponsePacket resPacket = null;

		// 確認ダイアログ.
		dialog = CommonApiBase.CreateUi(UiGameObjectName.YES_NO_WINDOW, UiPrefabName.YES_NO_WINDOW);
		window = dialog.AddComponent<YesNoWindow>();
		window.SetModal();
		window.SetText(StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_title),
			string.Format(StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_yn) + "\n" + StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_yn2), element.jpName + " x " + m_NowCount));
		window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.sid_dialog_button_yes), StringTable.GetStringTable(StringTable.TableData.sid_dialog_button_no));

		// Waits frame by frame until the yes/no window deactivates itself, then reads its answer
		// before destroying it.
		while (dialog.activeSelf) {
			yield return null;
		}
		result = window.m_result;
		DestroyImmediate(dialog);

		// On No, the window stays open and m_Result is not called.
		if (!result) {
			yield break;
		}

		CommonUtilBase.CreateConnectDialog();

		// アイテム削除.
		resPacket = null;
		// Sends the unique item number and the chosen count, cast to short.
		yield return NetManager.inst.ExchangePacket<InventoryDumpResponsePacket>(obj => {
			resPacket = obj;
		}, new InventoryDumpRequestPacket(m_Bag.itemUniqueNo, (short)m_NowCount));

		// ショートカット更新.
		if (element.itemKind == 1) {
			yield return ShortCutManager.m_inst.ItemShortCutUpdate( m_Bag.itemNo );
		} else if (element.isEquipItem) {
			yield return ShortCutManager.m_inst.ItemShortCutUpdate( m_Bag.itemUniqueNo );
		}

		CommonUtilBase.DeleteConnectDialog();
		// 子ウィンドウにしているので強制的に非アクティブにする.
		CommonUtilBase.SetActiveRecursively(gameObject, false);

		switch (resPacket.inResult)
		{   
			case InventoryDumpResponsePacket.Result.Success:
				dialog = OkWindowExec.Create( (res) => {
					m_Result(GameConstants.WindowResult.OkExec);
					Destroy(gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_title), StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_donwload_ok)).gameObject;
				break;
			case InventoryDumpResponsePacket.Result.ItemBattleLocking:
				dialog = OkWindowExec.Create( (res) => {
					m_Result(GameConstants.WindowResult.OkExec);
					Destroy(gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_title), StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_donwload_err_deck)).gameObject;
				break;
			case InventoryDumpResponsePacket.Result.ItemEquiped:
				dialog = OkWindowExec.Create( (res) => {
					m_Result(GameConstants.WindowResult.OkExec);
					Destroy(gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_title), StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_donwload_err_equip)).gameObject;
				break;
			case InventoryDumpResponsePacket.Result.InsufficientInventorySpace:
				dialog = OkWindowExec.Create( (res) => {
					m_Result(GameConstants.WindowResult.OkExec);
					Destroy(gameObject);
				}, StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_title), string.Format(StringTable.GetStringTable(StringTable.TableData.sid_sozai_seiri_donwload_err_eigyou), element.jpName + " x " + m_NowCount)).gameObject;
				break;
		}
		yield break;
	}

	/// <summary>
	/// アイテム引き出しコルーチン.
	/// </summary>
	/// <returns>leader</returns>
	IEnumerator ItemDrawer()
	{
		// Withdraws m_NowCount items from storage and shows a single result dialog.
		CommonUtilBase.CreateConnectDialog();

		ServerApiResult s_res = ServerApiResult.Failed;

		element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
		// The message includes the item name and the count. The pet version includes only the
		// name.
		string successMessage = string.Format(StringTable.GetStringTable(StringTable.TableData.sid_sozai_hikidasi_success), element.jpName, m_NowCount);
		if (element.isPet) {						
			successMessage = string.Format(StringTable.GetStringTable(StringTable.TableData.sid_sozai_hikidasi_success_pet), element.jpName);
		}
		// Requests the move from the SEED inventory and records the ServerApiResult through the
		// callback.
		yield return CommonApi.MoveFromGarageStart ((res) => {
			s_res = res;
		}, InventoryType.SEED, m_Bag.itemUniqueNo, m_NowCount);
			
		CommonUtilBase.DeleteConnectDialog();

		// A missing target and any unlisted result share the generic access-error message.
		switch (s_res) {
			case ServerApiResult.MoveFromGarage_Success:            // 引き出しに成功.
				dialog = OkWindowExec.Create ((res) => {
					m_Result (GameConstants.WindowResult.OkExec);
					Destroy (gameObject);
				}, StringTable.GetStringTable (StringTable.TableData.sid_game_dialog_title_confirmw), successMessage).gameObject;
				break;
			case ServerApiResult.MoveFromGarage_Locked:             // 失敗2（被ロック中）.
				dialog = OkWindowExec.Create ((res) => {
					m_Result (GameConstants.WindowResult.OkExec);
					Destroy (gameObject);
				}, StringTable.GetStringTable (StringTable.TableData.sid_game_dialog_title_confirmw), StringTable.GetStringTable (StringTable.TableData.sid_sozai_hikidasi_err_deckLocked)).gameObject;
				break;
			case ServerApiResult.MoveFromGarage_NotExistTarget:     // 失敗1（対象モンスターが存在しない.
			default:                                                // その他エラー.
				dialog = OkWindowExec.Create ((res) => {
					m_Result (GameConstants.WindowResult.OkExec);
					Destroy (gameObject);
				}, StringTable.GetStringTable (StringTable.TableData.sid_game_dialog_title_confirmw), StringTable.GetStringTable (StringTable.TableData.sid_sozai_hikidasi_err_notAccess)).gameObject;
				break;
		}
		yield break;
	}

	/// <summary>
	/// カウント再計算.
	/// </summary>
	/// <param name="in_UpDownFlag">プラスかマイナスか.</parap>
	public void NumberChange( bool in_UpDownFlag )
	{
		// Steps the count by one without checking bounds itself. It relies on Up being hidden at
		// the stack size and Down being hidden at 1. For example, with a stack of 3 at count 2, Up
		// gives 3, hides Up and shows Down.
		if( in_UpDownFlag )
		{
			m_NowCount++;
			m_CountInput.text = m_NowCount.ToString();

			if( m_NowCount == m_Bag.itemCount )
			{
				CommonUtilBase.SetActiveRecursively(m_UpButton, false);
			}
			if( !m_DownButton.activeInHierarchy )
			{
				CommonUtilBase.SetActiveRecursively(m_DownButton, true);
			}
			if( m_NowCount >= m_Bag.itemCount )
			{
				CommonUtilBase.SetActiveRecursively(m_UpButton, false);
			}
		}
		else
		{
			// For example, going from count 2 down to 1 hides Down and restores Up.
			m_NowCount--;

			if( m_NowCount <= 1 )
			{
				CommonUtilBase.SetActiveRecursively(m_DownButton, false);
			}
			if( m_NowCount == 1 )
			{
				CommonUtilBase.SetActiveRecursively(m_DownButton, false);
			}
			if( !m_UpButton.activeInHierarchy )
			{
				CommonUtilBase.SetActiveRecursively(m_UpButton, true);
			}
			m_CountInput.text = m_NowCount.ToString();
		}
	}

	/// <summary>
	/// カウントバークリック.
	/// </summary>
	public void CountCheck()
	{
		// Clamps a typed value into the range 1 to the stack size and syncs the buttons with it.
		// With a stack of 5, "9" becomes 5 with Up hidden, "0" becomes 1 with Down hidden, and "3"
		// shows both.
		int countInt;

		if (int.TryParse(m_CountInput.text, out countInt))
		{
			if (countInt >= m_Bag.itemCount)
			{
				countInt = m_Bag.itemCount;
				if (m_UpButton.activeInHierarchy)
				{
					CommonUtilBase.SetActiveRecursively(m_UpButton, false);
				}
			}
			if (countInt <= 1)
			{
				countInt = 1;
				if (m_DownButton.activeInHierarchy)
				{
					CommonUtilBase.SetActiveRecursively(m_DownButton, false);
				}
			}
			if (countInt > 1 && !m_DownButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(m_DownButton, true);
			}
			if (countInt < m_Bag.itemCount && !m_UpButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(m_UpButton, true);
			}
			m_NowCount = countInt;
			m_CountInput.text = m_NowCount.ToString();
		}
		else
		{
			m_NowCount = 1;
			if (m_DownButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(m_DownButton, false);
			}
			if (m_NowCount >= m_Bag.itemCount)
			{
				CommonUtilBase.SetActiveRecursively(m_UpButton, false);
			}
			else if (!m_UpButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(m_UpButton, true);
			}
			m_CountInput.text = m_NowCount.ToString();
		}
	}

	/// <summary>
	/// ウィジェット選択.
	/// </summary>
	/// <param name="component">コンポネント.</parap>
	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so the Ok branch can yield until ItemDestroy or ItemDrawer finishes.
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// UI選択バーション.
	/// </summary>
	/// <param name="component">コンポネント.</parap>
	private IEnumerator OnClickTask(GameObject component)
	{
		string componentName = component.name;

		if (componentName != null)
		{
			// The child GameObject names "Ok", "Cancel", "Up" and "Down" select the action. Other
			// names do nothing.
			if (componentName == "Ok")
			{
				switch (m_WindowType) {
				case Type.Destroy:
					yield return ItemDestroy();
					break;
				case Type.Drawer:
					yield return ItemDrawer();
					break;
				default:
					break;
				}
			}
			else if (componentName == "Cancel")
			{
				m_Result(GameConstants.WindowResult.BackKey);
				Destroy(gameObject);
			}
			else if (componentName == "Up")
			{
				// A click clears any hold state, restores the normal interval and applies exactly
				// one step.
				m_PressFlag = false;
				m_UpDownFlag = true;
				m_CountTime = 0;
				m_SpeadUpTime = 0;
				m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
				NumberChange(m_UpDownFlag);
			}
			else if (componentName == "Down")
			{
				m_PressFlag = false;
				m_UpDownFlag = false;
				m_CountTime = 0;
				m_SpeadUpTime = 0;
				m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
				NumberChange(m_UpDownFlag);
			}
		}

		yield break;
	}

	/// <summary>
	/// UIキー.
	/// </summary>
	public override void OnBackKey()
	{
		// The back key closes the window only when no dialog is open.
		if (!dialog) {
			m_Result(GameConstants.WindowResult.BackKey);
			Destroy(gameObject);
		}else {
			return ;

		}
	}

	/// <summary>
	/// 更新処理.
	/// </summary>
	void Update()
	{
		// Repeats the step every frame while a button is held, and does nothing otherwise.
		if (m_PressFlag)
		{
			CountPress(m_UpDownFlag);
		}
	}

	/// <summary>
	/// コンポネント選択バージョン.
	/// </summary>
	/// <param name="component">コンポネント.</parap>
	/// <param name="isPressed">選択状態.</parap>
	public override void OnChildPress(GameObject component, bool isPressed)
	{
		OnPressTask(component, isPressed);
	}

	/// <summary>
	/// 選択.
	/// </summary>
	/// <param name="component">コンポネント.</parap>
	/// <param name="isPressed">選択状態.</parap>
	private void OnPressTask(GameObject component, bool isPressed)
	{
		string componentName = component.name;

		if (componentName != null)
		{
			// Pressing Up or Down starts a hold in that direction. Releasing it, or pressing any
			// other child, stops the hold.
			if (componentName == "Up")
			{
				if (isPressed)
				{
					m_PressFlag = true;
					m_UpDownFlag = true;
					m_CountTime = 0;
				}
				else
				{
					m_PressFlag = false;
				}
			}
			else if (componentName == "Down")
			{
				if (isPressed)
				{
					m_PressFlag = true;
					m_UpDownFlag = false;
					m_CountTime = 0;
				}
				else
				{
					m_PressFlag = false;
				}
			}
			else
			{
				m_PressFlag = false;
			}
			// Each press or release restarts the speed-up timer, so every new hold begins at the
			// normal interval.
			m_SpeadUpTime = 0;
			m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
		}
	}

	/// <summary>
	/// カウントプレス処理.
	/// </summary>
	/// <param name="in_UpDownFlag">up/down.</parap>
	private void CountPress(bool in_UpDownFlag)
	{
		// Both timers advance by the frame time. For example, the first steps land near 0.25 s,
		// 0.5 s and so on, and after 1.5 s the steps come about 20 times a second.
		m_CountTime += Time.deltaTime;
		m_SpeadUpTime += Time.deltaTime;

		if (m_CountTime >= m_IntervalTime)
		{
			NumberChange(in_UpDownFlag);
			// Resetting to zero, rather than subtracting the interval, allows at most one step per
			// frame.
			m_CountTime = 0;
		}

		if (m_SpeadUpTime >= COUNT_INTERVAL_CHANGE_TIME)
		{
			m_IntervalTime = COUNT_INTERVAL_TIME_FAST;
		}
	}

	/// <summary>
	/// 初期化時にEnable状態のGameObjectにフォーカスを当てる.
	/// </summary>
	private void SetFocus()
	{
		// The focus list follows the player-and-network mode and is bound to this window.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.PLAYER_AND_NETWORK, this.gameObject);
	}

	/// <summary>
	/// フォーカスを当てるコンポーネントのリストを取得する.
	/// </summary>
	/// <returns>フォーカスを当てるコンポーネントのリスト.</returns>
	private List<GameObject> GetFocusObjList()
	{
		// Buttons are listed from left to right. Each transform.Find path must exist in the
		// prefab, or calling .gameObject on the null result throws.
		List<GameObject> focusObjList = new List<GameObject>();

		// 左のボタンから順に登録.
		focusObjList.Add(transform.Find("ParentBar/ButtonDown1").gameObject);
		focusObjList.Add(transform.Find("ParentBar/ButtonUp1").gameObject); 

		focusObjList.Add (m_CountInput.gameObject);

		focusObjList.Add(transform.Find("Down").gameObject);
		// The Ok and Cancel buttons are the parents of their labels.
		focusObjList.Add (m_OkButtonLabel.transform.parent.gameObject);
		focusObjList.Add (m_CancelButtonLabel.transform.parent.gameObject);

		return focusObjList;
	}
}
