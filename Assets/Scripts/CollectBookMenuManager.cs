/*
 * Drives the collection book screen. A single live instance is made from a prefab by Create,
 * CreateUseWhitePaper or UsePaperResultTask. It loads the viewed character's registered entries
 * from the server and sorts them into a dictionary keyed by main and then sub category. For the
 * player's own book it also builds the list of bag items still eligible for registration. The
 * registration flows pick an item, confirm it, check whether it is valuable, call the analyze API,
 * update the cached rates, show the result and rebuild the eligible list. The sub-menus share
 * m_NowWindow, which each transition hides and replaces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectBookMenuManager : MonoBehaviour {
	/// <summary>
	/// Holds the most recently awakened instance. Awake sets it, and both Close and OnDestroy clear
	/// it to null, so Inst reads null while no book is open.
	/// </summary>
	private static CollectBookMenuManager inst = null;
	public static CollectBookMenuManager Inst{
		get{ return inst; }
	}

	// 図鑑を開いているキャラNoと現在のユーザーのNoが一致しているか
	private int m_OpenCharaNo = 0;
	/// <summary>
	/// Set by Init and by UsePaperResultTask. IsOwn compares against it, and CreateRegistItemList
	/// passes it to the display list request.
	/// </summary>
	public int OpenCharaNo{
		get{ return m_OpenCharaNo; }
		set{ m_OpenCharaNo = value; }
	}
	public bool IsOwn{
		get {
			// Compares against the logged-in character, so registration flows only run when the
			// book being viewed belongs to the current player.
			return (OpenCharaNo == PlayerController.inst.playerStatus.charaNo);
		}
	}

	/// <summary>
	/// Bag entries that may still be registered, rebuilt in place by CreateMyBagItemList. The same
	/// list object is handed to the selection windows, so each rebuild changes what they receive.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_MyBagRegistItemList;
	public List<InventoryListResponsePacket.Bag> MyBagRegistItemList{
		get{ return m_MyBagRegistItemList; }
	}
	/// <summary>
	/// Counts whatever CreateMyBagItemList last left in the list, so it reads false until that
	/// coroutine has finished at least once.
	/// </summary>
	public bool IsHaveRegistItem{
		get {
			return (m_MyBagRegistItemList.Count != 0);
		}
	}
	/// <summary>
	/// Every bag entry from the last CreateMyBagItemList call, before any exclusion; it is cleared
	/// at the start of each rebuild.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_BagItemList;

	// 全アイテム
	private CompactDictionary<string,CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>>> m_AssortItemDic;
	/// <summary>
	/// Keyed first by main category name, then by sub category name. Each list holds the entries
	/// for that pair, and pairs with no registered entries keep an empty list.
	/// </summary>
	public CompactDictionary<string,CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>>> AssortItemDic{
		get{ return m_AssortItemDic; }
	}
	
	// 白紙アイテム情報
	private ItemElement m_WhitePaperItemInfo;
	/// <summary>
	/// Looked up once in Awake, and may be null when the item number has no record in the item
	/// data.
	/// </summary>
	public ItemElement WhitePaperItemInfo{
		get{ return m_WhitePaperItemInfo; }
	}
	
	/// <summary>
	/// Item numbers whose analysis reached 100. CreateRegistItemList fills it from the server
	/// reply, and UpdateAssortItemAnalysis extends it without adding duplicates.
	/// </summary>
	private List<int> m_RegistCompItemNoList;

	public int TotalCompItemNum{
		get{ return m_RegistCompItemNoList.Count; }
	}
	
	/// <summary>
	/// The four sub-menus are created together in CreateWindow and stay null until then; Close and
	/// OnDestroy check for null before destroying them.
	/// </summary>
	private CollectBookMainMenu m_MainMenu;
	private CollectBookCatSelectMenu m_CatSelectMenu;
	private CollectBookSearchMenu m_SearchMenu;
	private CollectBookRegistItemMenu m_RegistItemMenu;
	// 現在ボタンを押せる画面
	private GameObject m_NowWindow;
	/// <summary>
	/// The screen shown before the book. Close reactivates it and moves it 3000 units back to the
	/// right, but only when Init received one.
	/// </summary>
	private GameObject m_PreUI;

	// 白紙で情報を見れるモード
	private bool m_IsPaperUseMode;
	/// <summary>
	/// When true, AnalysisResult hides the rates, skips the framed rate window and closes the whole
	/// book after its popup.
	/// </summary>
	public bool IsUsePaperMode{
		get{ return m_IsPaperUseMode; }
		set{ m_IsPaperUseMode = value; }
	}
	
	private const int BOOKMARK_OPEN_NUM = 10;
	private const int SEARCH_OPEN_NUM = 20;
	private const string YELLOW_COLOR = "[FFFF00]";

	/// <summary>
	/// Loads and instantiates the book prefab, then moves the previous screen 3000 units left and
	/// deactivates it; Close reverses both steps.
	/// </summary>
	public static CollectBookMenuManager Create(int charaNo, GameObject preUI){
		// Each call instantiates a fresh root, and that object's Awake replaces the static
		// instance.
		Object rootPrefab = Resources.Load("CollectBookMenuRoot");
		GameObject collectRoot = (GameObject)GameObject.Instantiate(rootPrefab);
		CollectBookMenuManager inst = collectRoot.GetComponent<CollectBookMenuManager>();

		// Init only stores the arguments and starts InitTask, which runs over later frames, so the
		// returned manager is not yet populated.
		inst.Init(charaNo, preUI);

		if( null != preUI ){
			Vector3 preLocalPos = preUI.transform.localPosition;
			preLocalPos.x -= 3000;
			preUI.transform.localPosition = preLocalPos;
			// 他の画面と図鑑が混じることを防ぐためActiveを切る
			preUI.SetActive( false );
		}
		
		return inst;
	}

	// 白紙を使用するモードを作る
	public static CollectBookMenuManager CreateUseWhitePaper(int charaNo, GameObject preUI){
		// Unlike Create, the previous screen is moved off screen here but left active.
		Object rootPrefab = Resources.Load("CollectBookMenuRoot");
		GameObject collectRoot = (GameObject)GameObject.Instantiate(rootPrefab);
		CollectBookMenuManager inst = collectRoot.GetComponent<CollectBookMenuManager>();

		inst.Init(charaNo, preUI);
		// Set after Init, but before InitTask reaches AnalysisResult, because Init only starts a
		// coroutine that first waits on the server.
		inst.IsUsePaperMode = true;

		if( null != preUI ){
			Vector3 preLocalPos = preUI.transform.localPosition;
			preLocalPos.x -= 3000;
			preUI.transform.localPosition = preLocalPos;
		}

		return inst;
	}
	
	// 白紙使用時のタスク
	public static IEnumerator UsePaperResultTask(int itemNo, GameObject preUI){
		Vector3 preLocalPos = preUI.transform.localPosition;
		preLocalPos.x -= 3000;
		preUI.transform.localPosition = preLocalPos;
		
		CollectBookMenuManager collectManager = ((GameObject)GameObject.Instantiate(Resources.Load("CollectBookMenuRoot"))).GetComponent<CollectBookMenuManager>();
		// Set directly because Init is not called. The new instance is not in paper mode, so with
		// an after-rate of 100, AnalysisResult takes its completion branch.
		collectManager.OpenCharaNo = PlayerController.inst.playerStatus.charaNo;

		// Only the item number is set on this entry; the name and unique number keep their
		// defaults, and AnalysisResult reads the name for its messages.
		InventoryListResponsePacket.Bag targetBagItem = new InventoryListResponsePacket.Bag();
		targetBagItem.itemNo = itemNo;

		UIManager.MainUIVisible = false;
		// A pre-rate of -1 and an after-rate of 100 are passed as is to the result popup.
		yield return GameSystem.inst.StartCoroutine( collectManager.AnalysisResult( targetBagItem, -1, 100 ) );
		
		// Close destroys the manager's object. Because m_PreUI was never set, Close does not move
		// the caller's screen, which is moved back below.
		collectManager.Close();
		// Close sets MainUIVisible to true, so it is set to false again here to keep the main UI
		// hidden until the caller restores it.
		UIManager.MainUIVisible = false;

		preLocalPos = preUI.transform.localPosition;
		preLocalPos.x += 3000;
		preUI.transform.localPosition = preLocalPos;
	}

	/// <summary>
	/// Runs before Init. It sets the singleton and empty lists so that properties such as
	/// IsHaveRegistItem never see null.
	/// </summary>
	private void Awake () {
		// Hides the main UI as soon as the prefab is instantiated; Close turns it back on.
		UIManager.MainUIVisible = false;
		inst = this;
		m_MyBagRegistItemList = new List<InventoryListResponsePacket.Bag>();
		m_BagItemList = new List<InventoryListResponsePacket.Bag>();
		m_RegistCompItemNoList = new List<int>();
		m_AssortItemDic = new CompactDictionary<string, CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>>>();
		m_IsPaperUseMode = false;
		int itemNo = 0;
		
		// The first value string of the constant is parsed as the blank paper item number;
		// int.Parse throws if it is not an integer.
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.COLLECT_BOOK_WHITE_PAPER_ITEM_ID );
		if( null != constElement ){
			// If the constant is missing, the item number stays 0 and the lookup result may be
			// null.
			itemNo = int.Parse( constElement.value[0] );
		}
		m_WhitePaperItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find( itemNo );
	}

	// 図鑑の装飾系の初期処理
	public void Init(int openCharaNo, GameObject preUI){
		// The character number is stored before InitTask starts, because IsOwn and the display
		// list request both read it.
		OpenCharaNo = openCharaNo;
		m_PreUI = preUI;
		StartCoroutine( InitTask() );
	}

	/// <summary>
	/// Chooses what opens. Another character's book always goes to the main screen. For the
	/// player's own book, any registered entry opens the main screen; with no entries but some
	/// eligible items, the tutorial starts; with neither, a notice is shown and the book closes.
	/// </summary>
	private IEnumerator InitTask(){
		// The registered list must be built first, because CreateMyBagItemList filters out item
		// numbers that reach 100 here.
		yield return CreateRegistItemList();

		// When viewing another character's book the eligible list stays empty.
		if( true == IsOwn ){
			yield return CreateMyBagItemList();
		}

		if( true == IsOwn ){
			// Empty strings for both categories mean the total count across every category.
			if( 0 != GetRegistItemNum( string.Empty, string.Empty ) ){
				yield return CreateWindow();
			}
			else if( true == IsHaveRegistItem ){
				// 登録済みのアイテムが無い時はチュートリアルから始める
				yield return Tutorial();
			}
			else{
				// 登録できるアイテムが無い
				OKWindow okWnd = OKWindow.Create();
				okWnd.SetModal();
				okWnd.SetText( StringTable.GetStringTable( StringTable.TableData.TitleCollectBookNoItem ), 
				              StringTable.GetStringTable( StringTable.TableData.MessageCollectBookNoItem ) );
				okWnd.SetButtonText( StringTable.GetStringTable( StringTable.TableData.ButtonOk ) );
				// Waits until the popup deactivates itself, then destroys it here.
				while( okWnd.gameObject.activeSelf ){
					yield return null;
				}
				Destroy( okWnd.gameObject );
				Close();
			}
		}
		else{
			yield return CreateWindow();
		}
	}

	// チュートリアル（最初のアイテム登録）
	private IEnumerator Tutorial(){
		OKWindow okWnd = null;
		okWnd = OKWindow.Create();
		okWnd.SetModal();
		okWnd.SetText( StringTable.GetStringTable( StringTable.TableData.TitleCollectBookTutorial ), 
		              StringTable.GetStringTable( StringTable.TableData.MessageCollectBookTutorial ) );
		okWnd.SetButtonText( StringTable.GetStringTable( StringTable.TableData.ButtonRegist ) );
		while( okWnd.gameObject.activeSelf ){
			yield return null;
		}
		Destroy( okWnd.gameObject );

		bool isLoop = true;
		while( true == isLoop ){
			bool result = false;
			// Replaced by the window's callback with the chosen entry.
			InventoryListResponsePacket.Bag item = new InventoryListResponsePacket.Bag();

			// 登録するアイテムを選ぶ
			ItemSelectWithPreviewWindow wnd = ItemSelectWithPreviewWindow.Create();
			wnd.Init( ( isOK, selectItem ) => {
				result = isOK;
				item = selectItem;
				// DestroyImmediate makes the `while( wnd )` check below turn false on the next
				// frame.
				DestroyImmediate( wnd.gameObject );
			},
			m_MyBagRegistItemList,
			StringTable.GetStringTable( StringTable.TableData.ButtonRegist ),
			StringTable.GetStringTable( StringTable.TableData.ButtonClose ),
			StringTable.GetStringTable( StringTable.TableData.ButtonRegist ) );
			wnd.MsgText = string.Format( "", "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistNote ) );
			while( wnd ){
				yield return null;
			}
			// Cancelling the first selection closes the book instead of returning to a menu.
			if( false == result ){
				Close();
				isLoop = false;
				continue;
			}

			// 登録確認
			YesNoWindowWithItemBar yesNoWnd = null;
			// The lambda only records the answer; the loop below waits until the window object has
			// been destroyed.
			yesNoWnd = YesNoWindowWithItemBar.Create( ( accepted ) => { result = accepted; } );
			// The rate shown is 0, since this flow runs only when nothing is registered yet.
			yesNoWnd.SetMsgLabel( StringTable.GetStringTable( StringTable.TableData.MessageCollectBook ),
				string.Format( StringTable.GetStringTable( StringTable.TableData.MessageCollectBookAnalysisRate ), 0 ),
				string.Format( "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistCaution ), "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistNote ) ) );
			yesNoWnd.SetButtonLabel( StringTable.GetStringTable( StringTable.TableData.ButtonRegist ), StringTable.GetStringTable( StringTable.TableData.ButtonCancel ) );
			yesNoWnd.SetItemInfoForCollectBook( item );
			while( yesNoWnd ){
				yield return null;
			}
			if( false == result ){
				Close();
				isLoop = false;
				continue;
			}

			// 価値のあるアイテムなら確認画面を挟む
			bool isValuableOK = true;
			// CheckValuableItem always reports through the callback, and reports true when the
			// item is not flagged as valuable.
			yield return CheckValuableItem( item, ( valuableOK ) => { isValuableOK = valuableOK; } );
			if( false == isValuableOK ){
				Close();
				isLoop = false;
				continue;
			}

			// ここで実際に分析を行う
			CommonUtilBase.CreateConnectDialog();
			CollectBookAnalyzeResponse.Info info = new CollectBookAnalyzeResponse.Info();
			// The analyze request takes the unique number of the chosen bag entry, not its item
			// number.
			yield return CommonApi.CollectBookAnalyze( ( analyzeInfo ) => { info = analyzeInfo; }, item.itemUniqueNo );
			CommonUtilBase.DeleteConnectDialog();

			// On failure the tutorial ends and the book closes without building the main screen.
			if( ServerApiResult.kSuccess != info.api_result ){
				okWnd = OKWindow.Create();
				okWnd.SetModal();
				okWnd.SetText( StringTable.GetStringTable( StringTable.TableData.ErrorTitle ), 
				              StringTable.GetStringTable( StringTable.TableData.ErrorCollectBookAnalyze ) );
				okWnd.SetButtonText( StringTable.GetStringTable( StringTable.TableData.ButtonOk ) );
				while( okWnd.gameObject.activeSelf ){
					yield return null;
				}
				Destroy( okWnd.gameObject );
				Close();
				isLoop = false;
				continue;
			}

			// On the first registration the previous rate is 0, so the server rate is shown
			// directly, without clamping to 100.
			yield return AnalysisResult( item, 0, info.analyze_rate );

			okWnd = OKWindow.Create();
			okWnd.SetModal();
			okWnd.SetText( StringTable.GetStringTable( StringTable.TableData.MessageCollectBook ), 
			              StringTable.GetStringTable( StringTable.TableData.MessageCollectBookTutorialEnd ) );
			okWnd.SetButtonText( StringTable.GetStringTable( StringTable.TableData.ButtonOk ) );
			while( okWnd.gameObject.activeSelf ){
				yield return null;
			}
			Destroy( okWnd.gameObject );

			CommonUtilBase.CreateConnectDialog();
			// Refreshes the eligible list after analysis, because the analyzed item is no longer
			// in the bag.
			yield return CreateMyBagItemList();
			CommonUtilBase.DeleteConnectDialog();

			// 装飾系の初期処理
			yield return CreateWindow();
			isLoop = false;
		}
	}
	
	// メイン画面を作る
	private IEnumerator CreateWindow(){
		// メイン画面を作る
		m_MainMenu = CollectBookMainMenu.Create();
		
		// カテゴリ選択画面を作る
		m_CatSelectMenu = CollectBookCatSelectMenu.Create();
		m_CatSelectMenu.gameObject.SetActive( false );

		// 検索画面を作る
		m_SearchMenu = CollectBookSearchMenu.Create();
		m_SearchMenu.gameObject.SetActive( false );
		
		// 登録済みアイテムを一覧を作る
		m_RegistItemMenu = CollectBookRegistItemMenu.Create();
		m_RegistItemMenu.gameObject.SetActive( false );

		yield return m_MainMenu.Init();

		m_NowWindow = m_MainMenu.gameObject;
	}

	// プレイヤーの登録できるアイテムの一覧を作る
	public IEnumerator CreateMyBagItemList(){
		m_MyBagRegistItemList.Clear();
		m_BagItemList.Clear();

		EquipListResponsePacket equipList = null;
		// The loops below read equipList and itemList directly, so they rely on both callbacks
		// having run before these requests finish.
		yield return CommonUtil.GetEquipList( (EquipListResponsePacket res) => { equipList = res; } );

		List<InventoryListResponsePacket.Bag> itemList = null;
		// May hold the same unique number more than once, for example an equipped item that is
		// also fully analyzed. That is harmless because it is only tested with Contains.
		List<long> sourceIds = new List<long>();
		yield return CommonUtil.GetBagAndGarageItemList(
			(List<InventoryListResponsePacket.Bag> bagItems, List<InventoryListResponsePacket.Bag> garageItems) => {
				itemList = bagItems;
				// Only the first list passed back is used; the second list is ignored here.
				m_BagItemList.AddRange(bagItems);
			}, false );

		// 装備中のアイテムは登録しない
		long[] currentEquipItemUniqueNoArray = equipList.inEquipItemList;
		// Example: with equipped unique numbers 5 and 9 and bag entries 9 and 12, only 9 is added,
		// because numbers not found in the bag are skipped.
		for( int i = 0; i < currentEquipItemUniqueNoArray.Length; i++ ){
			long equipItemUniqueNo = currentEquipItemUniqueNoArray[i];
			for( int j = 0; j < itemList.Count; j++ ){
				if( equipItemUniqueNo == itemList[j].itemUniqueNo ){
					sourceIds.Add( itemList[j].itemUniqueNo );
					break;
				}
			}
		}

		// 見た目に使っている装備も登録しない
		long[] currentAvatarItemUniqueNoArray = equipList.avatarItemList;
		for( int i = 0; i < currentAvatarItemUniqueNoArray.Length; i++ ){
			long avatarItemUniqueNo = currentAvatarItemUniqueNoArray[i];
			for( int j = 0; j < itemList.Count; j++ ){
				if( avatarItemUniqueNo == itemList[j].itemUniqueNo ){
					sourceIds.Add( itemList[j].itemUniqueNo );
					break;
				}
			}
		}

		// 図鑑データに無いアイテムは登録しない
		for( int j = 0; j < itemList.Count; j++ ){
			CollectBookItemElement collectBookItem = GlobalResources.GLOBAL_RESOURCES.collectBookItemData.find( itemList[j].itemNo );
			if( null == collectBookItem ){
				sourceIds.Add( itemList[j].itemUniqueNo );
			}
		}

		// 解析が完了しているアイテムは登録しない
		for( int j = 0; j < itemList.Count; j++ ){
			// Compared by item number, so every copy of a fully analyzed item is dropped, not just
			// one stack.
			if( m_RegistCompItemNoList.Contains( itemList[j].itemNo ) ){
				sourceIds.Add( itemList[j].itemUniqueNo );
			}
		}

		// Keeps the bag order; an item survives only if none of the exclusion passes listed its
		// unique number.
		foreach( InventoryListResponsePacket.Bag item in itemList ){
			if( false == sourceIds.Contains( item.itemUniqueNo ) ){
				m_MyBagRegistItemList.Add( item );
			}
		}
	}

	// 登録アイテムの一覧を作る
	private IEnumerator CreateRegistItemList(){
		// Every category pair from the master data gets a list up front, so categories with no
		// registered items still appear with a count of 0.
		m_AssortItemDic.Clear();
		CommonUtilBase.CreateConnectDialog();

		// Entries are gathered through the callback, so an empty reply leaves every category at a
		// count of 0.
		List<CollectBookDisplayListShortResponse.CollectBookItemInfo> infoList = new List<CollectBookDisplayListShortResponse.CollectBookItemInfo>();
		yield return CommonApi.CollectBookGetDisplayListShort(
			( displayItems ) => { infoList.AddRange( displayItems ); },
			OpenCharaNo, 0, 0 );

		CommonUtilBase.DeleteConnectDialog();

		// Rebuilt only from this reply, so completions recorded locally before a reload are
		// replaced by the server's view.
		m_RegistCompItemNoList.Clear();
		CollectBookItemElement[] bookItems = GlobalResources.GLOBAL_RESOURCES.collectBookItemData.elements;
		// Example: master rows (A, x), (A, y) and (B, x) produce key A with subs x and y, and key
		// B with sub x, each starting with an empty list.
		for (int i = 0; i < bookItems.Length; i++){
			if( false == m_AssortItemDic.ContainsKey( bookItems[i].cat1_name ) ){
				m_AssortItemDic.Add( bookItems[i].cat1_name, new CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>>() );
			}
			if( false == m_AssortItemDic[bookItems[i].cat1_name].ContainsKey( bookItems[i].cat2_name ) ){
				m_AssortItemDic[bookItems[i].cat1_name].Add( bookItems[i].cat2_name, new List<CollectBookUI.CollectBookItemInfo>() );
			}
		}

		foreach( CollectBookDisplayListShortResponse.CollectBookItemInfo serverCollectBookItemInfo in infoList ){
			CollectBookUI.CollectBookItemInfo collectBookUIItem = new CollectBookUI.CollectBookItemInfo();
			// item_no is cast to int to match the master lookup and the list keys; analyze_rate is
			// stored as the entry's current rate.
			collectBookUIItem.itemNo = (int)serverCollectBookItemInfo.item_no;
			collectBookUIItem.analysisVal = serverCollectBookItemInfo.analyze_rate;

			CollectBookItemElement collectBookItem = GlobalResources.GLOBAL_RESOURCES.collectBookItemData.find( (int)serverCollectBookItemInfo.item_no );
			// マスタに載ってるアイテムのみ図鑑にいれます
			if( null != collectBookItem &&
			   m_AssortItemDic.ContainsKey( collectBookItem.cat1_name ) &&
			   m_AssortItemDic[collectBookItem.cat1_name].ContainsKey( collectBookItem.cat2_name ) ){
				m_AssortItemDic[collectBookItem.cat1_name][collectBookItem.cat2_name].Add( collectBookUIItem );

				// 100 is treated as a finished analysis; only these item numbers feed
				// TotalCompItemNum and IsRegistItem.
				if( 100 <= collectBookUIItem.analysisVal ){
					m_RegistCompItemNoList.Add( collectBookUIItem.itemNo );
				}
			}
		}
	}

	/// <summary>
	/// An empty main category counts every entry in the book; a main category with an empty sub
	/// counts that whole main category; both set counts one sub list. A non-empty sub with an empty
	/// main returns 0, and an unknown category name throws from the indexer.
	/// </summary>
	public int GetRegistItemNum( string main, string sub ){
		int dicCount = 0;
		if( string.Empty == main ){
			if( string.Empty == sub ){
				foreach( CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>> subDic in m_AssortItemDic.Values ){
					foreach( List<CollectBookUI.CollectBookItemInfo> categoryItems in subDic.Values ){
						dicCount += categoryItems.Count;
					}
				}
			}
		}
		else{
			if( string.Empty == sub ){
				foreach( List<CollectBookUI.CollectBookItemInfo> categoryItems in m_AssortItemDic[main].Values ){
					dicCount += categoryItems.Count;
				}
			}
			else{
				// Example: main A and sub x holding three entries returns 3, whatever their rates,
				// because entries are counted, not completed items.
				dicCount = m_AssortItemDic[main][sub].Count;
			}
		}
		
		return dicCount;
	}

	// メイン画面に遷移
	public IEnumerator ChangeMainMenu(){
		if ( null != m_NowWindow ) {
			m_NowWindow.SetActive(false);
		}
		m_MainMenu.gameObject.SetActive(true);
		yield return m_MainMenu.Init();

		m_NowWindow = m_MainMenu.gameObject;
	}

	// カテゴリ選択画面に遷移する
	public void ChangeCatSelectMenu( string selectCat ){
		if ( null != m_NowWindow ) {
			m_NowWindow.SetActive(false);
		}
		m_CatSelectMenu.gameObject.SetActive(true);
		m_CatSelectMenu.Init( selectCat );
		m_NowWindow = m_CatSelectMenu.gameObject;
	}

	// データベース検索画面に遷移
	public void ChangeSearchMenu(){
		if ( null != m_NowWindow ) {
			m_NowWindow.SetActive(false);
		}
		m_SearchMenu.gameObject.SetActive(true);
		m_NowWindow = m_SearchMenu.gameObject;
	}

	// 登録済みアイテム一覧表示に遷移
	public void ChangeRegistListMenu( List<CollectBookUI.CollectBookItemInfo> list, GameObject preMenu, string leftTitle ){
		// m_NowWindow must already be set, because unlike the other transitions it is not checked
		// for null.
		m_NowWindow.SetActive ( false );

		m_RegistItemMenu.gameObject.SetActive ( true );
		m_RegistItemMenu.Init( preMenu, list, leftTitle );
		
		m_NowWindow = m_RegistItemMenu.gameObject;
	}

	// 登録済みアイテム一覧表示に遷移
	public void ChangeRegistListMenu( List<CollectBookUI.CollectBookItemInfo> list, GameObject preMenu, string leftTitle, int page, int idx ){
		m_NowWindow.SetActive ( false );
		
		m_RegistItemMenu.gameObject.SetActive ( true );
		m_RegistItemMenu.Init( preMenu, list, leftTitle, page, idx );
		
		m_NowWindow = m_RegistItemMenu.gameObject;
	}

	// 登録済みアイテムから戻った際
	public void BackFromRegistList( GameObject menu ){
		m_NowWindow.SetActive (false);
		menu.SetActive (true);

		m_NowWindow = menu;
	}

	// 渡されたアイテムから選んで図鑑に登録する
	public IEnumerator ItemRegistTask( List<InventoryListResponsePacket.Bag> itemList ){
		InventoryListResponsePacket.Bag registItem = new InventoryListResponsePacket.Bag();
		// The current screen stays hidden for the whole task and is shown again at the end, just
		// before ChangeMainMenu hides it and shows the main menu.
		m_NowWindow.SetActive( false );

		bool isLoop = true;
		int preAnalysis = 0;
		while( true == isLoop ){
			bool result = false;

			// 登録するアイテムを選ぶ
			ItemSelectWithPreviewWindow wnd = ItemSelectWithPreviewWindow.Create();
			wnd.Init( ( res, selItem ) => {
				result = res;
				registItem = selItem;
				// Destroy is deferred to the end of the frame, so wnd is also cleared to make the
				// wait loop below end at its next check.
				Destroy( wnd.gameObject );
				wnd = null;
			},
			itemList,
			StringTable.GetStringTable( StringTable.TableData.ButtonRegist ),
			StringTable.GetStringTable( StringTable.TableData.ButtonBack ),
			StringTable.GetStringTable( StringTable.TableData.ButtonRegist ) );
			wnd.MsgText = string.Format( "", "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistNote ) );
			while( wnd ){
				yield return null;
			}
			if( false == result ){
				isLoop = false;
				continue;
			}

			// 現在の解析率
			CollectBookUI.CollectBookItemInfo? collectBookItem = GetCollectBookItemFromAssortItemDic( registItem.itemNo );
			preAnalysis = 0;
			if( collectBookItem.HasValue ){
				preAnalysis = collectBookItem.Value.analysisVal;
			}

			// 登録確認
			YesNoWindowWithItemBar yesNoWnd = YesNoWindowWithItemBar.Create( ( accepted ) => { result = accepted; } );
			yesNoWnd.SetModal();
			yesNoWnd.SetItemInfoForCollectBook( registItem );
			yesNoWnd.SetMsgLabel( StringTable.GetStringTable( StringTable.TableData.MessageCollectBook ),
				string.Format( StringTable.GetStringTable( StringTable.TableData.MessageCollectBookAnalysisRate ), preAnalysis ),
				string.Format( "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistCaution ), "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistNote ) ) );
			yesNoWnd.SetButtonLabel( StringTable.GetStringTable( StringTable.TableData.ButtonRegist ), StringTable.GetStringTable( StringTable.TableData.ButtonCancel ) );
			while( yesNoWnd ){
				yield return null;
			}
			if( false == result ){
				// isLoop is still true, so a cancelled confirmation reopens the selection window.
				continue;
			}

			// 価値のあるアイテムなら確認画面を挟む
			bool isValuableOK = true;
			yield return CheckValuableItem( registItem, ( valuableOK ) => { isValuableOK = valuableOK; } );
			if( false == isValuableOK ){
				continue;
			}

			// ここで実際に分析を行う
			CommonUtilBase.CreateConnectDialog();
			CollectBookAnalyzeResponse.Info info = new CollectBookAnalyzeResponse.Info();
			yield return CommonApi.CollectBookAnalyze( ( analyzeInfo ) => { info = analyzeInfo; }, registItem.itemUniqueNo );
			CommonUtilBase.DeleteConnectDialog();
			// Example: a previous rate of 70 plus a server rate of 45 gives 115, which is clamped
			// to 100 below and so counts as complete.
			int afterAnalysis = preAnalysis + info.analyze_rate;

			// On failure the loop ends without touching the cached dictionary or the lists.
			if( ServerApiResult.kSuccess != info.api_result ){
				OKWindow okWnd = null;
				okWnd = OKWindow.Create();
				okWnd.SetModal();
				okWnd.SetText( StringTable.GetStringTable( StringTable.TableData.ErrorTitle ), 
				              StringTable.GetStringTable( StringTable.TableData.ErrorCollectBookAnalyze ) );
				okWnd.SetButtonText( StringTable.GetStringTable( StringTable.TableData.ButtonOk ) );
				while( okWnd.gameObject.activeSelf ){
					yield return null;
				}
				Destroy( okWnd.gameObject );
				isLoop = false;
				continue;
			}

			if( 100 <= afterAnalysis ){
				afterAnalysis = 100;
			}
			// The cache and completion list are updated before the popup, so the counters
			// refreshed below include this item.
			UpdateAssortItemAnalysis( registItem.itemNo, afterAnalysis );
			yield return AnalysisResult( registItem, preAnalysis, afterAnalysis );

			CommonUtilBase.CreateConnectDialog();
			// The rebuild reads the updated completion list, so an item just raised to 100 drops
			// out of the eligible list.
			yield return CreateMyBagItemList();
			CommonUtilBase.DeleteConnectDialog();

			// TotalCompItemNum includes items completed in this session, so this label shows
			// the current count.
			m_MainMenu.TotalRegistValLabelText = TotalCompItemNum.ToString();
			m_MainMenu.UpdateBar();
			isLoop = false;
		}

		m_NowWindow.SetActive( true );
		StartCoroutine( ChangeMainMenu() );
	}

	// 所持アイテムが無くなるまで続けて登録する
	public IEnumerator ItemRegistTaskLoop(){
		InventoryListResponsePacket.Bag registItem = new InventoryListResponsePacket.Bag();
		int preAnalysis = 0;
		// Starting values for the first window: page 1, the first bar and a scroll value of 0.
		int prevPage = 1;
		int prevSelectBar = 0;
		float prevScrollValue = 0f;
		m_NowWindow.SetActive( false );

		bool isLoop = true;
		while( true == isLoop ){
			bool result = false;

			// 登録するアイテムを選ぶ
			ItemSelectWithPreviewWindow wnd = ItemSelectWithPreviewWindow.Create();
			wnd.Init( ( res, selItem ) => {
				result = res;
				registItem = selItem;
				// Position values are read inside the callback, before the window's object is
				// destroyed.
				prevPage = wnd.CurrentPage;
				prevSelectBar = wnd.SelectBarCnt;
				prevScrollValue = wnd.PrevScrollValue;
				Destroy( wnd.gameObject );
				wnd = null;
			},
			MyBagRegistItemList,
			StringTable.GetStringTable( StringTable.TableData.ButtonRegist ),
			StringTable.GetStringTable( StringTable.TableData.ButtonBack ),
			StringTable.GetStringTable( StringTable.TableData.ButtonRegist ) );
			wnd.MsgText = string.Format( "", "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistNote ) );
			// Waits one frame so the window can finish its own setup before the previous page and
			// scroll position are restored.
			yield return null;

			// 前回選んでいた位置に戻す
			wnd.SelectPrevBar( prevPage, prevSelectBar, prevScrollValue );
			while( wnd ){
				yield return null;
			}
			if( false == result ){
				isLoop = false;
				continue;
			}

			// 現在の解析率
			CollectBookUI.CollectBookItemInfo? collectBookItem = GetCollectBookItemFromAssortItemDic( registItem.itemNo );
			preAnalysis = 0;
			if( collectBookItem.HasValue ){
				preAnalysis = collectBookItem.Value.analysisVal;
			}

			// 登録確認
			YesNoWindowWithItemBar yesNoWnd = YesNoWindowWithItemBar.Create( ( accepted ) => { result = accepted; } );
			yesNoWnd.SetModal();
			yesNoWnd.SetItemInfoForCollectBook( registItem );
			yesNoWnd.SetMsgLabel( StringTable.GetStringTable( StringTable.TableData.MessageCollectBook ),
				string.Format( StringTable.GetStringTable( StringTable.TableData.MessageCollectBookAnalysisRate ), preAnalysis ),
				string.Format( "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistCaution ), "", StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRegistNote ) ) );
			yesNoWnd.SetButtonLabel( StringTable.GetStringTable( StringTable.TableData.ButtonRegist ), StringTable.GetStringTable( StringTable.TableData.ButtonCancel ) );
			while( yesNoWnd ){
				yield return null;
			}

			// A refusal here loops back to selection instead of ending, unlike ItemRegistTask.
			if( true == result ){
				// 価値のあるアイテムなら確認画面を挟む
				bool isValuableOK = true;
				yield return CheckValuableItem( registItem, ( valuableOK ) => { isValuableOK = valuableOK; } );
				if( true == isValuableOK ){
					yield return Analysis( registItem, preAnalysis );
					// Analysis rebuilds MyBagRegistItemList on success, so this check sees the
					// list after the analyzed item has been removed.
					isLoop = ( 0 < MyBagRegistItemList.Count );

					m_MainMenu.TotalRegistValLabelText = TotalCompItemNum.ToString();
					m_MainMenu.UpdateBar();
				}
			}
		}

		m_NowWindow.SetActive( true );
		StartCoroutine( ChangeMainMenu() );
	}

	// 解析を行い結果を表示する
	private IEnumerator Analysis(InventoryListResponsePacket.Bag registItem, int preAnalysis){
		CommonUtilBase.CreateConnectDialog();
		CollectBookAnalyzeResponse.Info info = new CollectBookAnalyzeResponse.Info();
		yield return CommonApi.CollectBookAnalyze( ( analyzeInfo ) => { info = analyzeInfo; }, registItem.itemUniqueNo );
		CommonUtilBase.DeleteConnectDialog();

		if( ServerApiResult.kSuccess == info.api_result ){
			// Example: a previous rate of 30 and a server rate of 25 give 55, which is stored and
			// shown as the new rate.
			int afterAnalysis = preAnalysis + info.analyze_rate;
			if( 100 <= afterAnalysis ){
				afterAnalysis = 100;
			}
			UpdateAssortItemAnalysis( registItem.itemNo, afterAnalysis );
			yield return AnalysisResult( registItem, preAnalysis, afterAnalysis );

			CommonUtilBase.CreateConnectDialog();
			yield return CreateMyBagItemList();
			CommonUtilBase.DeleteConnectDialog();
		}
		else{
			OKWindow okWnd = null;
			okWnd = OKWindow.Create();
			okWnd.SetModal();
			okWnd.SetText( StringTable.GetStringTable( StringTable.TableData.ErrorTitle ), 
			              StringTable.GetStringTable( StringTable.TableData.ErrorCollectBookAnalyze ) );
			okWnd.SetButtonText( StringTable.GetStringTable( StringTable.TableData.ButtonOk ) );
			while( okWnd.gameObject.activeSelf ){
				yield return null;
			}
			Destroy( okWnd.gameObject );
		}
	}

	// 解析結果のポップアップを表示する
	public IEnumerator AnalysisResult( InventoryListResponsePacket.Bag item, int preAnalysis, int afterAnalysis ){
		OKWindowWithItemBar okWnd = OKWindowWithItemBar.Create();
		okWnd.SetModal();

		// 分析率
		OKWindowWithFrame analysisRateWindow = null;
		// 白紙で解析が隠されているなら表示しない
		if( false == IsUsePaperMode ){
			// Both rates go into the messages unchanged, so a value such as the -1 from
			// UsePaperResultTask is shown as given.
			string msg2 = string.Format( StringTable.GetStringTable( StringTable.TableData.MessageCollectBook2 ), preAnalysis );
			string msg3 = string.Empty;
			msg3 = string.Format( StringTable.GetStringTable( StringTable.TableData.MessageCollectBook3 ), afterAnalysis );
			// 解析ゲージ
			okWnd.SetMsg( item.itemName, msg2, msg3 );

			analysisRateWindow = OKWindowWithFrame.Create(false);
			analysisRateWindow.SetModal();
			analysisRateWindow.OKButtonLael.text = StringTable.GetStringTable( StringTable.TableData.ButtonOk );
			analysisRateWindow.SetMsg( StringTable.GetStringTable( StringTable.TableData.MessageWhitePaper3 ), item.itemName, StringTable.GetStringTable( StringTable.TableData.MessageCollectBook4 ) );

			// 解析が完了した時は得られるものを得たよウィンドウを出す
			if( 100 == afterAnalysis ){
				okWnd.SetMsg( item.itemName, StringTable.GetStringTable( StringTable.TableData.MessageCollectBook5 ), StringTable.GetStringTable( StringTable.TableData.MessageCollectBook6 ) );

				// タスクウィンドウを消す
				CommonUtilBase.DeleteConnectDialog();
				
				FullItemInfo[] gainItems = null;
				// The gain list is fetched by item number. The result window is created only when
				// the list has entries, and it is not waited on.
				yield return StartCoroutine( CommonUtil.GainBagItemConfirmation( ( arg1 ) => gainItems = arg1, item.itemNo ) );
				if( null != gainItems && 0 < gainItems.Length ){
					CommonUtil.CreateResultGainConfirmationWindow( delegate () {
					}, gainItems, GConst.RESULT_GAIN_CONFIRMATION_TYPE_ITEM, "", StringTable.GetStringTable( StringTable.TableData.MessagePresent7 ) );
				}
			}
		}
		else{
			// 解析ゲージ
			okWnd.SetMsg( item.itemName, StringTable.GetStringTable( StringTable.TableData.MessageCollectBook7 ), StringTable.GetStringTable( StringTable.TableData.MessageCollectBook8 ) );
		}

		while( okWnd.gameObject.activeSelf ){
			// yield return 0 waits one frame, the same as yield return null.
			yield return 0;
		}
		Destroy( okWnd.gameObject );
		// In paper mode analysisRateWindow was never created, and the book is closed here instead.
		if( true == IsUsePaperMode ){
			Close();
		}
		else{
			// コレクタオールの場合完全終了時の報酬をスルーする
			if( false == analysisRateWindow.isCollectAll ){
				while( analysisRateWindow.gameObject.activeSelf ){
					yield return 0;
				}
				Destroy( analysisRateWindow.gameObject );
				// 100％の時に得られたかどうかの識別を見るためここに置く
				List<AchievementElement> achieveList = new List<AchievementElement>();
				// The achievement check for the collection book category runs only after the
				// framed window has closed; its result is captured in achieveList.
				yield return StartCoroutine( CommonUtilWithUI.AchieveGainCommon( 
					new System.Action<List<AchievementElement>>( ( achievements ) => { achieveList = achievements; } ), GameConstants.CATEGORY_KIND_COLLECT_BOOK, 0 ) );
			}
		}
	}

	// 報酬回収画面を出す
	private IEnumerator BonusDisp( AchievementElement ele, BONUS_GAIN_BAG kind ){
		OKWindowWithFrame achieveWindow = null;
		string title = string.Empty;
		string achieveName = ele.name;
		string msg = string.Empty;

		AchievementElement.RewardItemInfo[] rewardItems = ele.rewardItems;
		for( int i = 0; i < rewardItems.Length; i++ ){
			AchievementElement.RewardItemInfo rewardItem = rewardItems[i];
			if( 0 == rewardItem.item_no || 0 == rewardItem.item_num ){
				continue;
			}

			// 報酬を得たよウィンドウ
			achieveWindow = OKWindowWithFrame.Create( false );
			achieveWindow.SetModal();
			achieveWindow.OKButtonLael.text = StringTable.GetStringTable( StringTable.TableData.ButtonOk );

			// jpName is read from the lookup result, so the reward item number must exist in the
			// item data.
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find( rewardItem.item_no );
			title = StringTable.GetStringTable( StringTable.TableData.Reward );
			msg = string.Format( StringTable.GetStringTable( StringTable.TableData.MessageCollectBookRewardItem ), itemElement.jpName + "" + rewardItem.item_num ) + "";
			if( BONUS_GAIN_BAG.BAG == kind ){
				msg = msg + "" + StringTable.GetStringTable( StringTable.TableData.MessageCollectBookSendBag ) + "";
			}
			else{
				msg = msg + "" + StringTable.GetStringTable( StringTable.TableData.MessageCollectBookSendGarage ) + "";
			}
			achieveWindow.SetMsg( title, achieveName, msg );

			while( achieveWindow ){
				yield return null;
			}
		}
	}

	// 図鑑コレクトオールで失敗時した時のメッセージ
	private IEnumerator BonusFailInfoDisp( ServerApiResult res ){
		OKWindow okWnd = OKWindow.Create();
		okWnd.SetModal();
		string msg = string.Empty;
		string msg2 = string.Empty;
		msg = StringTable.GetStringTable( StringTable.TableData.Reward );
		msg2 = StringTable.GetStringTable( StringTable.TableData.MessageAchievement3 );
		okWnd.SetText( msg, msg2 );
		while( okWnd.gameObject.activeSelf ){
			yield return null;
		}
	}

	// 解析後の解析率を図鑑データに反映する
	private void UpdateAssortItemAnalysis( int itemNo, int analysisVal ){
		CollectBookItemElement element = GlobalResources.GLOBAL_RESOURCES.collectBookItemData.find( itemNo );
		if( null == element || false == m_AssortItemDic.ContainsKey( element.cat1_name ) ||
		   false == m_AssortItemDic[element.cat1_name].ContainsKey( element.cat2_name ) ){
			return;
		}
		List<CollectBookUI.CollectBookItemInfo> categoryItems = m_AssortItemDic[element.cat1_name][element.cat2_name];
		int idx = categoryItems.FindIndex( ( e ) => e.itemNo == itemNo );
		CollectBookUI.CollectBookItemInfo info = ( 0 <= idx ) ? categoryItems[idx] : new CollectBookUI.CollectBookItemInfo();
		info.itemNo = itemNo;
		info.analysisVal = analysisVal;
		if( 0 <= idx ){
			categoryItems[idx] = info;
		}
		else{
			categoryItems.Add( info );
		}
		// A rate of 100 or more adds the item to the completion list once; a later lower rate
		// never removes it.
		if( 100 <= analysisVal && false == m_RegistCompItemNoList.Contains( itemNo ) ){
			m_RegistCompItemNoList.Add( itemNo );
		}
	}

	// 図鑑に載っているアイテム情報を取得する
	public CollectBookUI.CollectBookItemInfo? GetCollectBookItemFromAssortItemDic( int item_id ){
		foreach( CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>> dic in m_AssortItemDic.Values ){
			foreach( List<CollectBookUI.CollectBookItemInfo> categoryItems in dic.Values ){
				foreach( CollectBookUI.CollectBookItemInfo item in categoryItems ){
					if( item.itemNo == item_id ){
						return item;
					}
				}
			}
		}
		return null;
	}

	// 図鑑を閉じる
	public void Close(){
		// Destroys the four menus, restores the previous screen's activity and position, shows the
		// main UI, then destroys this object immediately.
		if ( m_MainMenu != null ) {
			Destroy( m_MainMenu.gameObject );
		}
		if ( m_CatSelectMenu != null ) {
			Destroy( m_CatSelectMenu.gameObject );
		}
		if ( m_SearchMenu != null ) {
			Destroy( m_SearchMenu.gameObject );
		}
		if ( m_RegistItemMenu != null ) {
			Destroy( m_RegistItemMenu.gameObject );
		}
		if ( m_PreUI != null ) {
			m_PreUI.SetActive(true);
			Vector3 preLocalPos = m_PreUI.transform.localPosition;
			preLocalPos.x += 3000;
			m_PreUI.transform.localPosition = preLocalPos;
		}
		UIManager.MainUIVisible = true;
		DestroyImmediate( gameObject );
		// Cleared after DestroyImmediate, which also runs OnDestroy; both leave inst null.
		inst = null;
	}
	
	// 図鑑を閉じる
	private void OnDestroy(){
		if ( m_MainMenu != null ) {
			Destroy( m_MainMenu.gameObject );
		}
		if ( m_CatSelectMenu != null ) {
			Destroy( m_CatSelectMenu.gameObject );
		}
		if ( m_SearchMenu != null ) {
			Destroy( m_SearchMenu.gameObject );
		}
		if ( m_RegistItemMenu != null ) {
			Destroy( m_RegistItemMenu.gameObject );
		}
		inst = null;
	}

	// アイテムが登録済みかどうか
	public bool IsRegistItem( int checkNo ){
		int itemNo;
		foreach( var e in m_RegistCompItemNoList ){
			itemNo = e;
			if( itemNo == checkNo ){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Chooses whether the reward message in BonusDisp says the item went to the bag or to the
	/// garage.
	/// </summary>
	private enum BONUS_GAIN_BAG{
		BAG,
		GARAGE
	};

	// 貴重なものなら確認画面を出す
	private IEnumerator CheckValuableItem( InventoryListResponsePacket.Bag checkItem, System.Action<bool> dst ){
		FullItemInfo[] items = new FullItemInfo[0];
		CommonUtilBase.CreateConnectDialog();
		long[] uniqueIds = new long[]{checkItem.itemUniqueNo};
		yield return CommonUtil.ConvertUniqueIdsToFullItemInfos( uniqueIds, InventoryType.kBag, ( result ) => {
			// Sets the amount to 1 so the valuable check looks at one unit, not the whole stack.
			result[0].item_amount = 1;
			ItemFinderDirector director = new ItemFinderDirector();
			ItemFinder finder = director.Create( new ValuableItemFinderBuilder() );
			items = finder.FindItems( result );
		} );
		CommonUtilBase.DeleteConnectDialog();

		if( null == dst ){
			dst = ( res ) => {};
		}
		if( 0 < items.Length ){
			bool isOK = false;
			yield return ValuableItemConfirmationExec( ( res ) => { isOK = res; }, items );
			dst( isOK );
		}
		else{
			dst( true );
		}
	}

	// 貴重なもの確認画面の作成
	private IEnumerator ValuableItemConfirmationExec( System.Action<bool> dst, FullItemInfo[] items ){
		// Stays true until the window's callback runs, keeping this coroutine waiting; the
		// callback reports true only for an OK confirmation.
		bool isExec = true;
		// 貴重なもの確認画面
		CommonUtil.CreateValuableItemConfirmationWindow( ( res ) => {
			dst( res == ValuableItemConfirmationResult.kConfirmationOK );
			isExec = false;
		},
		StringTable.GetStringTable( StringTable.TableData.MessageCollectBook9 ),
		StringTable.GetStringTable( StringTable.TableData.MessageCollectBook10 ),
		StringTable.GetStringTable( StringTable.TableData.MessageCollectBook11 ),
		StringTable.GetStringTable( StringTable.TableData.ButtonOk ),
		items,
		gameObject, false );
		while( true == isExec ){
			yield return 0;
		}
	}
}
