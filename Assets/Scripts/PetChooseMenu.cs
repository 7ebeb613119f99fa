/*
 * Shows a two-column pet picker: the left column pages through owned pets not yet chosen, and the
 * right column lists the chosen ones, with a click moving a pet from one column to the other.
 * Create instantiates the prefab and calls Init, which stores the callback and mode, starts a
 * money fetch, sets the labels for the mode, builds a fixed pool of left bars and then runs
 * UpdateInfo. UpdateInfo is the single refresh path: it rebuilds the left list from the cached
 * full list minus the right list, recreates the right bars, refills the left page, recomputes
 * totals and refreshes focus. OK hands the right list to a sell-confirm or synthesis window, and
 * cancel reports CANCEL through the same callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PetChooseMenu : UiPanelControl {
	/// <summary>
	/// SELL_SELECT needs no base pet; FUSION_SELECT reads m_BasePetData in SetText, so it goes with
	/// the Create overload that takes a base pet.
	/// </summary>
	public enum MenuMode {
		SELL_SELECT,	//売却(最初からセットされた)のみ
		FUSION_SELECT,	//配合進化
	}

	/// <summary>
	/// Both the size of the left bar pool and the page size: page index n shows m_LeftPetList
	/// entries n*10 through n*10+9.
	/// </summary>
	private const int LEFT_MAX_BAR_NUM = 10;
	//left
	[SerializeField] private UILabel m_LeftTitleLabel;
	[SerializeField] private UILabel m_LeftMsgLabel;

	//right
	[SerializeField] private UILabel m_RightTitleLabel;
	[SerializeField] private UILabel m_RightMsgLabel1;
	[SerializeField] private UILabel m_RightMsgLabel2;
	[SerializeField] private UILabel m_RightParamNameLabel1;
	[SerializeField] private UILabel m_RightParamValLabel1;
	[SerializeField] private UILabel m_RightParamNameLabel2;
	[SerializeField] private UILabel m_RightParamValLabel2;
	[SerializeField] private UILabel m_RightParamNameLabel3;
	[SerializeField] private UILabel m_RightParamValLabel3;

	//button
	[SerializeField] private UILabel m_OKButtonLabel;
	[SerializeField] private UILabel m_CancelButtonLabel;

	//page
	[SerializeField] private ScrollBarPanel_lambda m_LeftScrollPanel;
	[SerializeField] private ScrollBarPanel_lambda m_RightScrollPanel;
	[SerializeField] private BarPageControl m_LeftPageCtrl;
	[SerializeField] private UICheckbox m_DetailCheck;
	[SerializeField] private UILabel m_DetailCheckLabel;

	//param
	private List<PetData> m_AllPetList;		//全所有ペットリストのキャッシュ
	private List<PetData> m_LeftPetList;	//売却可能なペットリスト
	/// <summary>
	/// Keeps the pets in the order they were picked; this order drives the right bars, the totals
	/// and what OK passes on.
	/// </summary>
	private List<PetData> m_RightPetList;	//選択済みペットリスト
	/// <summary>
	/// The left pool is created once in Init and reused for every page, while right bars are
	/// destroyed and recreated on every refresh.
	/// </summary>
	private List<PetBar> m_LeftBarList;		//left barキャッシュ
	private List<PetBar> m_RightBarList;	//right barキャッシュ

	/// <summary>
	/// Called with YES and null after a confirmed sale, YES and the chosen list after a confirmed
	/// synthesis, or CANCEL and a new empty list.
	/// </summary>
	private System.Action<GameConstants.WindowResult, List<PetData>> m_CallBack;
	private MenuMode m_MenuMode = MenuMode.SELL_SELECT;
	private PetData m_BasePetData;
	private UIFocusableComponent m_FocusCom;

	//連打対策
	private bool m_isAlreadyClick = false;

	/// <summary>
	/// These defaults stay in effect when the matching const entry is absent in Awake; the limit
	/// caps the right list in fusion mode and decides whether the feed button is hidden.
	/// </summary>
	private int m_FusionLimitNum = 30;			//配合に使用できるペットの上限値
	private int m_FusionBonusStartNum = 11;		//配合でボーナスが有効になる素材のペット数
	private int m_FusionBonusExp = 10;			//配合ボーナス時に、所得経験値に加算される値
	private float m_FusionCampaign = 1.0f;		//配合キャンペーン実行中の倍率

	// ----------------------------------------
	// Unity component
	protected override void Awake()
	{
		base.Awake();

		// The lists exist before Init runs, so UpdateInfo and the click handlers can use them.
		m_AllPetList = new List<PetData>();
		m_LeftPetList = new List<PetData>();
		m_RightPetList = new List<PetData>();
		m_LeftBarList = new List<PetBar>();
		m_RightBarList = new List<PetBar>();

		//ボタンのクリック通知先を登録
		m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// Like the OK button above, the cancel button's parent gets a UiComponentControl pointing
		// at this panel, so its clicks arrive in OnChildClick, which tells the buttons apart by
		// object name.
		m_CancelButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		// The scroll panels report the clicked bar's GameObject; the handlers read its PetBar
		// component.
		m_LeftScrollPanel.BarClickFunc = (bar)=> {
			ClickLeftBar(bar);
		};
		m_RightScrollPanel.BarClickFunc = (bar)=> {
			ClickRightBar(bar);
		};

		// A page change only refills the pooled left bars from the current m_LeftPetList; it does
		// not rebuild that list.
		m_LeftPageCtrl.UpdateFunc = (page)=>{ UpdateLeftBar(); };	//ページ更新時のコールバック登録

		ConstElement element = null;
		element = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.PET_FUSION_LIMIT_NUM);
		// int.Parse uses the current culture and throws on non-numeric text; the default is kept
		// only when the element is absent.
		if (element != null) m_FusionLimitNum = int.Parse(element.value[0]);

		element = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.PET_FUSION_BUNDLE_BONUS);
		if (element != null) {
			// value[0] is the material count at which the bonus starts and value[1] the bonus
			// experience.
			m_FusionBonusStartNum = int.Parse(element.value[0]);
			m_FusionBonusExp = int.Parse(element.value[1]);
		}

		element = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.PET_FUSION_CAMPAIGN_VALUE);
		if (element != null) {
			// Parsed with the invariant culture so a value such as 1.5 reads the same whatever the
			// device's decimal separator.
			m_FusionCampaign = float.Parse(element.value[0], CultureInfo.InvariantCulture);
		}
	}

	// ----------------------------------------
	// OTHER method
	public static PetChooseMenu Create( System.Action<GameConstants.WindowResult, List<PetData>> callBack
										, MenuMode mode, List<PetData> petList)
	{
		// Sell overload: m_BasePetData stays null, which SetText only reads in FUSION_SELECT mode.
		PetChooseMenu menu = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH
													, GameConstants.PET_CHOOSE_MENU_PATH).GetComponent<PetChooseMenu>();

		menu.Init(callBack, mode, petList);
		return menu;
	}

	public static PetChooseMenu Create( System.Action<GameConstants.WindowResult, List<PetData>> callBack
										, MenuMode mode, List<PetData> petList, PetData base_pet)
	{
		PetChooseMenu menu = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH
													, GameConstants.PET_CHOOSE_FUSION_MENU_PATH).GetComponent<PetChooseMenu>();
		// Set before Init because Init calls SetText, which reads the base pet's pet_no and st_lv
		// in fusion mode.
		menu.m_BasePetData = base_pet;

		menu.Init(callBack, mode, petList);
		return menu;
	}

	public void Init(System.Action<GameConstants.WindowResult, List<PetData>> callBack
					, MenuMode mode, List<PetData> petList)
	{
		m_CallBack = callBack;
		m_MenuMode = mode;
		// The menu reads the caller's list on every refresh.
		m_AllPetList = petList;

		// The coroutine runs up to its first yield now and finishes after the server replies, so
		// the money label may fill in after the rest of Init has run.
		StartCoroutine( GetMyMoney());
		SetText();

		//バーの生成
		m_LeftScrollPanel.CreateAndSetBar<PetBar>((bar, idx) => {
				// バーコンテントのドラッグ処理
				bar.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = m_LeftScrollPanel.draggablePanel;
			},
			list => m_LeftBarList = list,
			LEFT_MAX_BAR_NUM,
			PetBar.BAR_RES_PATH
		);
		// Kept hidden until UpdateLeftBar decides which slots hold a pet for the current page.
		foreach(PetBar bar in m_LeftBarList) bar.gameObject.SetActive(false);	//表示OFF

		// Focus must exist before UpdateInfo, which ends by calling UpdateFocus on m_FocusCom.
		SetFocus();
		UpdateInfo();
	}

	private IEnumerator GetMyMoney()
	{
		// 所持金を取得する
		CommonUtilBase.CreateConnectDialog();
		// Money goes to a different label per mode because SetText lays out the rows differently:
		// the second row in sell mode, the third row in fusion mode.
		yield return CommonApi.GetCharaStatusStart( (resPacket)=>{
			if ( m_MenuMode == MenuMode.SELL_SELECT) {
				m_RightParamValLabel2.text = string.Format(Module.Strings.Help.BigGold, resPacket.inHaveMoney);
			}
			else if ( m_MenuMode == MenuMode.FUSION_SELECT) {
				m_RightParamValLabel3.text = string.Format("{0}", resPacket.inHaveMoney);
			}
		});
		// Reached once the status request coroutine has finished.
		CommonUtilBase.DeleteConnectDialog();
	}

	private void SetText()
	{
		//common
		if( m_MenuMode == MenuMode.SELL_SELECT)
		{
			m_LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_LEFT_TITLE);
			m_LeftMsgLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_LEFT_MSG);
			m_RightTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_RIGHT_TITLE);

			m_RightMsgLabel2.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_RIGHT_MSG);

			m_RightParamNameLabel1.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_PRICE);	//売却金額
			m_RightParamNameLabel2.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_MONEY);	//所持金

			m_OKButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELL_OK);

			// Sell mode uses two parameter rows and one message, so the third row and the first
			// message are hidden.
			m_RightParamValLabel3.enabled = false;
			m_RightMsgLabel1.enabled = false;
			m_RightParamNameLabel3.enabled = false;
		}
		else if(m_MenuMode == MenuMode.FUSION_SELECT)
		{
			// Master data for the base pet supplies the name shown in the right title next to its
			// level.
			PetsElement element = GlobalResources.GLOBAL_RESOURCES.petsData.find( m_BasePetData.pet_no);

			m_LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_LEFT_TITLE);
			m_RightTitleLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_RIGHT_TITLE)
				, element.pet_name, m_BasePetData.st_lv);
			m_LeftMsgLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_LEFT_MSG);
			m_RightMsgLabel1.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_RIGHT_MSG1);
			m_RightMsgLabel2.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_RIGHT_MSG2);
			m_RightParamNameLabel1.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_EXP);
			m_RightParamNameLabel2.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_COST);
			m_RightParamNameLabel3.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_MONEY);

			m_OKButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_FUSION_OK);
		}
		m_CancelButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_CANCEL);
		m_DetailCheckLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_DETAIL);
	}

	public override void OnChildClick( GameObject component )
	{
		// This flag is shared with both bar handlers and cleared in LateUpdate, so at most one
		// click across buttons and bars is handled per frame.
		if( m_isAlreadyClick == true) return;
		m_isAlreadyClick = true;
		string component_name = component.name;

		if (component_name == "CancelButton") {
			ClickCancelButton();
		}
		else if (component_name == "OKButton") {
			ClickOKButton();
		}
	}

	//通信ダイアログを表示している場合はバックキーで隠す
	public override void OnBackKey()
	{
		// While a connection dialog is shown, the back key does nothing here.
		if(ConnectingDialogBase.IsExist == false) ClickCancelButton();
	}

	private void ClickOKButton()
	{
		// With nothing chosen OK is ignored; IsOKButton also disables the button's collider in
		// this state.
		if( m_RightPetList.Count == 0)
		{
			return;
		}
		else
		{
			//売却
			if(m_MenuMode == MenuMode.SELL_SELECT)
			{
				//確認にダイアログを出す
				this.gameObject.SetActive(false);
				// The menu hides itself while the confirm dialog is up; YES reports to the caller
				// with a null list and destroys this menu, any other result shows it again, and
				// the dialog is destroyed in every case.
				PetSellConfirmMenu menu = null;
				menu = PetSellConfirmMenu.Create( (GameConstants.WindowResult res)=>{
					if( res == GameConstants.WindowResult.YES) {
						m_CallBack.Invoke(res, null);
						Destroy(this.gameObject);
					} else {
						this.gameObject.SetActive(true);
					}

					Destroy(menu.gameObject);
				}, m_RightPetList);
			}
			// 配合
			else if(m_MenuMode == MenuMode.FUSION_SELECT)
			{
				// On YES the chosen list itself is passed to the caller before this menu is
				// destroyed; on any other result the menu is shown again.
				PetSynthesisMenu.Create( 
					(GameConstants.WindowResult res)=>{
						if( res == GameConstants.WindowResult.YES) {
							m_CallBack.Invoke(res, m_RightPetList);

							Destroy(this.gameObject);
						} else {
							this.gameObject.SetActive(true);
						}
					} , m_RightPetList, m_BasePetData);

				// Hidden once the synthesis window has been created.
				this.gameObject.SetActive(false);
			}
		}
	}

	void ClickCancelButton()
	{
		// Reports CANCEL with a fresh empty list; this method does not close the menu itself.
		m_CallBack.Invoke(GameConstants.WindowResult.CANCEL, new List<PetData>());
	}

	/// <summary>
	/// LeftBarクリック時に呼ばれる
	/// </summary>
	/// <param name="bar">Clicked bar.</param>
	private void ClickLeftBar(GameObject bar)
	{
		if( m_isAlreadyClick == true) return;
		m_isAlreadyClick = true;

		//タップされたバーのペット情報を取得
		PetBar selectBar = bar.GetComponent<PetBar>();

		//configチェック状態で、ステータスの表示形式が変わる
		if( m_DetailCheck.isChecked == true) {
			// With the detail box checked, a status window is shown first and the pet is added
			// only when its OK button is pressed.
			this.gameObject.SetActive(false);

			PetStatusWindow menu = null;
			menu = PetStatusWindow.Create( (string btnName)=>{
				if( btnName == "OKButton") {
					this.gameObject.SetActive(true);

					// 選ばれた
					AddRightPet( selectBar.PetData);

					UpdateInfo();
					Destroy( menu.gameObject);
				} else if( btnName == "CancelButton") {
					this.gameObject.SetActive(true);
					Destroy( menu.gameObject);
				}
			}, selectBar.PetData, selectBar.Element, PetManageWindow.WindowMode.Status);

			// In fusion mode the status window's buttons read as select and back.
			if( m_MenuMode == MenuMode.FUSION_SELECT) {
				menu.OkButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_SELECT);
				menu.CancelButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_BACK);	// 戻る
			}

			// The feed button is hidden once the right list has reached m_FusionLimitNum.
			if( m_RightPetList.Count >= m_FusionLimitNum) menu.ToFeedButtonObj.gameObject.SetActive(false);
		} else {
			// 選ばれた
			AddRightPet( selectBar.PetData);

			UpdateInfo();
		}
	}

	private void AddRightPet(PetData pet)
	{
		// The same PetData already chosen is ignored, so a pet appears at most once on the right.
		if( m_RightPetList.Contains(pet) == true) return;
		// Example: with the limit at 30 and 30 pets chosen, a further pick in fusion mode is
		// dropped; sell mode has no cap.
		if( m_MenuMode == MenuMode.FUSION_SELECT && m_RightPetList.Count >= m_FusionLimitNum) return;
		m_RightPetList.Add( pet);
	}


	/// <summary>
	/// RightBarクリック時に呼ばれる
	/// </summary>
	/// <param name="bar">Clicked bar.</param>
	private void ClickRightBar(GameObject bar)
	{
		if( m_isAlreadyClick == true) return;
		m_isAlreadyClick = true;

		//タップされたバーのペット情報を取得
		PetBar selectBar = bar.GetComponent<PetBar>();

		//configチェック状態で、ステータスの表示形式が変わる
		if( m_DetailCheck.isChecked == true) {
			this.gameObject.SetActive(false);

			PetStatusWindow menu = null;
			menu = PetStatusWindow.Create( (string btnName)=>{
				if( btnName == "OKButton") {
					this.gameObject.SetActive(true);

					// Remove drops the first matching entry, which is the only one because
					// AddRightPet keeps entries unique.
					m_RightPetList.Remove(selectBar.PetData);
					UpdateInfo();
					Destroy( menu.gameObject);
				} else if( btnName == "CancelButton") {
					this.gameObject.SetActive(true);
					Destroy( menu.gameObject);
				}
			}, selectBar.PetData, selectBar.Element, PetManageWindow.WindowMode.Status);

			// When removing, the feed button is hidden and the buttons read as remove and back.
			menu.ToFeedButtonObj.gameObject.SetActive(false);
			menu.OkButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_REMOVE);	//外す
			menu.CancelButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_BACK);	//戻る
		} else {
			m_RightPetList.Remove(selectBar.PetData);
			UpdateInfo();
		}
	}

	//表示内容の更新
	void UpdateInfo()
	{
		// The left list must be rebuilt and the page clamped before UpdateLeftBar fills bars, and
		// the right bars must be recreated before UpdateFocus collects them.
		CreateLeftPetList();	//BarListアップデート
		UpdateRightBar();		//売却、配合一覧画面アップデート
		UpdateLeftBar();
		// The sell total is computed in both modes but shown only in sell mode.
		int price = CalcSellPrice(m_RightPetList);	//売却額計算

		//modeによって表示が異なる為
		if( m_MenuMode == MenuMode.SELL_SELECT) {
			m_RightParamValLabel1.text = string.Format("{0}", price);
		} else if( m_MenuMode == MenuMode.FUSION_SELECT) {
			// 配合の表示
			if( 0 < m_RightPetList.Count) {
				// Experience and cost come from the server, so every refresh with a non-empty
				// selection starts another request.
				StartCoroutine( CalcFusionPrice( m_BasePetData, m_RightPetList));
			} else {
				// With nothing chosen no request is made and both values show 0.
				m_RightParamValLabel1.text = string.Format("{0}", 0);		//経験値表示
				m_RightParamValLabel2.text = string.Format("{0}", 0);		//cost表示をクリアするため
			}
		}

		UpdateFocus();
	}

	/// <summary>
	/// LeftBarリストを生成
	/// </summary>
	void CreateLeftPetList()
	{
		// The rebuilt list keeps m_AllPetList's order and skips pets already on the right.
		m_LeftPetList.Clear();

		//全所有ペットからLeft用リストを生成
		foreach( PetData li in m_AllPetList)
		{
			//まだ売却一覧に登録されていないもの
			if( m_RightPetList.Contains( li) == false) {
				m_LeftPetList.Add( li);
			}
		}

		//レフトバーのページ情報を更新
		m_LeftPageCtrl.CalcMaxPage( m_LeftPetList.Count, LEFT_MAX_BAR_NUM);

		// 更新後に不正な場合はセットしなおす
		if( m_LeftPageCtrl.MaxPage < m_LeftPageCtrl.NowPage) {
			// When the left list shrinks, for example when the last pet on the final page is
			// chosen, the current page can exceed the new maximum and is pulled back to it.
			m_LeftPageCtrl.NowPage = m_LeftPageCtrl.MaxPage;
		}
	}

	//LeftBar情報更新　
	void UpdateLeftBar()
	{
		// Example: NowPageAsIdx 2 gives start index 20, so the ten bars show entries 20 to 29 and
		// any slot past the end of the list is hidden.
		int now_page_head_idx = m_LeftPageCtrl.NowPageAsIdx * LEFT_MAX_BAR_NUM;

		// バーの表示
		foreach(PetBar bar in m_LeftBarList)
		{
			if( now_page_head_idx < m_LeftPetList.Count) {
				bar.gameObject.SetActive(true);
				bar.PetData = m_LeftPetList[now_page_head_idx];
				bar.ChangeNormal();
			} else {
				bar.gameObject.SetActive(false);
			}

			++now_page_head_idx;
		}

		// バーに何もない場合
		if( m_LeftPetList.Count == 0) {
			// With no pets left, the first pooled bar is reused to show a message.
			if( 0 < m_LeftBarList.Count) {
				m_LeftBarList[0].gameObject.SetActive(true);
				m_LeftBarList[0].ChangeNoneBar( StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_LEFT_NONE));
			}
		}

		//一番上に戻す
		m_LeftScrollPanel.ScrollReset();
	}

	/// <summary>
	/// Right Barの情報を更新する
	/// </summary>
	void UpdateRightBar()
	{
		//いったんバー削除
		m_RightScrollPanel.AllBarDestroy();
		//バーの情報クリア
		m_RightBarList.Clear();

		//バーを設置する個数セット
		int barNum;
		// At least one bar is always made, so an empty right column shows a message bar.
		if(0 < m_RightPetList.Count) barNum = m_RightPetList.Count;	//売却リストにペットあり→その数だけ設置
		else barNum = 1;	//売却リストにペットなし→バー1つ生成し、ペットがない旨を伝える

		//生成処理
		m_RightScrollPanel.CreateAndSetBar<PetBar>((bar, idx) => {
				// idx runs from 0 to barNum-1, so only the empty case reaches the message branch.
				if (idx < m_RightPetList.Count) bar.PetData = m_RightPetList[idx];
				else bar.ChangeNoneBar( StringTable.GetStringTable( StringTable.TableData.PET_CHOOSE_RIGHT_NONE));


				// バーコンテントのドラッグ処理
				bar.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = m_RightScrollPanel.draggablePanel;
			},
			list => m_RightBarList = list,
			barNum,
			PetBar.BAR_RES_PATH
		);

		//一番上に戻す
		m_RightScrollPanel.ScrollReset();

		// The OK button's state follows the right list and is refreshed whenever the right bars
		// are rebuilt.
		IsOKButton();
	}

	/// <summary>
	/// 売却可能なペットリストから、売却額を計算する
	/// </summary>
	static public int CalcSellPrice(List<PetData> list)
	{
		// Example: two pets priced 100 and 250 give 350; a pet missing from master data adds
		// nothing, and an empty list gives 0.
		int return_price = 0;
		foreach( PetData li in list)
		{
			PetsElement element = GlobalResources.GLOBAL_RESOURCES.petsData.find(li.pet_no);
			if(element == null) continue;
			return_price += element.sell_price;
		}
		return return_price;
	}

	/// <summary>
	/// 選択済みペットリストから、配合の経験値と費用を計算する
	/// </summary>
	IEnumerator CalcFusionPrice( PetData base_pet, List<PetData> list)
	{
		// The server calculation takes pet uids, in the order the pets were chosen.
		List<long> fusion_pets = new List<long>();
		foreach( PetData pet in list) {
			fusion_pets.Add( pet.pet_uid);
		}

		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PetMixCalcStart( (ServerApiResult res, int lv, int exp, int cost)=> {
			m_RightParamValLabel1.text = string.Format( Module.Strings.Help.BigExp, exp);
			m_RightParamValLabel2.text = string.Format( Module.Strings.Help.BigGold, cost);

			// The cost turns red when the player's cached money is below it; the early return
			// skips setting it back to white.
			if( PlayerController.inst.playerStatus.money < cost) {
				m_RightParamValLabel2.color = Color.red;
				return;
			}

			m_RightParamValLabel2.color = Color.white;
		}, base_pet.pet_uid, fusion_pets.ToArray());
		CommonUtilBase.DeleteConnectDialog();
	}

	//売却ボタン
	private void IsOKButton()
	{
		// The kirihuda sprite under the OK button is tinted together with the label.
		GameObject kirihudaObj = m_OKButtonLabel.transform.parent.Find("kirihuda").gameObject;
		UISprite sprite = kirihudaObj.GetComponent<UISprite>();

		if( 0 < m_RightPetList.Count)
		{
			m_OKButtonLabel.color = Color.white;
			sprite.color = Color.white;
			// Enabling the collider is what lets the OK button receive clicks again.
			m_OKButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		}
		else
		{
			m_OKButtonLabel.color = Color.gray;
			sprite.color = Color.gray;
			m_OKButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
		}
	}

	void SetFocus()
	{
		List<GameObject> obj_list = GetFocusObjList();

		// The focus list covers the whole panel in horizontal mode.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( obj_list.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, gameObject);
		m_FocusCom.onCancelKeyAction = ()=>{
			// The cancel key only moves focus to the Cancel button; pressing it is still up to the
			// user.
			m_FocusCom.SelectObject( m_CancelButtonLabel.transform.parent.gameObject, false);
		};
	}

	void UpdateFocus()
	{
		// Rebuilt on every refresh because the right bars are new objects each time.
		m_FocusCom.SetParts( GetFocusObjList(), true);
	}

	List<GameObject> GetFocusObjList()
	{
		List<GameObject> obj_list = new List<GameObject>();
		// Focus order is the detail box, the left bars, the page controls, the right bars, then OK
		// and Cancel.
		obj_list.Add( m_DetailCheck.gameObject);

		foreach( PetBar bar in m_LeftBarList) {
			obj_list.Add( bar.gameObject);
		}

		obj_list.AddRange( m_LeftPageCtrl.GetFocusObjList());

		foreach( PetBar bar in m_RightBarList) {
			obj_list.Add( bar.gameObject);
		}

		obj_list.Add( m_OKButtonLabel.transform.parent.gameObject);
		obj_list.Add( m_CancelButtonLabel.transform.parent.gameObject);

		return obj_list;
	}

	// バグ対応 ( 連打対策)
	/// <summary>
	/// Lates the update.
	/// </summary>
	protected override void LateUpdate()
	{
		base.LateUpdate();
		// Runs after every Update each frame, so click handling is open again on the next frame.
		m_isAlreadyClick = false;
	}
}
