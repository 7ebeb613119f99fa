/*
 * Drives the character status panel. Start fills the fixed captions and reads the DP max constant,
 * then runs Init, which fetches a status packet, writes it into the labels, and sets up the
 * status-up button, the tutorial guide finger and focus navigation. Init fetches either the live
 * status or, in simulate mode, a recalculation that applies the pending increments in
 * m_diffStatus. In simulate mode the pet button acts as an apply button that sends those
 * increments and hands control back to the manager. Clicks arrive through OnChildClick and are
 * dispatched by child object name. SetText and Init read m_Mane, so SetManager must run before
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//繝｡繧､繝ｳ逕ｻ髱｢縺ｮ讀懈渊
public class StatusMainWindow : UiPanelControl {

	//辟｡謨ｰ繝懊ち繝ｳ讀懈渊

	#region 螟画焚螳｣險ｭ
	StatusWindowManager m_Mane = default(StatusWindowManager);

	float updateTime;
	/// <summary>
	/// Unallocated status points. Init and SetStatusPt write it, and Init enables the status-up
	/// button only when it is above zero.
	/// </summary>
	public short m_StatusPt;//霑ｽ蜉螟画峩蛟､
	/// <summary>
	/// Base STR/INT/VIT/MEN/DEX, copied from the packet only in live mode, so simulated results
	/// never overwrite it.
	/// </summary>
	public StatusValue m_Status;//蠖灘・蛟､
	/// <summary>
	/// Pending per-stat increments. GetStatusInfo sends them for the simulated recalculation and
	/// ApplyStatus sends them to the server, both in the order DEX, STR, INT, MEN, VIT.
	/// </summary>
	public StatusValue m_diffStatus;//蟾ｮ蛻・､?
	/// <summary>
	/// Markup prefixes used by ColorJudge: blue for values raised in simulation, yellow for
	/// corrected values in live view, and white passed after the value.
	/// </summary>
	readonly string blueFont = Module.gwo<string>(1689514438u);
	readonly string whiteFont = Module.gwl<string>(1484951926u);
	readonly string yellowFont = Module.gwm<string>(4268450176u); 
	public short m_diffStatusPt;//蟾ｮ蛻・､?
	//陦後・繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_HPLabel;
	[SerializeField]
	private UILabel m_SPLabel;
	[SerializeField]
	private UILabel m_ATKLabel;
	[SerializeField]
	private UILabel m_DEFLabel;
	[SerializeField]
	private UILabel m_MATKLabel;
	[SerializeField]
	private UILabel m_MDEFLabel;
	[SerializeField]
	private UILabel m_HITLabel;
	[SerializeField]
	private UILabel m_STRLabel;
	[SerializeField]
	private UILabel m_INTLabel;
	[SerializeField]
	private UILabel m_VITLabel;
	[SerializeField]
	private UILabel m_MENLabel;
	[SerializeField]
	private UILabel m_DEXLabel;

	//蛻励・繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_HeaderATKLabel;
	[SerializeField]
	private UILabel m_HeaderDEFLabel;
	[SerializeField]
	private UILabel m_HeaderMATKLabel;
	[SerializeField]
	private UILabel m_HeaderMDEFLabel;
	[SerializeField]
	private UILabel m_HeaderHITLabel;
	[SerializeField]
	private UILabel m_HeaderSTRLabel;
	[SerializeField]
	private UILabel m_HeaderINTLabel;
	[SerializeField]
	private UILabel m_HeaderVITLabel;
	[SerializeField]
	private UILabel m_HeaderMENLabel;
	[SerializeField]
	private UILabel m_HeaderDEXLabel;

	//陬懈｣懊・繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_revisionSTRLabel;
	[SerializeField]
	private UILabel m_revisionINTLabel;
	[SerializeField]
	private UILabel m_revisionVITLabel;
	[SerializeField]
	private UILabel m_revisionMENLabel;
	[SerializeField]
	private UILabel m_revisionDEXLabel;
	[SerializeField]
	private UILabel m_operatorSTRLabel;
	[SerializeField]
	private UILabel m_operatorINTLabel;
	[SerializeField]
	private UILabel m_operatorVITLabel;
	[SerializeField]
	private UILabel m_operatorMENLabel;
	[SerializeField]
	private UILabel m_operatorDEXLabel;

	//閭ｽ蜉帙・蠕玲擅縺ｮ繝ｩ繝吶Ν
	[SerializeField]
	private GameObject m_StatUpLabel;
	[SerializeField]
	private GameObject m_StatusUpButton;
	[SerializeField]
	private UILabel m_InspectionLabel;
	[SerializeField]
	private UILabel m_InspectionInputLabel;
	[SerializeField]
	private UILabel m_InspectionRankLabel;
	//蜻ｼ縺ｳ蜃ｺ縺怜・譫?
	[SerializeField]
	private GameObject m_BaseLvLabel;
	[SerializeField]
	private GameObject m_BaseLvExpLabel;
	[SerializeField]
	private GameObject m_JobLvExpLabel;
	[SerializeField]
	private UILabel m_JobLabel;

	//骰ｵ縺ｮ蜷榊燕繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_TitleLabel;

	//閭ｽ蜉帙・蠕玲擅縺ｮ繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_StatusPtLabel;
	[SerializeField]
	private UILabel m_StatusUpButtonLabel;

	//繝倥Ν繝励が繝悶た繝ｼ繝┰iz
	[SerializeField]
	private GameObject m_helpBookButton;

	//髢峨§繧九・繧ｿ繝ｳ縺ｮ繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_CloseButtonLabel;

	//繝壹ャ繝医・繧ｿ繝ｳ縺ｮ繝ｩ繝吶Ν
	[SerializeField]
	private UILabel m_PetButtonLabel;

	//閨ｷ讌ｭ蜷阪Λ繝吶Ν
	[SerializeField]
	private UILabel m_JobNameLabel;
	//讀懈渊蠅・阜縺九←縺・°
	bool m_isSimulate;
	/// <summary>
	/// Filled in Start from the DP_MAX constant; stays 0 when the constant is missing or its first
	/// value does not parse.
	/// </summary>
	int dpMax = 0;

	//繝倥Ν繝励・繧ｿ繝ｳ蠖馴ｭ（
	private HelpBookElement helpBookElement;
	/// <summary>
	/// Created lazily by TutorialGuideFingerSetting, reused and moved between buttons, and
	/// destroyed by ApplyStatus during the REFLECTION step.
	/// </summary>
	private GameObject guideFingerObj;
	#endregion

	/// <summary>
	/// Built in Awake by SetFocus; each Init call refreshes its parts with the same three buttons.
	/// </summary>
	private UIFocusableComponent m_FocusCom;
	#region neverEvent

	protected override void Awake()
	{
		base.Awake();
		//騾∽ｻ倬滉ｿ｡縺ｮ譛臥┌
		ContentInviteElement? elm = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.StatusMainWindow);
		// The help book entry is looked up only when an invite entry exists for this window and is
		// enabled.
		if(elm.HasValue)
		{
			ContentInviteElement info = elm.Value;
			if(info.isEnable)
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(elm.Value.help_book_id);
		}
		// The help button is hidden when there is no invite entry, the entry is disabled, or the
		// help book lookup finds nothing; OnClickHelpBook checks the same field.
		if(helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}

		// Attaches a UiComponentControl to the named child and sets its panelControll back to this
		// panel.
		Transform focusObj = transform.Find(Module.gwp<string>(2925848242u));
		focusObj.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// The status-up button starts disabled; Init turns it on only in live mode, outside WvW,
		// with points remaining.
		StatusUpButtonOff();

		// Focus is built before any data arrives, because the three buttons it links exist from
		// the start.
		SetFocus();
	}

	/// <summary>
	/// 繝ｭ繝ｼ繝・ｺ蜃ｦ逅・ヴ縺帙ｌ菴懊▲縺ｦ縲?
	/// </summary>
	/// <returns></returns>
	IEnumerator Start() {
		//繝懊ち繝ｳ縺ｫ譁・ｭ怜渕隲?
		SetText();
		//繧ｹ繝・・繧ｿ繧ｹ蜿門ｾ・
		//隱ｭ縺ｿ霎ｼ縺ｿ陦ｨ遉ｺ
		ConstElement data = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.DP_MAX);
		// With a null constant, data?.value[0] yields null, TryParse returns false and dpMax ends
		// as 0.
		int.TryParse(data?.value[0], out dpMax);
		//繝壹ャ繝医・繧ｿ繝ｳ譛画柑蛹ら｢ｺ隱・
		IsPetButton();
		// The first view is always the live one; simulate mode is entered only through a later
		// Init(true) call.
		StartCoroutine(Init(false));
		yield break;
	}

	/// <summary>
	/// 繝懊ち繝ｳ縺ｫ譁・ｭ怜渕隲・
	/// </summary>
	void SetText() {
		//蜷榊燕繧呈紛蛯呻ｼ外・・繧ｿ繝ｳ逕ｨ・筍EXT縺?蛟句ｮｿ繧貞盾辣ｧ縺吶ｋ縺２ｵ・・
		m_TitleLabel.text = PlayerController.inst.fieldPlayer.playerName;
		// Column captions come from the string table, while the row values are written by
		// SetStatusText.
		m_HeaderDEXLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_DEX);
		m_HeaderMATKLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_MATK);
		m_HeaderSTRLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_STR);
		m_HeaderINTLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_INT);
		m_HeaderMENLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_MEN);
		m_HeaderVITLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_VIT);
		m_JobNameLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_JOB);
		m_HeaderATKLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_ATK);
		m_HeaderDEFLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_DEF);
		m_HeaderMDEFLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_MDEF);
		m_HeaderHITLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_HIT);
		// Indexes into the manager's text table; the same table supplies the close, apply-result
		// and inspection texts used below.
		m_InspectionLabel.text = m_Mane.m_TextDict[3];

		//閾ｪ蜑阪・閭ｽ蜉帙ｒ陦ｨ遉ｺ縺吶ｋ縺滂ｼｯ・ｼ縲?
		m_StatusPtLabel.text = m_Mane.m_TextDict[0];
		m_StatusUpButtonLabel.text = m_Mane.m_TextDict[1];
	}


	/// <summary>
	/// 蛻晄悄蛹門・逅・
	/// </summary>
	/// <param name="_isSimulate">Is simulate.</param>
	public IEnumerator Init(bool _isSimulate) {
		// Stored before anything else because GetStatusInfo, ColorJudge and SetStatusText all
		// branch on it.
		m_isSimulate = _isSimulate;
		//繧・・繧輔い繝ｫ譁・ｭ励・譖ｴ譁ｰ
		if (m_isSimulate)
		{
			// In simulate mode the pet button becomes the apply button and is forced white and
			// clickable whether or not a pet is taken; ClickStatusButton then routes it to
			// ApplyStatus.
			m_CloseButtonLabel.text = m_Mane.m_TextDict[5];
			m_PetButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_APPLY);
			m_PetButtonLabel.color = Color.white;
			m_PetButtonLabel.transform.parent.Find(Module.gwm<string>(3716925231u)).GetComponent<UISprite>().color = Color.white;
			m_PetButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
		}
		else
		{
			// Live mode restores the pet caption, and IsPetButton decides again whether the button
			// is usable.
			m_CloseButtonLabel.text = m_Mane.m_TextDict[2];
			m_PetButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_STATUS);
			IsPetButton();
		}

		// The connect dialog covers the whole fetch; resPacket is filled by the callback before
		// DeleteConnectDialog runs.
		CommonUtilBase.CreateConnectDialog();
		ChrStatResponsePacket resPacket = null;
		yield return GetStatusInfo((res) => {
			resPacket = res;
		});
		CommonUtilBase.DeleteConnectDialog();

		SetStatusText(resPacket);
		// Hidden in simulate mode. In live mode it is shown, forced off in WvW, and turned on when
		// points remain; with zero points it keeps its previous look.
		if (m_isSimulate) {
			m_StatusUpButton.SetActive(false);
		} else {
			m_StatusUpButton.SetActive(true);
			if (StatusWindowManager.Inst != null && StatusWindowManager.Inst.IsWvW) {
				StatusUpButtonOff();
			} else if (m_StatusPt > 0) {
				StatusUpButtonOn();
			}
		}

		// A tutorial waiting on status-up with no points left jumps to DONE; DONE matches no case
		// in TutorialGuideFingerSetting, so any visible finger is hidden.
		if (m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.STATUS_UP && m_StatusPt <= 0) {
			m_Mane.tutorialState = StatusWindowManager.TUTORIAL_STATE.DONE;
		}
		TutorialGuideFingerSetting(m_Mane.tutorialState, m_isSimulate);
		// Refreshes the focus targets after the buttons' active and collider states may have
		// changed.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	/// <summary>
	/// 閭ｽ蜉帙ｒ蜿門ｾ励＠縲；ameObject縺ｨ陦後・繝ｩ繝吶Ν縺ｮ蛟､繧貞､画峩縺吶ｋ・澗ose繝懊ち繝ｳ縺ｮLable繧定ｵｷ蜍輔＠縺ｦ繧ｫ繝・サ
	/// </summary>
	/// <returns>The status.</returns>
	IEnumerator GetStatusInfo(System.Action<ChrStatResponsePacket> res) {
		// There are three paths: live WvW, live normal, and simulate. Each live path stores the
		// packet as the comparison baseline before passing it on.
		if (!m_isSimulate) {
			if (StatusWindowManager.Inst != null && StatusWindowManager.Inst.IsWvW) {
				// In WvW the live values come from a recalculation with all increments zero and
				// the last flag true, not from a plain status request.
				yield return CommonApi.CalcChangeStatusStart((result, packet) => {
					m_Mane.m_StatusPacket = packet;
					res(packet);
				}, 0, 0, 0, 0, 0, true);
			} else {
				yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((packet) => {
					m_Mane.m_StatusPacket = packet;
					res(packet);
				}, new ChrStatRequestPacket());
			}
		} else {
			// In simulate mode the first call, with zero increments, only stores the baseline in
			// m_StatusPacket and does not report it.
			yield return CommonApi.CalcChangeStatusStart((result, packet) => {
				m_Mane.m_StatusPacket = packet;
			}, 0, 0, 0, 0, 0, false);
			// The second call applies m_diffStatus and is reported but not stored. SetStatusText
			// therefore compares the simulated values against the unmodified ones; for example,
			// baseline STR 10 and diff STR 3 give 13 against 10.
			yield return CommonApi.CalcChangeStatusStart((result, packet) => {
				res(packet);
			}, m_diffStatus.DEX, m_diffStatus.STR, m_diffStatus.INT, m_diffStatus.MEN, m_diffStatus.VIT, false);
		}
	}

	/// <summary>
	/// 菴馴ｨ鬥ｴ譟･縺ｮ陦ｨ遉ｺ蛻､螳壹ｒ隱ｭ縺ｿ霎ｼ縺ｿ縲∵怏蜉ｹ縺ｪ繧牙､画鋤縲∫┌蜉ｹ縺ｪ繧峨・繝｣shimark
	/// </summary>
	/// <returns>The inspection.</returns>
	/// <param name="isDisplay">If set to <c>true</c> is display.</param>
	string GetInspDispText(bool isDisplay) {
		// Chooses between two text-table entries for the inspection display flag.
		if (isDisplay) {
			return m_Mane.m_TextDict[15];
		}
		return m_Mane.m_TextDict[16];
	}
	/// <summary>
	/// 陬懈｣虫凾縲∫焚殻蛟､縺ｯ諡ksyuck
	/// </summary>
	/// <returns>The judge.</returns>
	/// <param name="baseSta">Base sta.</param>
	/// <param name="origSta">Orig sta.</param>
	string ColorJudge(int baseSta, int origSta) {
		// Only simulate mode colours a value, and only when it is strictly greater than the
		// baseline. For example, (13, 10) is wrapped in blueFont…whiteFont, while (10, 10) or (8,
		// 10) prints plainly.
		if (m_isSimulate) {
			//陬懈｣也ｵゆｺ昴・蠖灘・蛟､蟇ｾ謌ｦ蛻､螳・
			if (baseSta > origSta) {
				return string.Format(Module.gwl<string>(2035813524u), blueFont, baseSta, whiteFont);
			}
		}
		return $"{baseSta}";
	}
	/// <summary>
	/// Same rule as the int overload, for short fields, with its own format key.
	/// </summary>
	string ColorJudge(short baseSta, short origSta) {
		if (m_isSimulate) {
			//陬懈｣也ｵゆｺ昴・蠖灘・蛟､蟇ｾ謌ｦ蛻､螳・
			if (baseSta > origSta) {
				return string.Format(Module.gwn<string>(3227843002u), blueFont, baseSta, whiteFont);
			}
		}
		return $"{baseSta}";
	}
	/// <summary>
	/// 豺ｷ蜿､蛻､螳・
	/// </summary>
	/// <returns>The judge.</returns>
	/// <param name="baseSta">Base sta.</param>
	/// <param name="origSta">Orig sta.</param>
	/// <param name="isCorrection">If set to <c>true</c> is correction.</param>
	string ColorJudge(short baseSta, short origSta, bool isCorrection) {
		// Simulate mode takes priority, and isCorrection is ignored there. In live mode a
		// corrected value is wrapped in yellowFont whatever its size; for example, (50, 50, true)
		// gives yellow 50.
		if (m_isSimulate) {
			if (baseSta > origSta) {
				return string.Format(Module.gwo<string>(3578728464u), blueFont, baseSta, whiteFont);
			}
		} else if (isCorrection) {
			return string.Format(Module.gwo<string>(3578728464u), yellowFont, baseSta, whiteFont);
		}
		return $"{baseSta}";
	}

	/// <summary>
	/// Int version of the three-argument rule; its yellow format key differs from the one used for
	/// blue.
	/// </summary>
	string ColorJudge(int baseSta, int origSta, bool isCorrection) {
		if (m_isSimulate) {
			if (baseSta > origSta) {
				return string.Format(Module.gwl<string>(2035813524u), blueFont, baseSta, whiteFont);
			}
		} else if (isCorrection) {
			return string.Format(Module.gwp<string>(4233551261u), yellowFont, baseSta, whiteFont);
		}
		return $"{baseSta}";
	}

	/// <summary>
	/// revision縺ｯ蠕雁ｑｮ逕ｨ
	/// </summary>
	/// <param name="param"></param>
	/// <returns></returns>
	string ReturnRevisionStatus(short param, UILabel operLabel) {
		// Writes the sign into the separate operator label and returns only the magnitude. For
		// example, -5 sets the first text and returns "5", and 0 takes the non-negative branch.
		if (param < 0) {
			//蠖灘・縺ｨ蠕後・蜑雁ｑｮ
			operLabel.text = Module.gwp<string>(72501877u);
		} else {
			operLabel.text = Module.gwn<string>(1929410545u);
		}
		if (param >= 0) {
			return param.ToString();
		} else {
			// The multiplication is done in int, so even -32768 becomes 32768 without wrapping.
			int magnitude = param * -1;
			return $"{magnitude}";
		}
	}

	/// <summary>
	/// 閭ｽ蜉帙メ繧ｧ繝・け繧ｷ繝ｼ繝医↓-荳企勁縺帙ｋ
	/// </summary>
	/// <param name="_resPacket">Res packet.</param>
	void SetStatusText(ChrStatResponsePacket _resPacket) {
		//豺ｷ蜿､鬆蛻､螳壻ｻ倥″縺ｫ蟇ｾ謌ｦ逕ｨ縺ｫ菫晏ｭ・
		//譌｢縺ｫ陬懈｣懊′蜈･縺｣縺ｦ縺・ｋ荳翫〒謠冗判蜃ｦ逅・
		ChrStatResponsePacket beforeStatus = m_Mane.m_StatusPacket;
		

		// In live mode beforeStatus is the same packet just fetched, so no blue highlight can
		// appear; in simulate mode it is the zero-increment baseline.
		m_BaseLvLabel.GetComponent<UILabel>().text = _resPacket.inBaseLv.ToString();
		
		m_StatUpLabel.GetComponent<UILabel>().text = _resPacket.inStatPt.ToString();

		// The primary stats use the two-argument ColorJudge, so they are only ever highlighted
		// blue in simulation, never yellow.
		m_STRLabel.text = ColorJudge(_resPacket.inBaseSTR,beforeStatus.inBaseSTR);
		m_VITLabel.text = ColorJudge(_resPacket.inBaseVIT,beforeStatus.inBaseVIT);
		m_INTLabel.text = ColorJudge(_resPacket.inBaseINT,beforeStatus.inBaseINT);
		m_MENLabel.text = ColorJudge(_resPacket.inBaseMEN,beforeStatus.inBaseMEN);
		m_DEXLabel.text = ColorJudge(_resPacket.inBaseDEX,beforeStatus.inBaseDEX);
		
		// Each min/max pair is marked as corrected when its own field-change flag or the ATK
		// level-sync flag is set; the other combined stats below follow the same pattern with
		// their own flags.
		m_ATKLabel.text = string.Format(Module.gwl<string>(2819323583u), ColorJudge(_resPacket.inMinATK, beforeStatus.inMinATK, _resPacket.field_change_min_physics_atk || _resPacket.IsLevelSyncAtk), ColorJudge(_resPacket.inMaxATK, beforeStatus.inMaxATK, _resPacket.field_change_max_physics_atk || _resPacket.IsLevelSyncAtk));
		m_DEFLabel.text = string.Format(Module.gwn<string>(3176177953u), ColorJudge(_resPacket.inAddPhysicDEF, beforeStatus.inAddPhysicDEF, _resPacket.field_change_add_physics_def || _resPacket.IsLevelSyncDef), ColorJudge(_resPacket.inMultiplePhysicDEF, beforeStatus.inMultiplePhysicDEF, _resPacket.field_change_mul_physics_def || _resPacket.IsLevelSyncDef));
		m_MATKLabel.text = string.Format(Module.gwn<string>(1308600241u), ColorJudge(_resPacket.inMinMATK, beforeStatus.inMinMATK, _resPacket.field_change_min_magic_atk || _resPacket.IsLevelSyncMatk), ColorJudge(_resPacket.inMaxMATK, beforeStatus.inMaxMATK, _resPacket.field_change_max_magic_atk || _resPacket.IsLevelSyncMatk));
		m_MDEFLabel.text = string.Format(Module.gwl<string>(1617465935u), ColorJudge(_resPacket.inAddMagicDEF, beforeStatus.inAddMagicDEF, _resPacket.field_change_add_magic_def || _resPacket.IsLevelSyncMdef), ColorJudge(_resPacket.inMultipleMagicDEF, beforeStatus.inMultipleMagicDEF, _resPacket.field_change_mul_magic_def || _resPacket.IsLevelSyncMdef));
		// HIT has no field-change flag and is marked as corrected only by level sync.
		m_HITLabel.text = ColorJudge(_resPacket.inHIT, beforeStatus.inHIT, _resPacket.IsLevelSyncHit);

		// Current HP is printed raw; only the max goes through ColorJudge, and it is marked as
		// corrected when field_change_max_hp is non-zero. SP below works the same way.
		m_HPLabel.text = string.Format(Module.gwo<string>(762945212u), _resPacket.inHP, ColorJudge((short)_resPacket.inMaxHP, (short)beforeStatus.inMaxHP, _resPacket.field_change_max_hp != 0));
		m_SPLabel.text = string.Format(Module.gwm<string>(4143321014u), _resPacket.inSP, ColorJudge((short)_resPacket.inMaxSP, (short)beforeStatus.inMaxSP, _resPacket.field_change_max_sp != 0));

		UILabel requiredExpLabel = m_BaseLvExpLabel.GetComponent<UILabel>();
		// Shows the experience still needed. For example, need 1000 and now 250 show 750.
		long subExp = _resPacket.inNeedExp - _resPacket.inNowExp;
		requiredExpLabel.text = subExp.ToString();

		m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(_resPacket.inJobNo);
		m_JobLvExpLabel.GetComponent<UILabel>().text = _resPacket.inJobNowExp.ToString();
		// Inspection labels are written only in live mode; in simulate mode they keep the text
		// from the last live load.
		if (!m_isSimulate) {
			m_InspectionInputLabel.text = string.Format(Module.gwl<string>(1970220119u), CommonUtil.GetTextOfMoneyAmount(_resPacket.Inspection, false), GetInspDispText(_resPacket.InspectionDisplay));
			// Ranks 1 to 100 show the rank itself; any other value, such as 0 or 150, shows
			// InspectionRankRate instead.
			if (_resPacket.InspectionRank >= 1 && _resPacket.InspectionRank <= 100) {
				m_InspectionRankLabel.text = string.Format(m_Mane.m_TextDict[17], _resPacket.InspectionRank);
			} else {
				m_InspectionRankLabel.text = string.Format(m_Mane.m_TextDict[18], _resPacket.InspectionRankRate);
			}
		}
		// Revision values are shown in both modes, each with its sign moved into the matching
		// operator label.
		m_revisionSTRLabel.text = ReturnRevisionStatus(_resPacket.inRevisionSTR, m_operatorSTRLabel);
		m_revisionINTLabel.text = ReturnRevisionStatus(_resPacket.inRevisionINT, m_operatorINTLabel);
		m_revisionVITLabel.text = ReturnRevisionStatus(_resPacket.inRevisionVIT, m_operatorVITLabel);
		m_revisionMENLabel.text = ReturnRevisionStatus(_resPacket.inRevisionMEN, m_operatorMENLabel);
		m_revisionDEXLabel.text = ReturnRevisionStatus(_resPacket.inRevisionDEX, m_operatorDEXLabel);
		// Only a live packet updates the stored points and base stats that other code reads
		// through the public fields.
		if (!m_isSimulate) {
			m_StatusPt = _resPacket.inStatPt;
			m_Status.STR = _resPacket.inBaseSTR;
			m_Status.INT = _resPacket.inBaseINT;
			m_Status.VIT = _resPacket.inBaseVIT;
			m_Status.MEN = _resPacket.inBaseMEN;
			m_Status.DEX = _resPacket.inBaseDEX;
		}
	}



	/// <summary>
	/// 閭ｽ蜉幄ｪｿ謨ｴ譎ゅ・騾∽ｿ｡
	/// </summary>
	/// <returns>The status.</returns>
	IEnumerator ApplyStatus() {
		// Sends the pending increments, shows a modal result window, waits for it to close, and
		// then returns to the main view through the manager.
		StatusApplyResponsepPacket respacket = null;
		CommonUtilBase.CreateConnectDialog();
		yield return NetManager.inst.ExchangePacket<StatusApplyResponsepPacket>((_res => {
			respacket = _res;
		}), new StatusApplyRequestPacket(
			m_diffStatus.DEX, m_diffStatus.STR, m_diffStatus.INT, m_diffStatus.MEN, m_diffStatus.VIT));
		CommonUtilBase.DeleteConnectDialog();

		// The guide finger belongs to the REFLECTION step and is destroyed whatever the result.
		if (m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.REFLECTION) {
			if (guideFingerObj) {
				Destroy(guideFingerObj);
			}
		}

		// The result window is created and then given a modal flag, a button text and, below, a
		// title and body chosen by the result.
		GameObject okWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwn<string>(423081103u));
		OKWindow window = okWindow.AddComponent<OKWindow>();
		window.SetModal();
		window.SetButtonText(m_Mane.m_TextDict[14]);
		// A non-zero inResult plays the status-up sound, uses texts 10/11 and moves the tutorial
		// on to CLOSE. Zero uses texts 12/13 and sends the tutorial back to STATUS_UP.
		if (respacket.inResult != 0) {
			UISoundManager.PlaySound(UISoundManager.SoundType.SatusUp);
			window.SetText(m_Mane.m_TextDict[10], m_Mane.m_TextDict[11]);
			if (m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.REFLECTION) {
				m_Mane.tutorialState = StatusWindowManager.TUTORIAL_STATE.CLOSE;
			}
		} else {
			window.SetText(m_Mane.m_TextDict[12], m_Mane.m_TextDict[13]);
			if (m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.REFLECTION) {
				m_Mane.tutorialState = StatusWindowManager.TUTORIAL_STATE.STATUS_UP;
			}
		}

		//蜍穂ｽ懷･醍ｴ・ｿ｡繧貞ｾ・ｩ・
		yield return new WaitWhile(() => okWindow.activeSelf);
		// Runs only after the window has deactivated itself; ChangeMain is left to the manager.
		DestroyImmediate(okWindow);
		m_Mane.ChangeMain();
	}





	#endregion


	#region onEvent
	/// <summary>
	/// Must be called before Start, because SetText, Init and GetStatusInfo read m_Mane.
	/// </summary>
	public void SetManager(StatusWindowManager in_WindowMane) {
		m_Mane = in_WindowMane;
	}

	/// <summary>
	/// Each click runs as a coroutine so that the status button path can wait for ApplyStatus.
	/// </summary>
	public override void OnChildClick(GameObject component) {
		StartCoroutine(ClickTask(component));
	}

	IEnumerator ClickTask(GameObject component)
	{
		// Dispatch compares the clicked object's name with four keys; names that match none are
		// ignored.
		string comName = component.name;
		if (comName == Module.gwn<string>(3204446889u)) {
			OnClickHelpBook();
		} else if (comName == Module.gwp<string>(2449372744u)) {
			ClickClose();
		} else if (comName == Module.gwp<string>(1957040224u)) {
			// In live mode ClickStatusButton returns null, so this yield only waits one frame.
			yield return ClickStatusButton();
		} else if (comName == Module.gwn<string>(1270452563u)) {
			ClickStatusUpButton();
		}
	}

	/// <summary>
	/// The back key behaves exactly like the close button.
	/// </summary>
	public override void OnBackKey()
	{
		ClickClose();
	}

	/// <summary>
	/// 閭ｽ蜉帙ｒ蜿門ｾ・忰縲∬｡ｨ遉ｺ縲√メ繧ｧ繝・け繧ｷ繝ｼ繝亥・髮・、画峩菫晏ｭ伜・逅・
	/// </summary>
	Coroutine ClickStatusButton() {
		// The same button applies the changes in simulate mode and opens the pet window in live
		// mode.
		if (m_isSimulate) {
			return StartCoroutine(ApplyStatus());
		} else {
			ClickPetButton();
			return null;
		}
	}

	/// <summary>
	/// 繝倥Ν繝励・繧ｿ繝ｳ謚倥ｊ譛峨・繧ｿ繝ｳ陦後↑縺｣縺溷・逅・
	/// </summary>
	void OnClickHelpBook()
	{
		// The panel is hidden while help is shown, and the help callback shows it again.
		if(helpBookElement != null)
		{
			gameObject.SetActive(false);
			HelpContentExec.Create((obj) =>{
				gameObject.SetActive(true);
			}, helpBookElement);
		}
	}
	
	/// <summary>
	/// 髢峨§繧九↓陦後↑縺｣縺溷・逅・
	/// Close邨先棡繧妥M縺ｨ縺励※騾壻ｿ｡(譚｡莉ｶ縺ｧ騾壻ｿ｡縺悟､牙喧)
	/// </summary>
	void ClickClose() {
		// Closing a simulation returns to the status-up view through ChangeStatusUp(true); closing
		// the live view closes the whole window set.
		if (m_isSimulate) {
			m_Mane.ChangeStatusUp(true);
		} else {
			m_Mane.CloseAll();
		}
	}
	
	/// <summary>
	/// 閭ｽ蜉帷､ｺ譌･繝懊ち繝ｳ
	/// </summary>
	void ClickStatusUpButton() {

		//豕ｨ諢・転蜉帷焚蛟､蜀崎ｪｭ縺ｿ霎ｼ縺ｿ蠕後↓陦後≧縺九※縺上□縺輔＞
		//霆ｽ蜉・ｾ翫◆縺ｦ縺上ｋ縺九→豎ゅａ縺ｾ縺吶ｃ縺・■繧・□

		//閭ｽ蜉帙・閭ｽ蜉蜑企勁蜃ｦ逅・・螳溯｡鯉ｼ螳溯｡檎ｵ先棡縺梧価諠・皮ｵゆｺ?
		if(m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.STATUS_UP)
			m_Mane.tutorialState = StatusWindowManager.TUTORIAL_STATE.CONFIRMATION; 
		// The tutorial moves from STATUS_UP to CONFIRMATION before the switch, so the next view
		// sees the new state.
		m_Mane.ChangeStatusUp(false);
	}

	//謚倡｡ｮ隱阪・讀懈渊
	//---謚倡｡ｮ隱阪と閭ｽ蜉帷鰍謨ｴ蟷ｲ貂牙・逅・---


	/// <summary>
	/// 閭ｽ蜉幄ｪｿ謨ｴ閭ｽ蜉帙・繝懊ち繝ｳ髱槫ｺｦ
	/// </summary>
	void StatusUpButtonOff() {
		// Disabling the collider blocks clicks, and the grey tint on the named child sprite and on
		// the label shows that the button is disabled.
		m_StatusUpButton.GetComponent<BoxCollider>().enabled = false;
		Transform tsf = m_StatusUpButton.transform.Find(Module.gwn<string>(817468537u)); 
		GameObject statusUpButtonSprite = tsf.gameObject;
		statusUpButtonSprite.GetComponent<UISlicedSprite>().color = Color.gray;
		if (m_StatusUpButtonLabel != null) {
			m_StatusUpButtonLabel.color = Color.gray;
		}
	}

	/// <summary>
	/// Mirror of StatusUpButtonOff: it restores the collider and the white tint.
	/// </summary>
	void StatusUpButtonOn() {
		m_StatusUpButton.GetComponent<BoxCollider>().enabled = true;
		GameObject statusUpButtonSprite = m_StatusUpButton.transform.Find(Module.gwn<string>(817468537u)).gameObject;
		statusUpButtonSprite.GetComponent<UISlicedSprite>().color = Color.white;
		if (m_StatusUpButtonLabel != null) {
			m_StatusUpButtonLabel.color = Color.white;
		}
	}

	/// <summary>
	/// Zero disables the button and any other value, negative included, enables it. This path does
	/// not consult IsWvW.
	/// </summary>
	public void SetStatusPt(short in_Pt) {
		m_StatusPt = in_Pt;
		m_StatUpLabel.GetComponent<UILabel>().text = m_StatusPt.ToString();
		if (m_StatusPt == 0) {
			StatusUpButtonOff();
		} else {
			StatusUpButtonOn();
		}
	}
	

	//--------------------------繝壹ャ繝医・蜃ｦ逅・----------------------------

	//繝壹ャ繝医♀繧医・閭ｽ蜉帙・遖∵ュ蜃ｦ逅・
	//謚頑ア諠・庄譟･譟肴弍謚・涕菫ｮ豁｣蛟､縺ｯ逵・囓
	void IsPetButton() {
		//閭ｽ蜉帷ｽｮ謠幢ｼ・IthPlayerController縺ｮ陦吶ov蜑阪・辟｡蜉ｹ
		if (StatusWindowManager.Inst != null) {
			// Pet button state changes only when a manager instance exists outside WvW; otherwise
			// the button keeps whatever state it had.
			if (!StatusWindowManager.Inst.IsWvW) {
				//閧ｲ謌千判髱｢縺九ｉ縺ｧ縺ｯ辟｡蜉ｹ縺ｪ縺ｮ縺ｧ謇句ｺｷ縺堤噪縺ｸ
				if (StatusWindowManager.Inst.IsTakePet) {
					//譛画柑謇ｱ縺・
					m_PetButtonLabel.color = Color.white;
					m_PetButtonLabel.transform.parent.Find(Module.gwl<string>(1019747703u)).GetComponent<UISprite>().color = Color.white;
					m_PetButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
				} else {
					//辟｡蜉ｹ謇ｱ縺・
					m_PetButtonLabel.color = Color.gray;
					m_PetButtonLabel.transform.parent.Find(Module.gwo<string>(2850716531u)).GetComponent<UISprite>().color = Color.gray;
					m_PetButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// With no pet taken nothing happens and this panel stays visible.
	/// </summary>
	void ClickPetButton() {
		PetStatusWindow petStMenu = null;
		PetData? takingPet = StatusWindowManager.Inst.TakingPetData;
		if (takingPet.HasValue) {
			// petStMenu is captured by the callback and assigned from Create's return value; the
			// callback uses it only later, when a button is pressed.
			petStMenu = PetStatusWindow.Create((buttonName) => {
				if (buttonName == Module.gwm<string>(1400565852u)) {
					// The feed task runs on the manager, since this panel is deactivated once the
					// pet window opens.
					StatusWindowManager.Inst.StartCoroutine(ClickFeedButton(petStMenu));
				} else if (buttonName == Module.gwp<string>(1387309117u)) {
					//謌ｻ繧狗筏螟取凾縲∵桝蛟倶ｻ倥＆縺ｪ縺・
					PetStClickOK(petStMenu);
				} else if (buttonName == Module.gwn<string>(1388603369u)) {
					PetStClickCancel(petStMenu);
				}
			}, StatusWindowManager.Inst.TakingPetData.Value);
			petStMenu.ToFeedButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_FEED);
			petStMenu.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_OK);
			petStMenu.CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CANCEL);
			// This panel stays hidden until the pet window's OK or cancel callback runs.
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the panel again, removes the pet window and reloads the live status with Init(false).
	/// </summary>
	void PetStClickOK(PetStatusWindow petStMenu) {
		gameObject.SetActive(true);
		Destroy(petStMenu.gameObject);
		StartCoroutine(Init(false));
	}

	/// <summary>
	/// Cancel removes the pet window and closes the whole window set rather than returning to this
	/// panel.
	/// </summary>
	void PetStClickCancel(PetStatusWindow petStMenu) {
		petStMenu.gameObject.SetActive(true);
		Destroy(petStMenu.gameObject);
		m_Mane.CloseAll();
	}

	IEnumerator ClickFeedButton(PetStatusWindow petStMenu) {
		// The bag is refreshed first so the food check and the item list use current inventory.
		yield return StatusWindowManager.Inst.BagUpdateTask();
		PetFeedState result = ClickPetFeedButtonResult();
		if (result == PetFeedState.OK) {
			// The pet window is hidden while the food chooser is open. Any result other than
			// Cancel reinitialises it with the current pet data.
			var itemList = CreatePetFoodItemList(StatusWindowManager.Inst.TakingPetData.Value);
			PetFoodChooseMenu menu = null;
			menu = PetFoodChooseMenu.Create((res) => {
				Destroy(menu.gameObject);
				petStMenu.gameObject.SetActive(true);
				if (res != GameConstants.WindowResult.Cancel) {
					//謌仙粥譎薙・譖ｴ譁ｰ蜃ｦ逅・′蠢・ｦ・
					petStMenu.Init(StatusWindowManager.Inst.TakingPetData.Value);
				}
			}, itemList, StatusWindowManager.Inst.TakingPetData.Value);
			petStMenu.gameObject.SetActive(false);
			yield break;
		}
		// On failure the pet model is hidden under the OK dialog and restored afterwards only in
		// Preview mode.
		petStMenu.ModelEnable = false;
		string failTitle = StringTable.GetStringTable(StringTable.TableData.PET_FEED);
		string failText = "";
		if (result == PetFeedState.MaxLv) {
			failText = StringTable.GetStringTable(StringTable.TableData.PET_FEED_MAX_LEVEL);
		} else if (result == PetFeedState.NoFeedItem) {
			failText = StringTable.GetStringTable(StringTable.TableData.PET_FEED_NO_ITEM);
		}
		OkWindowExec.Create((x) => {
			if (petStMenu.WindowMode == PetManageWindow.WindowMode.Preview) {
				petStMenu.ModelEnable = true;
			}
		}, failTitle, failText);
	}
	/// <summary>
	/// Returns OK when the pet's table entry is missing. For example, max_lv 20 with st_lv 20 gives
	/// MaxLv, and st_lv 5 with no matching bag items gives NoFeedItem.
	/// </summary>
	PetFeedState ClickPetFeedButtonResult() {
		int itemLvLimit = 0;
		PetsElement petEle = GlobalResources.GLOBAL_RESOURCES.petsData.find(StatusWindowManager.Inst.TakingPetData.Value.pet_no);

		if (petEle != null) {
			itemLvLimit = petEle.max_lv;
			if (itemLvLimit > StatusWindowManager.Inst.TakingPetData.Value.st_lv) {
				var itemList = CreatePetFoodItemList(StatusWindowManager.Inst.TakingPetData.Value);
				if (itemList.Count == 0) {
					//謚倡､ｺ縺ｧ縺阪ｋ蟇ｾ雎｡縺ｯ縺ｪ縺・
					return PetFeedState.NoFeedItem;
				}
			} else {
				return PetFeedState.MaxLv;
			}
		}
		return PetFeedState.OK;
	}
	/// <summary>
	/// Keeps each bag entry whose itemNo is in the pet's usable food list, in bag order; two bag
	/// entries holding the same item both appear.
	/// </summary>
	List<InventoryListResponsePacket.Bag> CreatePetFoodItemList(PetData pet) {
		List<InventoryListResponsePacket.Bag> ret = new List<InventoryListResponsePacket.Bag>();
		List<InventoryListResponsePacket.Bag> bagList = StatusWindowManager.Inst.ItemList;
		List<int> petUseFoodList = new List<int>();
		petUseFoodList = GlobalResources.GLOBAL_RESOURCES.petFoodItemData.GetUseFoodList(pet.pet_no);
		foreach (InventoryListResponsePacket.Bag item in bagList) {
			if (petUseFoodList.Contains(item.itemNo)) {
				ret.Add(item);
			}
		}
		return ret;
	}
	
	enum PetFeedState {
		OK = 0,     
		MaxLv = 1,          
		NoFeedItem = 2,         
	}

	public struct StatusValue {
		public short STR;
		public short INT;
		public short VIT;
		public short MEN;
		public short DEX;
	}

	#region 菴馴ｨ鬥ｴ譟･襍ｰ譟ｻ縺ｮ蜈･蜉帙き繝ｼ繧ｽ繝ｫ遘ｻ蜍暮未騾｣
	//==========菴馴ｨ鬥ｴ譟･縺ｮ蜈･蜉帙き繝ｼ繧ｽ繝ｫ遘ｻ蜍輔→譁・ｭ怜喧縺台ｻ倥″雋ｬ蜍吶＜EO==========//

	/// <summary>
	/// 逕ｻ髱｢謚倥ｊ譛峨・繧ｿ繝ｳ縺九ｉ縺ｮ蜈･蜉帙き繝ｼ繧ｽ繝ｫ遘ｻ蜍包ｼ剃ｸ企國
	/// </summary>
	/// <returns></returns>
	private UIFocusableComponent SetFocus()
	{
		// Focus covers the three buttons from GetFocusObjList and accepts all keys.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.ALL_KEY,
			this.gameObject
			);
		

		//荳企國
		m_FocusCom.disableDefaultMove = true;
		// Default movement is turned off, so navigation follows only these three explicit link
		// elements, each giving a button followed by four neighbours.
		m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
					m_StatusUpButton,
					m_CloseButtonLabel.transform.parent.gameObject,
					m_CloseButtonLabel.transform.parent.gameObject,
					null,
					null
				)
			);

		//蜿ｳ
		m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
					m_CloseButtonLabel.transform.parent.gameObject,
					m_StatusUpButton,
					m_StatusUpButton,
					m_PetButtonLabel.transform.parent.gameObject,
					m_PetButtonLabel.transform.parent.gameObject
				)
			);

		//蟾ｦ
		m_FocusCom.AddItemLinkElem(
			new UIFocusableItemLinkElem(
					m_PetButtonLabel.transform.parent.gameObject,
					m_StatusUpButton,
					m_StatusUpButton,
					m_CloseButtonLabel.transform.parent.gameObject,
					m_CloseButtonLabel.transform.parent.gameObject
				)
			);
		return m_FocusCom;
	}

	/// <summary>
	/// 蜈･蜉帙Μ繧ｹ繝医・菴懈・
	/// </summary>
	/// <returns></returns>
	private List<GameObject> GetFocusObjList()
	{
		// The order is status-up, close, then pet/apply; both SetFocus and Init use this list.
		List<GameObject> objList = new List<GameObject>();

		objList.Add(m_StatusUpButton);
		objList.Add(m_CloseButtonLabel.transform.parent.gameObject);
		objList.Add(m_PetButtonLabel.transform.parent.gameObject);

		return objList;
	}

	/// <summary>
	/// 謖・､ｺ蜃ｦ逅・凾縺ｮ謌ｦ蛻･蜃ｦ逅・
	/// </summary>
	/// <param name="state"></param>
	/// <param name="isSimulate"></param>
	void TutorialGuideFingerSetting(StatusWindowManager.TUTORIAL_STATE state, bool isSimulate)
	{
		// Picks a target from the tutorial state and mode: STATUS_UP in live mode points at
		// status-up, REFLECTION in simulate mode at the apply button, and CLOSE in live mode at
		// close. CONFIRMATION leaves the finger untouched, and any other pairing hides it.
		GameObject showObj = null;

		switch(state)
		{
			case StatusWindowManager.TUTORIAL_STATE.STATUS_UP:
				if(!isSimulate){
					showObj = m_StatusUpButton;
				}
				break;
			case StatusWindowManager.TUTORIAL_STATE.CONFIRMATION:
				return;
			case StatusWindowManager.TUTORIAL_STATE.REFLECTION:
				if(isSimulate){
					showObj = m_PetButtonLabel.transform.parent.gameObject;
				}
				break;
			case StatusWindowManager.TUTORIAL_STATE.CLOSE:
				if(!isSimulate){
					showObj = m_CloseButtonLabel.transform.parent.gameObject;
				}
				break;
		}

		if(showObj){
			if(guideFingerObj){
				// 謖・､ｺ譁ｹ蜷醍岼縺ｮ菴咲ｽｮ
				guideFingerObj.transform.SetParent(showObj.transform, true);
				guideFingerObj.transform.localPosition = new Vector3(120.0f, -48.0f, -100.0f);
				guideFingerObj.transform.SetParent(this.transform, true);
				guideFingerObj.SetActive(true);
			}else{
				// The first use creates the finger at the same offset relative to the target and
				// places it under this panel.
				guideFingerObj = TutorialGuideCreate.CreateTapGuide(new Vector3(120.0f, -48.0f, -100.0f), 1.0f, 0.8f, 0.0f, null, showObj);
				guideFingerObj.transform.SetParent(this.transform, true);
			}
		}else if(guideFingerObj){
			guideFingerObj.SetActive(false);
		}
	}
	#endregion
	#endregion
}
