/*
 * Builds a list of avatar item sets whose parts all appear among a gacha's prizes and lets the
 * user preview them. It cycles through the sets and through the account's characters, or through a
 * default male or female avatar when not logged in, and drives an AvatarPreview to load each
 * outfit into a camera viewport fitted to the frame sprite. Awake must create the lists before the
 * GachaDetailInfo setter runs, and Init must run before InfoUpdate. Clicks go through OnChildClick
 * and OnClickTask, which use AcShopManager.Inst.IsClick as a lock so that a new change is ignored
 * while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AcShopPreviewWindow : UiPanelControl {

	#region serialize menber

	/// <summary>アバター切り替えボタンラベル</summary>
	[SerializeField] private UILabel m_AvatarChangeButtonLabel;

	/// <summary>
	/// Shows the selected character's name, or the sex toggle text for the default avatar; its
	/// parent button is hidden when logged in with no characters.
	/// </summary>
	[SerializeField] private UILabel m_CharaChangeButtonLabel;

	/// <summary>フレーム</summary>
	[SerializeField] private UISprite m_Frame;

	[SerializeField] private AvatarPreview m_PreviewCtrl;

	[SerializeField] private Camera m_PreviewCam;

	#endregion serialize menber

	/// アバターアイテムセット
	private List<AvatarItemSet> m_AvatarItemSetList;
	/// 選択中アバターアイテムセットナンバー
	private int m_AvatarItemSetSelectNo = 0;
	/// アバターアイテムセットチェック用データ
	private List<AvatarItemSetCheckData> m_AvatarItemSetCheckDataList;
	/// プレイヤー情報
	private PlayerInfo[] m_PlayerInfos;
	/// デフォルトアバターかどうか
	private bool m_IsDefaultAva;
	/// ガチャウインドウ情報
	private AcShopGachaWindow m_GachaWindow;

	/// アバター表示用情報
	private AvatarDisplay m_AvaDisplay = new AvatarDisplay();
	/// 性別情報
	private SexType m_SelectSex;
	/// プレイヤー情報表示位置
	private int m_SelectPlayerInfoIdx;
	/// ガチャの詳細情報.
	private GachaDetailInfo m_GachaDetailInfo;

	/// 性別取得用
	public int SelectSex { get { return (int)m_SelectSex; } }
	/// プレイヤー情報取得
	public int SelectPlayerInfoIdx { get { return m_SelectPlayerInfoIdx; } }

	/// <summary>ガチャの詳細情報.</summary>
	public GachaDetailInfo GachaDetailInfo {
		// The setter does not clear earlier sets or check data; AvatarItemList_Clear does that.
		get { return m_GachaDetailInfo; }
		set {
			m_GachaDetailInfo = value;

			// Each prize found in the item table is fed to AvatarItemListAdd, which appends a set
			// once every part of that set has been seen.
			foreach(GachaPrize item in m_GachaDetailInfo.gacha_prize){
				ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.game_id);

				if( ele != null ){
					AvatarItemListAdd( ele );
				}
			}

			// Orders sets by ascending master index, and a set without setData counts as index 0;
			// for example, indexes 5, 2, 9 display as 2, 5, 9.
			m_AvatarItemSetList.Sort(
				(AvatarItemSet item1, AvatarItemSet item2)=>{
					int a = 0;
					if( item1.setData != null ){ a = item1.setData.index; }
					int b = 0;
					if( item2.setData != null ){ b = item2.setData.index; }
					return a - b;
				}
				);
		}
	}

	public bool ModelDisp {
		set { m_PreviewCtrl.ModelDisp = value; }
	}

	/// <summary>
	/// The lists are created here because the GachaDetailInfo setter writes to them before anything
	/// else touches this window.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		m_AvatarItemSetList       = new List<AvatarItemSet>();
		m_AvatarItemSetCheckDataList = new List<AvatarItemSetCheckData>();
	}

	#region public menber

	public void Init(GachaDetailInfo info, AcShopGachaWindow gacha_win) {
		m_GachaWindow   = gacha_win;
		GachaDetailInfo = info;
		m_PlayerInfos = AcShopManager.Inst.AccountPlayerInfos;
		//キャラ、衣装の切り替えボタンの初期化
		if( NetManager.inst.isLogin ){
			if( m_PlayerInfos != null && m_PlayerInfos.Length > 0 ){
				m_SelectPlayerInfoIdx = 0;
				m_PreviewCtrl.BaseAvatar = AcShopManager.GetAvatarDisplayFromCharacterInfo(m_PlayerInfos[m_SelectPlayerInfoIdx]);
				m_CharaChangeButtonLabel.text = m_PlayerInfos[m_SelectPlayerInfoIdx].CharaName;
			}else{
				m_CharaChangeButtonLabel.transform.parent.gameObject.SetActive(false);
			}
		}else{
			// On a first call m_SelectSex still holds its default Man (0), so the default avatar
			// and the sex set on the next lines agree.
			m_AvaDisplay = AcShopManager.CreateDefaultAvatar((int)m_SelectSex);
			m_PreviewCtrl.BaseAvatar = m_AvaDisplay;
			m_IsDefaultAva = true;
			//男性の場合
			m_SelectSex = SexType.Man;
			m_CharaChangeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ACC_WINDOW_SEX_BUTTON);
		}
		// Reparents the preview under this window before resetting the model and camera to their
		// start positions.
		m_PreviewCtrl.transform.parent = transform;
		m_PreviewCtrl.ResetModelTransform();
		m_PreviewCtrl.ResetPreviewCamera();
		// プレビュービュー、カメラの座標設定(UIに対して)
		{
			// Converts the frame's size in UI units, taken from localScale, into a normalized 0..1
			// camera rect. The horizontal start uses the constant 75 rather than the frame's x
			// position.
			float lWindFrameWidth = 75.0f;
			Vector3 lWorldEndPos = m_Frame.transform.localScale;
			float	lWorldSpaceX = (lWindFrameWidth - lWorldEndPos.x * 0.5f + 5.0f + GameSystemBase.UIRootWidth * 0.5f) / GameSystemBase.UIRootWidth;

			Vector3	lUIEndPos = m_Frame.transform.localScale;
			// Example with UIRootWidth 1280, UIRootHeight 720, frame scale (400, 300) and frame y
			// 0: x = (75-200+5+640)/1280 = 0.406, w = 390/1280 = 0.305, y = (15+0-150+360)/720 =
			// 0.3125, h = 300/720 = 0.417.
			float	lUISpaceW = (lUIEndPos.x - 10.0f) / GameSystemBase.UIRootWidth;
			float	lUISpaceH = m_Frame.transform.localScale.y / GameSystemBase.UIRootHeight;

			float lWindY = 15.0f;
			Vector3 lWorldPos = m_Frame.transform.localPosition;
			float	lWorldSpaceY = (lWindY + lWorldPos.y - lWorldEndPos.y * 0.5f + GameSystemBase.UIRootHeight * 0.5f) / GameSystemBase.UIRootHeight;
			
			m_PreviewCam.rect = new Rect (lWorldSpaceX, lWorldSpaceY, lUISpaceW, lUISpaceH);
		}

		m_PreviewCtrl.LightsActive = true;
	}

	public IEnumerator InfoUpdate() {
		// Clicks stay blocked and the connect dialog stays up until the prizes are loaded and the
		// current set is shown.
		AcShopManager.Inst.SetClickOnOff (false);
		CommonUtilBase.CreateConnectDialog ();
		if( m_GachaWindow.IsPrizeLoaded == false ){
			// Loads prizes only when they are not loaded yet; the callback is empty because
			// results come back through the setter.
			yield return m_GachaWindow.GetGachaPrize((arg1,arg2)=>{}, true);
		}
		yield return AvatarSetChange(m_AvatarItemSetSelectNo);
		CommonUtilBase.DeleteConnectDialog ();
		AcShopManager.Inst.SetClickOnOff (true);
	}

	#endregion public menber

	#region private member

	/// <summary>
	/// アバターセット変更
	/// </summary>
	/// <returns>コルーチン</returns>
	IEnumerator AvatarSetChange(int selectNo) {
		// An empty list or an out-of-range index ends the coroutine without touching the model.
		if( selectNo < 0 || m_AvatarItemSetList.Count <= selectNo ){
			yield break;
		}

		AvatarItemSet item = m_AvatarItemSetList[selectNo];
		int handR = 0;
		int handL = 0;
		int head = 0;
		int tops = 0;
		int bottoms = 0;
		int acce1 = 0;
		int acce2 = 0;
		int acce3 = 0;
		int acce4 = 0;
		int startNo = selectNo;
		bool ignoreSex = false;

		// Tries sets in order, wrapping around, until one fits the base avatar's sex. When the
		// search returns to the starting set, ignoreSex is turned on, so that set then matches and
		// the loop always ends. m_AvatarItemSetSelectNo follows the set shown, so the next click
		// moves on from it.
		while(true){
			handR = 0;
			handL = 0;
			head = 0;
			tops = 0;
			bottoms = 0;
			acce1 = 0;
			acce2 = 0;
			acce3 = 0;
			acce4 = 0;

			bool isMatch = false;
			if( item.setData != null ){
				isMatch = true;
				for(int partsNo = 0; partsNo < item.setData.itemNo.Length; partsNo++){
					int itemNo = item.setData.itemNo[partsNo];
					if( itemNo == 0 ){
						continue;
					}
					ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
					if( ele == null ){
						continue;
					}
					// 性別が合わないセットは次のセットへ
					if( ignoreSex == false && ele.gender != 0 && ele.gender - 1 != (byte)m_PreviewCtrl.BaseAvatar.sex_no ){
						isMatch = false;
						break;
					}
					// The checks run in order, so a hand-kind item is always placed in a hand even
					// if its sub-kind matches head or tops. A later part in the same slot
					// overwrites an earlier one. Hand items fill the right hand first, then the
					// left.
					if( ele.itemKind == 2 || ele.itemKind == 6 ){
						//手
						if( handR != 0 ){
							handL = itemNo;
						}else{
							handR = itemNo;
						}
					}else if( ele.itemsubKind == 1 ){
						//head
						head = itemNo;
					}else if( ele.itemsubKind == 2 ){
						//tops
						tops = itemNo;
					}else if( ele.itemsubKind == 3 ){
						//bottoms
						bottoms = itemNo;
					}else if( ele.itemKind == 7 && ele.itemsubKind == 4 ){
						//アクセサリは空いている枠へ
						if( acce1 == 0 ){
							acce1 = itemNo;
						}else if( acce2 == 0 ){
							acce2 = itemNo;
						}else if( acce3 == 0 ){
							acce3 = itemNo;
						}else if( acce4 == 0 ){
							acce4 = itemNo;
						}
					}else if( ele.itemsubKind == 52 ){
						handL = itemNo;
					}else if( ele.isCompositeArmor ){
						// セット
						tops = itemNo;
					}
				}
			}else{
				// Sets without master data take each slot from their own item fields, and a null
				// field means an empty slot (0).
				handR	= item.handR != null ? item.handR.itemNo : 0;
				handL	= item.handL != null ? item.handL.itemNo : 0;
				head	= item.head != null ? item.head.itemNo : 0;
				tops	= item.tops != null ? item.tops.itemNo : 0;
				bottoms	= item.bottoms != null ? item.bottoms.itemNo : 0;
				acce1	= item.acce1 != null ? item.acce1.itemNo : 0;
				acce2	= item.acce2 != null ? item.acce2.itemNo : 0;
				acce3	= item.acce3 != null ? item.acce3.itemNo : 0;
				acce4	= item.acce4 != null ? item.acce4.itemNo : 0;
				isMatch = true;
			}

			if( isMatch ){
				break;
			}

			selectNo = (selectNo + 1) % m_AvatarItemSetList.Count;
			item = m_AvatarItemSetList[selectNo];
			m_AvatarItemSetSelectNo = selectNo;
			//一周したら性別を問わず表示する
			if( startNo == m_AvatarItemSetSelectNo ){
				ignoreSex = true;
			}
		}

		m_AvatarChangeButtonLabel.text = item.setName;

		// The model stays hidden until PreviewStart finishes loading, which is polled once per
		// frame, so a half-loaded outfit never shows.
		m_PreviewCtrl.ModelDisp = false;
		CommonUtilBase.CreateConnectDialog ();
		m_PreviewCtrl.PreviewStart (
			handR,
			handL,
			head,
			tops,
			bottoms,
			acce1,
			acce2,
			acce3,
			acce4
			);
		while( m_PreviewCtrl.ModelLoadEnd == false ){
			yield return null;
		}
		CommonUtilBase.DeleteConnectDialog ();
		m_PreviewCtrl.ModelDisp = true;
	}

	/// <summary>
	/// アバター変更用、要素追加関数
	/// </summary>
	/// <param name="ele">変更対象データ</param>
	public void AvatarItemListAdd(ItemElement ele)
	{
		if(ele == null)
		{
			return;
		}

		//ガチャのアイテム表示の為に
		ItemAvatarSetsElement[] tempArray = GlobalResources.GLOBAL_RESOURCES.itemAvatarSetsData.FindFromItemNoArray(ele.itemNo);
		if(tempArray == null)
		{
			return;
		}
		ItemAvatarSetsElement setsEle;
		int tempCount = 0;
		while(tempCount < tempArray.Length)
		{
			//存在していたがガチャにモデルがないので
			//削除してやる
			if(ele.isPrev == true)
			{
				break;
			}
			setsEle = tempArray[tempCount];
			bool hasCheckData = false;

			//同じマスターセットのチェック判定配列を持っているかどうか
			foreach(AvatarItemSetCheckData data in m_AvatarItemSetCheckDataList)
			{
				if(setsEle == data.setData)
				{
					hasCheckData = true;
					break;
				}
			}

			//なかったらチェック判定配列にアイテムを追加
			if(hasCheckData == false)
			{
				AvatarItemSetCheckData add = new AvatarItemSetCheckData();
				add.setData = setsEle;
				m_AvatarItemSetCheckDataList.Add(add);
			}

			int partsCount = 0;
			//上記でサーチした配列から同じアイテムをサーチする
			foreach(AvatarItemSetCheckData data in m_AvatarItemSetCheckDataList)
			{
				if(setsEle == data.setData)
				{
					partsCount = 0;
					//あったら次のアイテム名に進む
					while(partsCount < setsEle.itemNo.Length)
					{
						//アイテム名が最大数分確保されているぽいので
						//テーブル側の未設定状態(0状態)になるまでチェックを行う
						if(setsEle.itemNo[ partsCount ] == ele.itemNo)
						{
							//チェック判定配列の方に次に行く空きがなかったので
							//無理やりテーブルデータから引っ張り出した物を追記してやる
							data.itemNo[ partsCount ] = ele.itemNo;
							break;
						}
						partsCount++;
					}
				}
			}
			tempCount++;
		}
		foreach(AvatarItemSetCheckData data in m_AvatarItemSetCheckDataList)
		{
			//空き要素に同じアイテム名があるかを見る
			bool isSameItemFlag = false;
			foreach(AvatarItemSet set in m_AvatarItemSetList)
			{
				if(set.setData == data.setData)
				{
					isSameItemFlag = true;
					break;
				}
			}
			//なかったので追加する
			if(isSameItemFlag == false)
			{
				AvatarItemSet item = new AvatarItemSet ();
				item.setData = data.setData;
				item.setName = data.setData.setName;

				int partsCount = 0;
				//セットのアイテムが全て揃っているか
				bool isComplete = true;

				// Unused positions are 0 in both arrays, so a set is complete once every nonzero
				// part has been seen. For example, a set {101, 102, 0…} is incomplete after 101
				// and is appended after 102.
				while(partsCount < data.setData.itemNo.Length)
				{
					if(data.setData.itemNo[ partsCount ] != data.itemNo[ partsCount ])
					{
						isComplete = false;
						break;
					}
					partsCount++;
				}

				//+一番後ろに追加
				if(isComplete)
				{
					m_AvatarItemSetList.Add (item);
				}
			}
		}
	}

	/// <summary>
	/// アバター全要素情報をクリアする
	/// </summary>
	public void AvatarItemList_Clear() {
		// Resetting the check data as well means completion tracking starts over for the next
		// prize list.
		m_AvatarItemSetList.Clear ();
		m_AvatarItemSetSelectNo = 0;
		m_AvatarItemSetCheckDataList.Clear();
	}

	/// キャラクター切り替え
	IEnumerator CharacterChange(int selectNo){
		if( m_PlayerInfos == null || selectNo < 0 || m_PlayerInfos.Length <= selectNo ){
			yield break;
		}
		m_PreviewCtrl.BaseAvatar = AcShopManager.GetAvatarDisplayFromCharacterInfo(m_PlayerInfos[selectNo]);
		m_CharaChangeButtonLabel.text = m_PlayerInfos[selectNo].CharaName;
		// Starts the set reload as a separate coroutine without waiting for it, so the click lock
		// is released before the model finishes loading.
		StartCoroutine(AvatarSetChange(m_AvatarItemSetSelectNo));
	}

	/// 性別切り替え
	IEnumerator SexChange(){
		// Only the default avatar, used when not logged in, can switch sex.
		if( m_IsDefaultAva == false ){
			yield break;
		}
		if( m_SelectSex == SexType.Man ){
			m_SelectSex = SexType.Woman;
			// The label names the choice the next click switches to: the avatar button text while
			// Woman is selected, the sex button text while Man is selected.
			m_CharaChangeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ACC_WINDOW_AVATAR_BUTTON);
		}else{
			m_SelectSex = SexType.Man;
			m_CharaChangeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ACC_WINDOW_SEX_BUTTON);
		}
		m_AvaDisplay = AcShopManager.CreateDefaultAvatar((int)m_SelectSex);
		m_PreviewCtrl.BaseAvatar = m_AvaDisplay;
		// Redisplaying the set applies the gender filter again, which may move the selection to
		// another set.
		yield return AvatarSetChange(m_AvatarItemSetSelectNo);
	}
	#endregion private member

	public override void OnChildClick (GameObject component) {
		StartCoroutine(OnClickTask (component));
	}

	/// <summary>
	/// [押した時のみ呼ばれる]ボタン押した後の処理
	/// </summary>
	/// <returns>コルーチン</returns>
	IEnumerator OnClickTask(GameObject component) {
		// A click during a running change is ignored rather than queued.
		if(AcShopManager.Inst.IsClick == true){
			yield break;
		}
		AcShopManager.Inst.IsClick = true;
		string componentName = component.name;
		switch(componentName){
		case "Button_change":
			if(m_AvatarItemSetList.Count > 0){
				m_AvatarItemSetSelectNo++;
				// Wraps around, so with 3 sets, selection 2 moves to 0.
				m_AvatarItemSetSelectNo %= m_AvatarItemSetList.Count;
				yield return AvatarSetChange(m_AvatarItemSetSelectNo);
			}
			break;
		case "Button_change_avatar":
			// Account characters take priority; the sex toggle applies only when there are none
			// and the avatar is the default.
			if(m_PlayerInfos != null && m_PlayerInfos.Length > 0){
				m_SelectPlayerInfoIdx++;
				m_SelectPlayerInfoIdx %= m_PlayerInfos.Length;
				yield return CharacterChange(m_SelectPlayerInfoIdx);
			}else if(m_IsDefaultAva == true){
				yield return SexChange();
			}
			break;
		}

		AcShopManager.Inst.IsClick = false;
	}

	private void OnDestroy() {
		// Releases the preview's model and resources when the window is destroyed.
		m_PreviewCtrl.PreviewEnd ();
	}

	/// フォーカス中のオブジェクトリストを返す
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList	= new List<GameObject>();
		// Returns the button objects that hold the two labels.
		objList.Add(m_AvatarChangeButtonLabel.transform.parent.gameObject);
		objList.Add(m_CharaChangeButtonLabel.transform.parent.gameObject);
		return objList;
	}

	/// <summary>
	/// Records, for one master set, which of its parts have turned up among the prizes, position
	/// for position with setData.itemNo.
	/// </summary>
	private class AvatarItemSetCheckData
	{
		public ItemAvatarSetsElement setData;

		public int[] itemNo = new int[ItemAvatarSetsElement.ITEM_NO_MAX];
	}

	/// <summary>
	/// The values are cast to int for CreateDefaultAvatar and SelectSex.
	/// </summary>
	private enum SexType
	{
		Man = 0,
		Woman = 1,
	}

	/// <summary>
	/// A struct, so reading from the list yields a copy, and changes to that copy do not reach the
	/// stored entry.
	/// </summary>
	private struct AvatarItemSet {
		public ItemAvatarSetsElement setData;
		public string setName;
		public ItemElement head;
		public ItemElement tops;
		public ItemElement bottoms;
		public ItemElement handR;
		public ItemElement handL;
		public ItemElement acce1;
		public ItemElement acce2;
		public ItemElement acce3;
		public ItemElement acce4;
	}
}
