/*
 * Acts as a persistent hub for the game scene and stays alive across scene loads. Awake adds the
 * field, mob, NPC, effect, network and other manager components to this GameObject and publishes
 * them through static fields. It then restores the graphics, effect, damage, pet and summon
 * display options from PlayerPrefs. Other code reads those options through the suffix, path and
 * visibility helpers to choose asset variants and decide what to draw. Update shows a map-name
 * plate at a time that ReserveMapNamePlateShow schedules and that Reset cancels. The class also
 * keeps time-synced map animations in step with server time, including across application pauses,
 * and steers a full inventory toward the AC shop.
 */
using global::System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MovieSystem;

/// <summary>
/// シーン全般を管理
/// </summary>
public partial class SceneManager : MonoBehaviour {
	/// <summary>
	/// Singleton reference that Awake assigns; the static members below reach instance state
	/// through it.
	/// </summary>
	public static SceneManager inst;

	/// <summary>
	/// The manager references below are filled in Awake, so reading them earlier gives null.
	/// </summary>
	public static NetManager netManager;
	public static FieldPlayerManager fieldPlayerManager;
	public static MobManager mobManager;
	public static OPCManager opcManager;
	public static NPCManager npcManager;
	public static EffectManager effectManager;
	public static PortalManager portalManager;
	public static SoundManager soundManager;
	public static ObjectManager objectManager;
	public static VoiceSoundManager voiceSoundMnaager;
	public static DebugSwitchConditionManager switchConditionManager;
	public static FieldObjectManager fieldObjectManager;
	public static WvWForceObjectManager wvwForceObjectManager;
	public static ServerTimeManager serverTimeManager;
	public static DownloadAssetBundle dlAssetBundle;
	public static NoticeSaleExec noticeSaleExec;
	public static QuestProgressManager questProgressManager;
	public static AutoQuestManager		autoQuestManager;
	public static UISoundManager		uiSoundManager;

	/// <summary>
	/// Field the player is currently on. Reset clears it to null, and CheckChannelDisp dereferences
	/// it without a null check.
	/// </summary>
	public static FieldElement currentField;

	/**
	* 水系Effが存在するマップか否か
	*/
	public static bool hasWater = false;
	/**
	* ふわふわ床が存在するマップか否か
	*/
	public static bool hasMoveFloor = false;

	public static bool invalidGamePlay;


	/// <summary>時刻同期するアニメーション</summary>
	public SyncTimeAnimation syncTimeAnimation { get; set;}

	/// <summary>スリープ開始時の秒数</summary>
	private float sleepStartTime { get; set; }
	/// <summary>スリープ開始時の日時</summary>
	private System.DateTime sleepStartDateTime { get; set; }

	/// <summary>
	/// チャンネル表示の有効判定(Update中のmapNamePlateShowWaitingとは別物)
	/// </summary>
	public bool IsChannelDisp{
		// Holds the last result of CheckChannelDisp and starts as true until that method runs.
		get{ return m_isChannelDisp;}
	}

	/// <summary>
	/// Setting Graphics Quality : AccessorMethod for Saving to PlayerPref.
	/// </summary>
	public OptionGraphicSettingWindow.GraphicsQuality GraphicsQuality
	{
		// Quality state is stored in gqDetailAccess; this property only forwards to it.
		get { return this.gqDetailAccess.SelectQuality; }

		set
		{
			if (this.gqDetailAccess.SelectQuality != value)
			{
				this.gqDetailAccess.SelectQuality = value;
			}
		}
	}

	public GraphicsQualityDetailAccess.DetailElements GQAccess_Custom
	{
		get { return this.gqDetailAccess.CustomElements; }
		set { this.gqDetailAccess.CustomElements = value; }
	}

	public GraphicsQualityDetailAccess.DetailElements GQAccess_Current
	{
		get { return this.gqDetailAccess.CurrentElements; }
	}

	public GraphicsQualityDetailAccess.DetailElements GQAccess_Default
	{
		get { return this.gqDetailAccess.DefaultElements; }
	}

	public string LowSuffix_Player
	{
		get
		{
			// Returns "_HQ" whenever the player category is anything other than HIGHEST, and an
			// empty string at HIGHEST.
			GraphicsQualityDetailAccess.DetailElements gqaccess = this.GQAccess_Current;
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != gqaccess.player)
			{
				return "_HQ";
			}
			return string.Empty;
		}
	}

	public string LowSuffix_OPC
	{
		get
		{
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != this.GQAccess_Current.opc)
			{
				return "_HQ";
			}
			return string.Empty;
		}
	}

	public string LowSuffix_NPC
	{
		get
		{
			// This check reads the opc category, the same one LowSuffix_OPC and UseNpcLowQuality
			// use.
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != this.GQAccess_Current.opc)
			{
				return "_HQ";
			}
			return string.Empty;
		}
	}

	public string LowSuffix_Mob
	{
		get
		{
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != this.GQAccess_Current.monster)
			{
				return "_HQ";
			}
			return string.Empty;
		}
	}

	public string LowSuffix_Map
	{
		get
		{
			GraphicsQualityDetailAccess.DetailElements gqaccess = this.GQAccess_Current;
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != gqaccess.map)
			{
				// Map assets use the "_LQ" suffix rather than "_HQ" when the map category is below
				// HIGHEST.
				return "_LQ";
			}
			return string.Empty;
		}
	}

	public bool UseNpcLowQuality
	{
		get
		{
			// True for every opc category except HIGHEST.
			return GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != this.GQAccess_Current.opc;
		}
	}

	public bool UseImageLowQuality
	{
		get
		{
			return GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST != this.GQAccess_Current.image;
		}
	}

	private bool _dbg_own_eff_low = false;

	public bool dbg_own_eff_low
	{
		get
		{
			return _dbg_own_eff_low;
		}
		set
		{
			_dbg_own_eff_low = value;
		}
	}

	private OptionGraphicSettingWindow.EffectDraw effDrawSetting;

	/// <summary>
	/// Setting Effect Draw : AccessorMethod for Saving to PlayerPref.
	/// </summary>
	public OptionGraphicSettingWindow.EffectDraw EffectDrawSetting
	{
		get { return this.effDrawSetting; }
		set { this.effDrawSetting = value; }
	}

	public string LowEffectSuffix
	{
		get
		{
			// Any effect-draw mode other than ALL selects the "_LQ" effect variants.
			if (this.effDrawSetting != OptionGraphicSettingWindow.EffectDraw.ALL)
			{
				return "_LQ";
			}
			return string.Empty;
		}
	}

	/// <summary>
	/// ACショップ誘導窓を開いているか
	/// </summary>
	public bool IsOpenACShop
	{
		get { return IsOpenGuideInventoryACShop; }
	}

	/// <summary>
	/// Effect Quality Type 取得
	/// </summary>
	/// <returns></returns>
	public AvatarUtilBase.GraphicsQualityType GetEffectQualityType(int player_no)
	{
		// In development builds the debug flag forces LOW before any other rule is applied.
		if (GameSystemBase.DevelopFlag && this.dbg_own_eff_low)
		{
			return AvatarUtilBase.GraphicsQualityType._LOW;
		}

		GraphicsQualityDetailAccess.DetailElements gqaccess = this.GQAccess_Current;

		// The checks run in a fixed order: the local player uses the player category, then ALL
		// mode uses the opc category for everyone else, then PARTY mode uses it for party members.
		// Any other case falls through to LOW.
		if (player_no == PlayerController.inst.fieldPlayer.playerNo)
		{
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST == gqaccess.player)
			{
				return AvatarUtilBase.GraphicsQualityType._HIGH;
			}
			return AvatarUtilBase.GraphicsQualityType._MIDDLE;
		}

		if (this.effDrawSetting == OptionGraphicSettingWindow.EffectDraw.ALL)
		{
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST == gqaccess.opc)
			{
				return AvatarUtilBase.GraphicsQualityType._HIGH;
			}
			return AvatarUtilBase.GraphicsQualityType._MIDDLE;
		}

		// For example, in PARTY mode, player 15 in the party with opc at HIGHEST gets _HIGH, while
		// player 16 outside the party gets _LOW.
		if (player_no > 0
			&& PlayerController.inst != null
			&& inst.EffectDrawSetting == OptionGraphicSettingWindow.EffectDraw.PARTY
			&& PartyManager.inst.IsPartyMember(player_no))
		{
			if (GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST == gqaccess.opc)
			{
				return AvatarUtilBase.GraphicsQualityType._HIGH;
			}
			return AvatarUtilBase.GraphicsQualityType._MIDDLE;
		}

		return AvatarUtilBase.GraphicsQualityType._LOW;
	}

	public string GetSystemEffectQualityPath(EffectElement effectEle)
	{
		// The low-quality path is used only when effects are not drawn for ALL and a non-empty low
		// path exists; otherwise the normal path is returned.
		if (this.effDrawSetting != OptionGraphicSettingWindow.EffectDraw.ALL)
		{
			if (effectEle.low_effect_path != string.Empty)
			{
				return effectEle.low_effect_path;
			}
		}
		return effectEle.effect_path;
	}

	/// <summary>
	/// ダメージ表示のオンオフ
	/// </summary>
	private bool dmgEffDrawFlag;
	public bool IsDmgEffDraw
	{
		get{ return this.dmgEffDrawFlag;}
		set{ this.dmgEffDrawFlag = value;}
	}

	private OptionGraphicSettingWindow.DamageDraw dmgDrawSetting;
	/// <summary>
	/// Setting Damage Draw : AccessorMethod for Saving to PlayerPref.
	/// </summary>
	public OptionGraphicSettingWindow.DamageDraw DamageDrawSetting
	{
		get { return this.dmgDrawSetting; }
		set { this.dmgDrawSetting = value; }
	}

	/// <summary>
	/// VS PvPダメージ表示設定
	/// </summary>
	private OptionGraphicSettingWindow.PvAttackDamageDisp PvDmgDispSetting;

	/// <summary>
	/// PvPダメージ表示設定
	/// </summary>
	public OptionGraphicSettingWindow.PvAttackDamageDisp PvDamageDispSetting
	{
		get { return this.PvDmgDispSetting; }
		set { this.PvDmgDispSetting = value; }
	}

	/// <summary>
	/// PvPダメージ表示設定判定
	/// </summary>
	public bool IsDispPvAtkDamage
	{
		get
		{
			return PvDamageDispSetting == OptionGraphicSettingWindow.PvAttackDamageDisp.ON;
		}
	}

	private OptionGraphicSettingWindow.PetDisp petDispSetting;
	/// <summary>
	/// Setting PetDisp: AccessorMethod for Saving to PlayerPref.
	/// </summary>
	public OptionGraphicSettingWindow.PetDisp PetDispSetting
	{
		get { return this.petDispSetting; }
		set
		{
			// Live pets are changed only on an actual change while logged in; the new value is
			// stored in every case, including the first assignment from Awake.
			if (this.petDispSetting != value)
			{
				if (NetManager.inst.isLogin)
				{
					// 表示設定を他プレイヤーに適用する
					if (value == OptionGraphicSettingWindow.PetDisp.ALL)
					{
						// Switching to ALL re-applies the pet of every other player who has one (a
						// TakePetNo other than 0), so pets that were hidden come back.
						foreach (FieldPlayerController pc in opcManager)
						{
							if (pc.TakePetNo != 0)
							{
								pc.SetPetInfo(pc.TakePetNo);
							}
						}
					}
					else if (value == OptionGraphicSettingWindow.PetDisp.PARTY)
					{
						// パーティメンバー以外のペットは削除
						foreach (FieldPlayerController pc in opcManager)
						{
							// Switching to PARTY deletes the pets of non-party players that
							// currently have a pet controller. Other modes change no live pets.
							if (!pc.IsPartyMember && pc.PetCtrl != null)
							{
								pc.PetCtrl.Delete();
							}
						}
					}
				}
			}
			this.petDispSetting = value;
		}
	}

	private OptionGraphicSettingWindow.SummonDisp summonDispSetting;
	public OptionGraphicSettingWindow.SummonDisp SummonDispSetting
	{
		get { return this.summonDispSetting; }
		set
		{
			// Unlike PetDispSetting, the value is stored only when it differs from the current
			// one.
			if (this.summonDispSetting != value)
			{
				if (NetManager.inst.isLogin)
				{
					// モブ管理側へ表示設定を適用する
					mobManager.UpdateSummonDispSetting(value);
				}

				this.summonDispSetting = value;
			}

		}
	}
	/// <summary>
	/// ダメージ表示判定(ここでPlayer.inst.fieldPlayer.playerNoと比較)
	/// </summary>
	/// <param name="hit_pl_no"></param>
	/// <param name="atk_pl_no"></param>
	/// <returns></returns>
	public bool GetDamageDraw(int hit_pl_no, int atk_pl_no)
	{
		// In ALL mode every hit is shown. In the other modes no damage is shown until the local
		// player exists.
		if (this.dmgDrawSetting != OptionGraphicSettingWindow.DamageDraw.ALL)
		{
			if (PlayerController.inst == null)
			{
				return false;
			}

			// 自分が関わるダメージは表示
			if (hit_pl_no == PlayerController.inst.fieldPlayer.playerNo
			 || atk_pl_no == PlayerController.inst.fieldPlayer.playerNo)
			{
				return true;
			}

			// パーティ設定時はパーティメンバーが関わるダメージも表示
			if (inst.DamageDrawSetting == OptionGraphicSettingWindow.DamageDraw.PARTY)
			{
				// For example, in PARTY mode a hit between two party members, neither of them the
				// local player, is still shown; in the remaining mode only hits involving the
				// local player are shown.
				if (PartyManager.inst.IsPartyMember(hit_pl_no)
				 || PartyManager.inst.IsPartyMember(atk_pl_no))
				{
					return true;
				}
			}
			return false;
		}

		return true;
	}

	void Awake()
	{
		// Keeps this object and every component added below alive across scene loads, which is
		// what lets the quest and UI-sound managers keep running through map changes.
		DontDestroyOnLoad(this);

		SceneManager.inst = this;

		fieldPlayerManager						= gameObject.AddComponent<FieldPlayerManager>();
		mobManager								= gameObject.AddComponent<MobManager>();
		opcManager								= gameObject.AddComponent<OPCManager>();
		npcManager								= gameObject.AddComponent<NPCManager>();
		effectManager							= gameObject.AddComponent<EffectManager>();
		portalManager							= gameObject.AddComponent<PortalManager>();
		// The sound and voice managers are taken from their own singletons rather than added as
		// components.
		soundManager							= SoundManager.inst;
		netManager								= gameObject.AddComponent<NetManager>();
		objectManager							= gameObject.AddComponent<ObjectManager>();
		serverTimeManager						= gameObject.AddComponent<ServerTimeManager>();
		noticeSaleExec							= gameObject.AddComponent<NoticeSaleExec>();
		questProgressManager					= gameObject.AddComponent<QuestProgressManager>();	// SceneManagerObjectにすることで、マップ切り替えを跨いで処理する
		uiSoundManager							= gameObject.AddComponent<UISoundManager>();		// SceneManagerObjectにすることで、マップ切り替えを跨いで処理する
		autoQuestManager						= gameObject.AddComponent<AutoQuestManager>();		// SceneManagerObjectにすることで、マップ切り替えを跨いで処理する

		switchConditionManager					= new DebugSwitchConditionManager();
		fieldObjectManager						= new FieldObjectManager();
		wvwForceObjectManager					= new WvWForceObjectManager();
		voiceSoundMnaager						= VoiceSoundManager.GetInstance();

		// An optional "SceneManagerChildren" object is re-parented under this object so that it
		// also survives scene loads.
		GameObject child_root = GameObject.Find("SceneManagerChildren");
		if (child_root != null)
		{
			child_root.transform.parent = transform;
		}

		// A stored 0 means nothing was saved (PlayerPrefs returns 0 for a missing key), so HIGH
		// becomes the default; the same rule gives effects and damage a default of ALL.
		this.GraphicsQuality = (OptionGraphicSettingWindow.GraphicsQuality)PlayerPrefs.GetInt(GlobalSettingsManager.QUALITY_PREFS_KEY);
		if (this.GraphicsQuality == 0)
		{
			this.GraphicsQuality = OptionGraphicSettingWindow.GraphicsQuality.HIGH;
		}

		this.effDrawSetting = (OptionGraphicSettingWindow.EffectDraw)PlayerPrefs.GetInt(GlobalSettingsManager.EFECT_PREFS_KEY);
		if (this.effDrawSetting == 0)
		{
			this.effDrawSetting = OptionGraphicSettingWindow.EffectDraw.ALL;
		}

		// ダメージ表示のオンオフ
		this.dmgEffDrawFlag = PlayerPrefs.GetInt("dmg_eff_draw_flg",1) == 1 ? true : false;

		this.dmgDrawSetting = (OptionGraphicSettingWindow.DamageDraw)PlayerPrefs.GetInt(GlobalSettingsManager.DAMAGE_PREFS_KEY);
		if (this.dmgDrawSetting == 0)
		{
			this.dmgDrawSetting = OptionGraphicSettingWindow.DamageDraw.ALL;
		}

		// PvP damage display and summon display take a missing key as 0 and keep it without
		// substituting a default.
		this.PvDamageDispSetting = (OptionGraphicSettingWindow.PvAttackDamageDisp)PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_PVATK_DAMAGE_DISP_PREFS_KEY, 0);
		
		// ペット表示設定
		int pet_disp_setting = PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_PET_DISP_PREFS_KEY, -1);
		// A missing key (-1) or a stored 0 both fall back to PARTY. Because this assignment goes
		// through the property setter, it can already affect other players' pets if login is
		// active.
		if (pet_disp_setting <= 0)
		{
			this.PetDispSetting = OptionGraphicSettingWindow.PetDisp.PARTY;
		}
		else
		{
			this.PetDispSetting = (OptionGraphicSettingWindow.PetDisp)pet_disp_setting;
		}

		this.SummonDispSetting = (OptionGraphicSettingWindow.SummonDisp)PlayerPrefs.GetInt(OptionGraphicSettingWindow.GRA_SUMMON_DISP_PREFS_KEY, 0);
	}

	void Update()
	{
		// The plate is built once, on the first frame at or after the reserved start time, because
		// the waiting flag is cleared straight away.
		if (mapNamePlateShowWaiting && mapNamePlateShowStartTime <= Time.time)
		{
			mapNamePlateShowWaiting = false;

			// マップ名表示プレートの生成
			GameObject plate_prefab = (GameObject)Resources.Load("ingame/_Common/gui/M/MapNamePlate");
			mapNamePlate = NGUITools.AddChild(GameSystemBase.AnchorCenter.gameObject, plate_prefab);
			mapNamePlate.transform.localPosition = plate_prefab.transform.localPosition;

			var normalScaleLabel = mapNamePlate.transform.Find("LabelNormalScale");
			var labelScale = normalScaleLabel.localScale;
			// Stretches the normal-scale label horizontally to the UI root width.
			labelScale.x = GameSystemBase.UIRootWidth;
			normalScaleLabel.localScale = labelScale;

			var pos = plate_prefab.transform.localPosition;
			pos.z = -600f;
			plate_prefab.transform.localPosition = pos;

			var labelObject = mapNamePlate.transform.Find("LabelMapName").gameObject;
			var mapNamePlateLabel = labelObject.GetComponent<UILabel>();
			mapNamePlateLabel.text = mapName;

			if (m_isChannelDisp)
			{
				// When CheckChannelDisp allowed it, the channel number is appended, for example
				// "Town ch3".
				mapNamePlateLabel.text = string.Concat(mapNamePlateLabel.text, " ch", NetManager.inst.channelNo);
			}
		}

		if (netManager.isLogin)
		{
			// While logged in, every switch condition that the check reports is sent to the server
			// as a "SwitchCondition" command carrying its id.
			switchConditionManager.CheckCondition((int switch_id) =>
			{
				GameCommandApi.RequestCommand("SwitchCondition", new object[] { switch_id });
			});

			fieldObjectManager.Update();
		}

		// 配信窓のトゥイーンを止める
		if (UIManager.inst.mainUi.webStreamWindow && UIManager.inst.mainUi.webStreamWindow.isOpenTween)
		{
			// An opening web-stream window stops tweening while an overlay panel exists or the
			// local player is dead.
			if (OverlayUiPanelControl.isExist
			 || (PlayerController.inst != null && PlayerController.inst.IsDead))
			{
				UIManager.inst.mainUi.webStreamWindow.isOpenTween = false;
			}
		}
	}
	
	void OnApplicationPause(bool isPause)
	{
		SyncAnimationPause(isPause);
	}

	private static string mapName = string.Empty;

	/// <summary>
	/// フィールド移動時に各管理クラスの状態をリセットする
	/// </summary>
	public static void Reset()
	{
		fieldPlayerManager.Reset();
		npcManager.Reset();
		effectManager.Reset();
		portalManager.Reset();
		objectManager.Reset();

		AssetBundleManager.inst.Reset();

		ResetInventoryNotifyFullMessage();

		mapNamePlateShowWaiting	= false;
		// ゲームシステム
		GameSystem.inst.guideLineManager.Reset();
		serverTimeManager.Reset();
		if (mapNamePlate != null)
		{
			Destroy(mapNamePlate);
		}
		noticeSaleExec.ResetIcon();

		currentField = null;

		avatargen.shaders.Reset();
	}
	
	// マップ名プレートの表示予約 in_mapName:マップ名　startTime:表示開始時間
	public static void ReserveMapNamePlateShow(string in_mapName, float startTime)
	{
		mapName							= in_mapName;
		mapNamePlateShowWaiting			= true;
		mapNamePlateShowStartTime		= startTime;
	}
	
	//アイテム売却窓判定
	private static bool IsOpenGuideInventoryACShop = false;

	[System.Diagnostics.DebuggerHidden]
	public static IEnumerator ACShopOpenInventoryFullOnTask()
	{
		int itemId = 0;
		bool isYes = false;
		string msgInventory = string.Empty;

		if (IsOpenGuideInventoryACShop)
		{
			yield break;
		}
		IsOpenGuideInventoryACShop = true;

		int bagFrameMax = 0;
		int bagFrameUse = 0;
		int bagWeight = 0;

		//バグ取得(プレイヤー個人)
		yield return CommonApi.GetInventoryItemListStart(
				(InventoryListResponsePacket inventory) => {
			bagFrameMax = inventory.inBagFrameCount;
			bagFrameUse = inventory.inBagItemCount;

			// Total bag weight is the sum of item weight times stack count, for example two stacks
			// of 3×10 and 1×25 give 55.
			for (int i = 0; i < inventory.inBagItemCount; i++)
			{
				ItemElement check_ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(inventory.inBag[i].itemNo);

				bagWeight += check_ele.weight * inventory.inBag[i].itemCount;
			}
		});

		//バグの追加不可重量取得
		int bagWeightMax = 0;
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(
				(ChrStatResponsePacket chrStat) => {
			bagWeightMax = chrStat.inMaxWeight;
		},
		new ChrStatRequestPacket()
		);

		// A full bag takes priority over weight. For example, 40 of 40 slots used suggests the
		// slot item, while 30 of 40 slots with weight 500 at a limit of 500 suggests the weight
		// item. If neither limit is reached, the method ends without a dialog.
		if (bagFrameMax <= bagFrameUse)
		{
			//フレーム追加のアイテム
			itemId = AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdBagFrame;
			msgInventory = StringTable.GetStringTable(StringTable.TableData.Common3578);
		}
		else if (bagWeightMax <= bagWeight)
		{
			//重量追加のアイテム
			itemId = AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdBagWeight;
			msgInventory = StringTable.GetStringTable(StringTable.TableData.Common3579);
		}
		else
		{
			IsOpenGuideInventoryACShop = false;
			yield break;
		}

		ItemElement item_ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemId);
		// If the configured shop item is unknown, no dialog is shown.
		if (item_ele == null)
		{
			IsOpenGuideInventoryACShop = false;
			yield break;
		}

		yield return CommonUtilBase.StartCoroutine(
			CommonApiBase.YesNoDialogTask(
				(bool res) => { isYes = res; },
				StringTable.GetStringTable(StringTable.TableData.Common3576),
				StringTable.GetStringTable(StringTable.TableData.Common3577) + "\n" + string.Format(msgInventory, item_ele.jpName),
				StringTable.GetStringTable(StringTable.TableData.Common3574),
				StringTable.GetStringTable(StringTable.TableData.Common3575),
				true,
				null
			)
		);

		// ACショップを開く
		if (isYes)
		{
			// Opens the shop on the recommended category with the chosen item selected, and
			// ignores the window result.
			AcShopManager.Create((GameConstants.WindowResult res) => { }, AcShopTopWindow.AcShopCategory.RECOMMEND_ID, itemId);
		}

		IsOpenGuideInventoryACShop = false;
	}

	private static bool finishingInventoryNotifyFull;

	/// <summary>
	/// インベントリ満杯を通知し、一定日数ごとにACショップへ誘導する
	/// </summary>
	public static void ShowInventoryNotifyFullMessage()
	{
		// The full-bag window, mark and movie request fire once until
		// ResetInventoryNotifyFullMessage re-arms them; the shop guidance below is checked on
		// every call.
		if (!finishingInventoryNotifyFull)
		{
			GainItemWindow.ShowGainItemWindow(StringTable.SystemUI13 + "\n" + StringTable.SystemUI14, false);

			finishingInventoryNotifyFull = true;
			UIManager.inst.IsInventoryFullInformMarkDisp = true;

			// ★Open from owner system.
			AppMovieSystem.GetInstance().HandleRequest(Phenomenon.BagFull, 0);
		}

		int ACShopGuideDaysInventory = AvabelSetting.Instance.GetDataOnPlatform().ACShopGuideDaysInventory;
		if (IsOpenGuideInventoryACShop)
		{
			return;
		}

		// A guidance interval of 0 or less turns the shop guidance off.
		if (ACShopGuideDaysInventory <= 0)
		{
			return;
		}

		bool isDispShop = false;

		string str = PlayerPrefs.GetString("VipShopDate");
		DateTime d;
		// A stored date that is missing or cannot be parsed triggers guidance. Otherwise whole
		// days are compared, for example with an interval of 3, a date 4 days ago passes and a
		// date 2 days ago does not.
		if (DateTime.TryParse(str, out d))
		{
			//前回誘導した日付からの経過日数
			TimeSpan ts = DateTime.Now - d;
			if (ts.Days >= ACShopGuideDaysInventory)
			{
				isDispShop = true;
			}
		}
		else
		{
			isDispShop = true;
		}

		// Today's date is saved before the ignore checks below, so the interval restarts even when
		// the shop is then suppressed.
		if (isDispShop)
		{
			//アイテム売却窓表示のタイミング管理
			PlayerPrefs.SetString("VipShopDate", DateTime.Today.ToString());
		}

		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop)
		{
			return;
		}

		if (AcShopManager.ignore_ac_shop)
		{
			return;
		}

		if (isDispShop)
		{
			CommonUtilBase.StartCoroutine(ACShopOpenInventoryFullOnTask());
		}
	}

	/// <summary>
	/// フィールド移動して復帰時等に再度ACショップ表示のために呼び出す
	/// </summary>
	public static void ResetInventoryNotifyFullMessage()
	{
		finishingInventoryNotifyFull = false;
	}


	/// <summary>
	/// 現在存在しているフィールドが、スマホ向けのマップデータを持っているかどうか
	/// フィールドが存在しない場合はfalseを返す
	/// </summary>
	public static bool isDualFloorField
	{
		get
		{
			return currentField != null && currentField.is_dual_floor;
		}
	}

	/// <summary>
	/// 現在存在しているフィールドが、モバイル用のショートカットを保持しているフィールドかどうか
	/// フィールドが存在しない場合はfalseを返す
	/// </summary>
	public static bool isFixedShortcutField
	{
		get
		{
			if (currentField != null)
			{
				if (currentField.fixedShortcutNo != 0)
				{
					return true;
				}
				else
				{
					FixedShortcutSettingsElement? ele = GlobalResources.GLOBAL_RESOURCES.fixedShortcutSettingsData.find(currentField.field_no);
					return ele != null;
				}
			}

			return false;
		}
	}

	private static bool		mapNamePlateShowWaiting;
	private static float	mapNamePlateShowStartTime;
	private static GameObject mapNamePlate;
	
	//マップ名にチャンネル番号を表示するかどうか
	private bool m_isChannelDisp = true;
	private int m_GuildRoomConst;

	public void CheckChannelDisp()
	{
		// The guild-room field number is loaded lazily from const data. While it stays 0, because
		// it is unset or does not parse, the load is tried again on each call.
		if (m_GuildRoomConst == 0)
		{
			ConstElement const_ele = GlobalResources.GLOBAL_RESOURCES.constData.Find(CommonConstants.GUILDROOM_BGDISPTIME_1SECONDS);
			if (!string.IsNullOrEmpty(const_ele.value[0]))
			{
				if (!int.TryParse(const_ele.value[0], out m_GuildRoomConst))
				{
					m_GuildRoomConst = 0;
				}
			}
		}

		// The rules are checked in order, and the first matching one decides. Channel field
		// numbers at or above 30000, ANIMA-rule fields, WvW worlds, my-room fields and siege or
		// after-siege fields all hide the channel.
		if (netManager.channelFieldNo >= 30000)
		{
			m_isChannelDisp = false;
			return;
		}

		if (currentField.field_rule == FieldVsRule.ANIMA) 
		{
			m_isChannelDisp = false;
			return;
		}

		// WvWサーバーでは表示しない
		if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
		{
			m_isChannelDisp = false;
			return;
		}

		if (MyRoomEdit.MyRoomEditManager.GetInstance().IsMyRoom(netManager.channelFieldNo))
		{
			m_isChannelDisp = false;
			return;
		}


		if (TowerAttackController.CheckAfterSiegeField(netManager.channelFieldNo) == true
		||  TowerAttackController.CheckSiegeField(netManager.channelFieldNo) == true)
		{
			m_isChannelDisp = false;
			return;
		}

		// On the guild-room field the channel is hidden only while a GuildRoomFarmController
		// instance exists.
		if(m_GuildRoomConst == netManager.channelFieldNo)
		{
			if(GuildRoomFarmController.instance != null)
			{
				m_isChannelDisp = false;
			}
			else
			{
				m_isChannelDisp = true;
			}
			return;
		}

		m_isChannelDisp = true;

		return;
	}

	/// <summary>
	/// マップのアニメーションを同期する
	/// ・CallbackHandlerのOnLoadedで、MapAnimationURLを取得出来たタイミングで呼ぶ
	/// ・同期情報は、マップトップに配置されたSyncTimeAnimation.csで取得する
	/// </summary>
	public void SyncMapAnimation(GameObject mapObject)
	{
		// Caches the component so that SyncAnimationPause can resync it after the application
		// resumes.
		syncTimeAnimation = mapObject.GetComponentInChildren<SyncTimeAnimation>();

		// Syncing needs a positive cycle length and at least one animation; otherwise the cache is
		// cleared, so pause handling does nothing.
		if (syncTimeAnimation != null && 0 < syncTimeAnimation.timeSec && 0 < syncTimeAnimation.animations.Length)
		{
			var nowTime = serverTimeManager.EmulationTime;
			float getTime = GetSyncTime(nowTime, syncTimeAnimation.timeSec);

			SyncMapAnimation(syncTimeAnimation, getTime);
		}
		else
		{
			syncTimeAnimation = null;
		}
	}

	private void SyncMapAnimation(SyncTimeAnimation component, float time)
	{
		CommonUtil.SeekToAnimations(component.animations, time);
	}

	/// <summary>
	/// 	アニメーションの総再生時間とサーバー時間から、アニメーションの再生時間を算出する<br />
	/// 	※	分解能 : ミリ秒
	/// </summary>
	/// <param name="baseDateTime">サーバー時間</param>
	/// <param name="length">アニメーションの総再生時間</param>
	/// <returns>アニメーションの現在の再生時間</returns>
	private float GetSyncTime(DateTime baseDateTime, float length)
	{
		// 分解能はミリ秒
		float sec = (baseDateTime.Minute * 60f) + baseDateTime.Second + (baseDateTime.Millisecond * 0.001f);
		// The hour is ignored, so the position comes from minutes, seconds and milliseconds within
		// the hour. For example, 12:03:07.250 gives 187.25 s, which with a length of 60 becomes
		// 7.25.
		return sec % length;
	}
	
	/// <summary>
	/// アプリケーションの一時停止に合わせて、アニメーション同期を一時停止する
	/// </summary>
	private void SyncAnimationPause(bool isPause)
	{
		// Does nothing unless SyncMapAnimation found a usable component.
		if (syncTimeAnimation != null)
		{
			if (isPause)
			{
				// 再生を停止した時間と停止した時刻を記録しておく
				sleepStartTime		= Time.realtimeSinceStartup;
				sleepStartDateTime	= serverTimeManager.EmulationTime;
			}
			else
			{
				
				// The resume time is the stored server time plus the real seconds spent asleep.
				// For example, a pause at 10:05:00 lasting 90 s resumes at 10:06:30, which is 390
				// s and then taken modulo the cycle length.
				float sleeptime		= Time.realtimeSinceStartup - sleepStartTime;
				DateTime nowTime	= sleepStartDateTime.AddSeconds(sleeptime);
				
				SyncMapAnimation(syncTimeAnimation, GetSyncTime(nowTime, syncTimeAnimation.timeSec));
			}
		}
	}

	/// <summary>
	/// Initialized at construction, so the GraphicsQuality accessors work even before Awake runs.
	/// </summary>
	private GraphicsQualityDetailAccess gqDetailAccess= new GraphicsQualityDetailAccess();
}
