/*
 * Draws a floating display over a field character: an HP gauge, a name label and an icon
 * controller. Each frame they are positioned by projecting a point above the character into
 * UI-root coordinates. CreateLifeBarPanel clones shared, inactive templates and wires the panel to
 * its owner and icon controller. The caller sets gauge type, reincarnation flag and anchor before
 * Init builds the gauge and label under the icon controller. The local player and any type other
 * than OtherPlayer go through UpdateDisp and SetStatus; other players go through OpcUpdateDisp and
 * OpcNameSetStatus, which decide visibility and pick a name-prefix mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LifeBarPanel : MonoBehaviour
{
	/// <summary>
	/// Sprite name of the gauge body. It is also the key into the shared gauge-template cache, and
	/// ChangebarSprite overwrites it so that a repeated request for the same sprite is skipped.
	/// </summary>
	private string lifeBarBodySpriteName = Module.gwl<string>(22511352u);
	private string lifeBarBgSpriteName = Module.gwm<string>(3686225941u);
	/// <summary>
	/// The two gauge sprite names that LifeBarColorChange chooses between; neither is reassigned.
	/// </summary>
	private readonly string RedBarSpriteName = Module.gwl<string>(4006365001u);
	private readonly string GreenBarSpriteName = Module.gwm<string>(2187324470u);
	
	/// <summary>
	/// Name last written into the label; compared with the owner's current name to decide when the
	/// label must be rebuilt.
	/// </summary>
	private string playerName = string.Empty;
	private string guildName = string.Empty;
	/// <summary>
	/// Cleared through SetOptionEnable. It masks the gauge, name label and general icon, and can
	/// only hide them, never show them.
	/// </summary>
	private bool optionEnable = true;
	
	private UIAnchor m_name_label_anchor;
	
	private UIAtlas atlas;
	
	/// <summary>
	/// Raw value cast to LifeBarHPGaugeType in CreateLifeBarGauge; the gauge is built once, so the
	/// value must be set before Init.
	/// </summary>
	private byte m_gauge_type;
	
	private LifeBarHPGauge m_gauge;
	
	private UIPanel m_gaugeUIPanel;
	
	private LifeBarIconCtrl iconCtrl;
	
	private UIPanel iconCtrlUIPanel;
	
	private UISprite generalIcon;
	
	private UILabel nameLabel;
	
	private const string guildNameColor = "[4CCCFF]";
	private const string mobTargetColor = "[FF5555]";
	/// <summary>
	/// Width of the default gauge body. The same 76 appears as a literal in SetStatus and
	/// OpcNameSetStatus when placing the general icon, so changing this constant alone won't move
	/// the icon.
	/// </summary>
	private const int lifeBarW = 76;
	private const int lifeBarH = 8;
	private const int lifeBarFrameW = 80;
	private const int lifeBarFrameH = 10;
	private const int Large_lifeBarFrameW = 160;
	private const int Large_lifeBarW = 160;
	
	/// <summary>
	/// Sizes for gauge creation: default body and frame for plain gauges and for the cached
	/// template, and the Large pair for kThreefoldDouble, where body and frame share width 160.
	/// </summary>
	private static readonly Vector2 defaultLifebarSize = new Vector2(76f, 8f);
	
	private static readonly Vector2 defaultLifeFrameSize = new Vector2(80f, 10f);
	
	private static readonly Vector2 LargeLifebarSize = new Vector2(160f, 8f);
	
	private static readonly Vector2 LargeLifeFrameSize = new Vector2(160f, 10f);
	
	private bool m_iconEnable = true;
	
	public bool enable;
	
	/// <summary>
	/// Rewritten each frame by SetStatus or OpcNameSetStatus: true when the projected point is in
	/// front of the camera and inside the UI root rectangle.
	/// </summary>
	private bool isOnScreen;
	
	private bool is_camera_man;
	
	/// <summary>
	/// Name prefix last applied by a mode setter. Per-frame code compares it with a mode's string
	/// and calls that setter only when they differ, so the label is not rebuilt every frame.
	/// </summary>
	private string numColor = string.Empty;
	
	/// <summary>
	/// Has two roles: smoothing divisor for the local player's panel position in SetStatus, and
	/// vertical offset and depth of the name label.
	/// </summary>
	private const float posMovePar = 10f;
	
	private FieldPlayerController parentCtrl;
	
	private List<UISprite> statusSprites = new List<UISprite>();
	
	private const float HP_BAR_SHOW_TIME = 5f;
	
	/// <summary>
	/// Time.time until which UpdateDisp shows the bar even when isInViewDist is false.
	/// </summary>
	private float hpBarShowEndTime;
	
	/// <summary>
	/// Not assigned in this class; UpdateDisp reads it as one of the conditions for showing the
	/// bar.
	/// </summary>
	public bool isInViewDist;
	
	private Transform playerTr;
	
	/// <summary>
	/// Prefix placed before the player name in the label; Init and NameUpdate reselect it from the
	/// event-staff type or the reincarnation flag.
	/// </summary>
	private string special_text = Module.gwp<string>(4065301959u);
	
	private string special_color = Module.gwm<string>(864351780u);
	
	private bool m_is_reincarnation_mob;
	
	/// <summary>
	/// Visibility decided by OpcNameSetStatus for other players; OpcUpdateDisp applies it to the
	/// name label, status effects, leader mark and icons.
	/// </summary>
	private bool opcVisible;
	/// <summary>
	/// Set by the PvP, GvG, siege and official PvP name setters. While it is true, the normal-mode
	/// branch in SetStatus calls SetNormalMode. Update clears it whenever
	/// UserRaidMapController.instance exists.
	/// </summary>
	public bool pvFlag;
	
	private UISprite leaderMark;
	
	/// <summary>
	/// Static templates shared by every panel: built once, kept inactive and cloned for each new
	/// panel.
	/// </summary>
	private static UILabel originNameLabel;
	
	private static GameObject originLifeBarPanel;
	
	private static GameObject originIconCrtlPanel;
	
	private static int? _layerId;
	
	/// <summary>
	/// Shared cache of gauge template objects keyed by body sprite name. An entry whose object was
	/// destroyed fails Unity's null check and is rebuilt.
	/// </summary>
	private static CompactDictionary<string, GameObject> lifeBarGameObjectDictionary = new CompactDictionary<string, GameObject>();
	
	public GameObject IconCtrlObj
	{
		get
		{
			// Unity object truthiness, so a destroyed controller also yields null here.
			if (iconCtrl)
			{
				return iconCtrl.gameObject;
			}
			return null;
		}
	}
	
	private static int layerId
	{
		get
		{
			// Resolved by layer name on first access only; later reads reuse the cached index.
			if (!_layerId.HasValue)
			{
				_layerId = LayerMask.NameToLayer(Module.gwp<string>(3759438172u));
			}
			return _layerId.Value;
		}
	}
	
	/// <summary>
	/// Together with is_reincarnation_mob and name_label_anchor, this write-only value must be set
	/// between CreateLifeBarPanel and Init, because Init reads all three.
	/// </summary>
	public byte gauge_type
	{
		set
		{
			m_gauge_type = value;
		}
	}
	
	public bool is_reincarnation_mob
	{
		set
		{
			m_is_reincarnation_mob = value;
		}
	}
	
	public UIAnchor name_label_anchor
	{
		set
		{
			m_name_label_anchor = value;
		}
	}
	
	public void SetOptionEnable(bool flag)
	{
		optionEnable = flag;
	}
	
	public bool IconEnable
	{
		set
		{
			m_iconEnable = value;
		}
	}
	
	public void SetCameraManMode(bool flag)
	{
		is_camera_man = flag;
	}
	
	/// <summary>
	/// Opens a 5 second window, the same length as HP_BAR_SHOW_TIME. Called at Time.time 12.0, the
	/// bar may show until 17.0 even outside view distance, provided it is on screen.
	/// </summary>
	public void SetHpBarShowStartTime()
	{
		hpBarShowEndTime = Time.time + 5f;
	}
	
	/// <summary>
	/// Builds both templates on the first call, then instantiates one clone of each. The icon
	/// controller clone is left unparented; Init attaches it to the anchor. The panel clone is
	/// parented to the owner, whose name later labels the gauge and icons.
	/// </summary>
	public static LifeBarPanel CreateLifeBarPanel(FieldPlayerController parent)
	{
		if (!originLifeBarPanel)
		{
			originLifeBarPanel = new GameObject(Module.gwp<string>(1291164231u));
			LifeBarPanel lifeBarPanel = originLifeBarPanel.AddComponent<LifeBarPanel>();
			// The template's component is disabled and its object deactivated so the template
			// never runs its own Update; clones are re-enabled below.
			lifeBarPanel.enable = false;
			originLifeBarPanel.SetActive(false);
		}
		if (!originIconCrtlPanel)
		{
			originIconCrtlPanel = new GameObject(Module.gwo<string>(648389662u));
			originIconCrtlPanel.layer = layerId;
			LifeBarIconCtrl iconCtrlTemplate = originIconCrtlPanel.AddComponent<LifeBarIconCtrl>();
			originIconCrtlPanel.AddComponent<UIPanel>();
			iconCtrlTemplate.enabled = false;
			originIconCrtlPanel.SetActive(false);
		}
		GameObject iconCtrlObj = UnityEngine.Object.Instantiate<GameObject>(originIconCrtlPanel);
		LifeBarIconCtrl newIconCtrl = iconCtrlObj.GetComponent<LifeBarIconCtrl>();
		newIconCtrl.enabled = true;
		iconCtrlObj.SetActive(true);
		GameObject panelObject = UnityEngine.Object.Instantiate<GameObject>(originLifeBarPanel);
		panelObject.transform.SetParent(parent.transform, false);
		LifeBarPanel newPanel = panelObject.GetComponent<LifeBarPanel>();
		newPanel.enabled = true;
		newPanel.iconCtrl = newIconCtrl;
		newPanel.iconCtrlUIPanel = newIconCtrl.GetComponent<UIPanel>();
		newPanel.parentCtrl = parent;
		panelObject.SetActive(true);
		return newPanel;
	}
	
	/// <summary>
	/// Must follow CreateLifeBarPanel, which supplies parentCtrl and iconCtrl. The gauge is created
	/// first because iconCtrl.Init takes its base_depth, and the label must exist before
	/// iconCtrl.Init receives it. It ends with an unsmoothed SetStatus (divisor -1 becomes 1) so
	/// the panel starts in place, then picks the bar colour.
	/// </summary>
	public void Init()
	{
		// Falls back to the shared bottom-left anchor when no anchor was supplied.
		if (m_name_label_anchor == null)
		{
			m_name_label_anchor = GameSystemBase.AnchorBottomLeft;
		}
		atlas = AtlasResources.inst.main_atlas1;
		CreateLifeBarGauge();
		if (parentCtrl.guildName != string.Empty)
		{
			guildName = parentCtrl.guildName;
		}
		CreateNameLabel();
		playerName = parentCtrl.fieldPlayer.playerName;
		// Event staff take their text from the global table, or a fallback, plus a special colour;
		// reincarnation mobs and everyone else get fixed prefixes.
		if (parentCtrl.EventstaffType > 0)
		{
			AddSpecialTextInfo addSpecialTextInfo = GlobalResources.GLOBAL_RESOURCES.addSpecialTextToName.Find(parentCtrl.EventstaffType);
			if (addSpecialTextInfo != null)
			{
				special_text = addSpecialTextInfo.add_text;
			}
			else
			{
				special_text = Module.gwo<string>(1619845056u);
			}
			special_color = Module.gwp<string>(1163866157u);
		}
		else if (m_is_reincarnation_mob)
		{
			special_text = Module.gwp<string>(1163866157u);
		}
		else
		{
			special_text = Module.gwo<string>(2799355442u);
		}
		iconCtrl.transform.SetParent(m_name_label_anchor.transform, false);
		iconCtrl.Init(parentCtrl, gameObject, atlas, m_gauge.base_depth, nameLabel);
		iconCtrl.SetNameSizeRatio(parentCtrl.fieldPlayer.playerName);
		if (parentCtrl.isMob)
		{
			iconCtrl.AddTypeIcon(parentCtrl);
			iconCtrl.AddElementIcon(parentCtrl);
		}
		// For the local player these two icon updates run only once logged in; every other type
		// always gets them.
		if (parentCtrl.fieldPlayer.playerType != GameConstants.PlayerType.MyPlayer || (NetManager.inst != null && NetManager.inst.isLogin))
		{
			iconCtrl.Ev201509RewardIconUpdate(parentCtrl);
			iconCtrl.PvPIconUpdate(parentCtrl);
		}
		iconCtrl.SiegeIconUpdate(parentCtrl);
		iconCtrl.TeamDeathMatchIconUpdate(parentCtrl);
		iconCtrl.WvWForceIconUpdate(parentCtrl);
		iconCtrl.UpdateNicoEventIcon(parentCtrl);
		playerTr = PlayerController.inst.transform;
		SetStatus(CalcGetPosDrawLifeBar(), parentCtrl.stHpRate, -1f);
		LifeBarColorChange();
	}
	
	/// <summary>
	/// Chooses one of three gauge builds from m_gauge_type. Each is parented under the icon
	/// controller and named after the panel's parent, and each keeps the gauge's UIPanel so
	/// SetAutoEnable can fade it.
	/// </summary>
	private void CreateLifeBarGauge()
	{
		LifeBarHPGaugeType lifeBarHPGaugeType = (LifeBarHPGaugeType)m_gauge_type;
		// kTwofold builds a fresh multi-bar gauge every time, with two colour pairs and a 228x8
		// size; it bypasses the template cache.
		if (lifeBarHPGaugeType == LifeBarHPGaugeType.kTwofold)
		{
			LifeBarHPGaugeMultiBar lifeBarHPGaugeMultiBar = new LifeBarHPGaugeMultiBar();
			LifeBarHPGaugeMultiBarDesc lifeBarHPGaugeMultiBarDesc = new LifeBarHPGaugeMultiBarDesc();
			lifeBarHPGaugeMultiBarDesc.gauge_colors = new LifeBarHPGaugeMultiBarDesc.DoubleColor[]
			{
				new LifeBarHPGaugeMultiBarDesc.DoubleColor
				{
					color1 = new Color(0.5f, 1f, 0f),
					color2 = new Color(1f, 1f, 0f)
				},
				new LifeBarHPGaugeMultiBarDesc.DoubleColor
				{
					color1 = new Color(1f, 0.5f, 0f),
					color2 = new Color(1f, 0f, 0f)
				}
			};
			lifeBarHPGaugeMultiBarDesc.gauge_size = new Vector2(228f, 8f);
			lifeBarHPGaugeMultiBarDesc.name = base.gameObject.transform.parent.name;
			lifeBarHPGaugeMultiBar.CreateGauge(lifeBarHPGaugeMultiBarDesc, this.iconCtrl.transform);
			this.m_gauge = lifeBarHPGaugeMultiBar;
			this.m_gaugeUIPanel = this.m_gauge.gameObject.GetComponent<UIPanel>();
			return;
		}
		// kThreefoldDouble reuses the default-sized cached template but instantiates it at the
		// large 160-wide sizes.
		if (lifeBarHPGaugeType == LifeBarHPGaugeType.kThreefoldDouble)
		{
			GameObject threefoldGaugeTemplate = null;
			if (!LifeBarPanel.lifeBarGameObjectDictionary.TryGetValue(this.lifeBarBodySpriteName, out threefoldGaugeTemplate) || !threefoldGaugeTemplate)
			{
				threefoldGaugeTemplate = LifeBarHPGaugeDefault.CreateGauge(this.lifeBarBodySpriteName, LifeBarPanel.defaultLifebarSize, LifeBarPanel.defaultLifeFrameSize, this.lifeBarBodySpriteName);
				LifeBarPanel.lifeBarGameObjectDictionary[this.lifeBarBodySpriteName] = threefoldGaugeTemplate;
			}
			LifeBarHPGaugeDefault lifeBarHPGaugeDefault = new LifeBarHPGaugeDefault();
			lifeBarHPGaugeDefault.CreateGauge(threefoldGaugeTemplate, this.iconCtrl.transform, LifeBarPanel.LargeLifebarSize, LifeBarPanel.LargeLifeFrameSize, base.gameObject.transform.parent.name);
			this.m_gauge = lifeBarHPGaugeDefault;
			this.m_gaugeUIPanel = this.m_gauge.gameObject.GetComponent<UIPanel>();
			return;
		}
		// Any other type value: cached template at default sizes.
		GameObject gaugeTemplate = null;
		if (!LifeBarPanel.lifeBarGameObjectDictionary.TryGetValue(this.lifeBarBodySpriteName, out gaugeTemplate) || !gaugeTemplate)
		{
			gaugeTemplate = LifeBarHPGaugeDefault.CreateGauge(this.lifeBarBodySpriteName, LifeBarPanel.defaultLifebarSize, LifeBarPanel.defaultLifeFrameSize, this.lifeBarBodySpriteName);
			LifeBarPanel.lifeBarGameObjectDictionary[this.lifeBarBodySpriteName] = gaugeTemplate;
		}
		LifeBarHPGaugeDefault lifeBarHPGaugeDefault2 = new LifeBarHPGaugeDefault();
		lifeBarHPGaugeDefault2.CreateGauge(gaugeTemplate, this.iconCtrl.transform, LifeBarPanel.defaultLifebarSize, LifeBarPanel.defaultLifeFrameSize, base.gameObject.transform.parent.name);
		this.m_gauge = lifeBarHPGaugeDefault2;
		this.m_gaugeUIPanel = this.m_gauge.gameObject.GetComponent<UIPanel>();
	}
	
	/// <summary>
	/// The first call builds the shared hidden label template: shadowed, pivoted at the bottom,
	/// scale 20 and raised by half its height (y = 10). Each panel then clones it under the icon
	/// controller.
	/// </summary>
	private void CreateNameLabel()
	{
		if (originNameLabel == null)
		{
			originNameLabel = UIUtil.CreateTextLabel(null);
			originNameLabel.gameObject.layer = layerId;
			originNameLabel.transform.localScale = new Vector3(20f, 20f, 1f);
			originNameLabel.effectStyle = UILabel.Effect.Shadow;
			originNameLabel.effectColor = new Color(0.3f, 0.3f, 0.3f, 1f);
			originNameLabel.pivot = UIWidget.Pivot.Bottom;
			Transform labelTransform = originNameLabel.transform;
			Vector3 localScale = originNameLabel.transform.localScale;
			labelTransform.localPosition = new Vector3(0f, localScale.y / 2f, 0f);
			originNameLabel.gameObject.SetActive(false);
		}
		GameObject nameLabelObj = UnityEngine.Object.Instantiate<GameObject>(originNameLabel.gameObject);
		this.nameLabel = nameLabelObj.GetComponent<UILabel>();
		nameLabelObj.transform.SetParent(iconCtrl.transform, false);
		this.nameLabel.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// World point above the character: tall scaled by 1 + ScaleAdd. For example, tall 2.0 with
	/// ScaleAdd 0.5 gives a point 3.0 units above the owner's position.
	/// </summary>
	private Vector3 CalcGetPosDrawLifeBar()
	{
		float tall = parentCtrl.fieldPlayer.tall * (1f + parentCtrl.fieldPlayer.FieldPlayerCtrl.ScaleAdd);
		return parentCtrl.gameObject.transform.position + new Vector3(0f, tall, 0f);
	}
	
	/// <summary>
	/// The icon controller sits under the anchor rather than under this object, so it and
	/// everything attached to it must be destroyed here, or they would outlive the panel.
	/// </summary>
	private void OnDestroy()
	{
		if (this.m_gauge != null)
		{
			this.m_gauge.DestroyGauge();
			this.m_gauge = null;
		}
		if (this.nameLabel != null)
		{
			UnityEngine.Object.Destroy(this.nameLabel.gameObject);
		}
		if (this.generalIcon != null)
		{
			UnityEngine.Object.Destroy(this.generalIcon.gameObject);
		}
		if (this.leaderMark != null)
		{
			UnityEngine.Object.Destroy(this.leaderMark.gameObject);
		}
		if (this.iconCtrl != null)
		{
			this.iconCtrl.ClearIcon();
			UnityEngine.Object.Destroy(this.iconCtrl.gameObject);
		}
		this.StatusEffectReset();
	}
	
	/// <summary>
	/// Recomputes guild name and prefix from the owner, rebuilds the label (guild-wrapped form when
	/// a guild name exists) and refreshes every icon. Call it after the owner's name, guild or
	/// event state changes.
	/// </summary>
	public void NameUpdate()
	{
		this.guildName = this.parentCtrl.guildName;
		if (this.parentCtrl.EventstaffType > 0)
		{
			AddSpecialTextInfo addSpecialTextInfo = GlobalResources.GLOBAL_RESOURCES.addSpecialTextToName.Find(this.parentCtrl.EventstaffType);
			string specialText;
			if (addSpecialTextInfo != null)
			{
				specialText = addSpecialTextInfo.add_text;
			}
			else
			{
				specialText = Module.gwo<string>(1619845056u);
			}
			this.special_text = specialText;
			this.special_color = Module.gwl<string>(1038299076u);
		}
		else if (this.m_is_reincarnation_mob)
		{
			this.special_text = Module.gwm<string>(471386986u);
		}
		else
		{
			this.special_text = Module.gwn<string>(2133328376u);
		}
		if (this.guildName == string.Empty)
		{
			this.nameLabel.text = this.special_text + this.playerName;
		}
		else
		{
			this.nameLabel.text = Module.gwn<string>(1370077484u) + this.guildName + Module.gwo<string>(516573397u) + this.special_text + this.playerName;
		}
		this.iconCtrl.SetNameSizeRatio(this.playerName);
		this.iconCtrl.SiegeIconUpdate(this.parentCtrl);
		this.iconCtrl.TeamDeathMatchIconUpdate(this.parentCtrl);
		this.iconCtrl.WvWForceIconUpdate(this.parentCtrl);
		this.iconCtrl.UpdateNicoEventIcon(this.parentCtrl);
		this.iconCtrl.Ev201509RewardIconUpdate(this.parentCtrl);
		this.iconCtrl.PvPIconUpdate(this.parentCtrl);
	}
	
	/// <summary>
	/// Passing true fades both the icon panel and the gauge panel to half alpha; false restores
	/// full alpha.
	/// </summary>
	public void SetAutoEnable(bool enable)
	{
		float alpha = enable ? 0.5f : 1f;
		if (this.iconCtrlUIPanel != null)
		{
			this.iconCtrlUIPanel.alpha = alpha;
		}
		if (this.m_gaugeUIPanel != null)
		{
			this.m_gaugeUIPanel.alpha = alpha;
		}
	}
	
	/// <summary>
	/// The local player is handled here; every other type is handled in LateUpdate, after all
	/// Update calls of the frame.
	/// </summary>
	private void Update()
	{
		if (pvFlag && UserRaidMapController.instance != null)
		{
			pvFlag = false;
		}
		if (parentCtrl.fieldPlayer.playerType == GameConstants.PlayerType.MyPlayer)
		{
			UpdateDisp();
		}
	}
	
	private void LateUpdate()
	{
		if (parentCtrl.fieldPlayer.playerType == GameConstants.PlayerType.OtherPlayer)
		{
			OpcUpdateDisp();
		}
		else if (parentCtrl.fieldPlayer.playerType != GameConstants.PlayerType.MyPlayer)
		{
			UpdateDisp();
		}
	}
	
	/// <summary>
	/// Sets enable from login, death, field setting, server event and fade state, then positions
	/// through SetStatus. Visibility also needs the point on screen plus one of three things: the
	/// local player, isInViewDist, or the show window. Camera-man mode hides it all.
	/// </summary>
	private void UpdateDisp()
	{
		bool visible = false;
		GameConstants.PlayerType type = parentCtrl.fieldPlayer.playerType;
		// -1 means no smoothing, since SetStatus turns it into 1; the local player uses posMovePar
		// so its panel eases toward the target.
		float spritePosMovePar = -1f;
		if (type == GameConstants.PlayerType.MyPlayer)
		{
			spritePosMovePar = posMovePar;
			iconCtrl.SetEnableOption(m_iconEnable, LifeBarIconCtrl.IconType.WVW | LifeBarIconCtrl.IconType.NICO_EVENT);
		}
		if (!NetManager.inst.isLogin || parentCtrl.isDead || SceneManager.currentField == null || !SceneManager.currentField.disp_bar_info)
		{
			enable = false;
		}
		else if (NetManager.inst.isEventing)
		{
			enable = false;
		}
		else if (FadeView.inst != null && FadeView.inst.IsFading)
		{
			enable = false;
		}
		else
		{
			enable = true;
		}
		if (enable)
		{
			SetStatus(CalcGetPosDrawLifeBar(), parentCtrl.stHpRate, spritePosMovePar);
			if (isOnScreen && (type == GameConstants.PlayerType.MyPlayer || isInViewDist || Time.time < hpBarShowEndTime))
			{
				visible = !is_camera_man;
			}
		}
		// optionEnable masks only gauge, name label and general icon; the icon controller, status
		// effects and leader mark follow visible alone.
		m_gauge.visible = visible && optionEnable;
		iconCtrl.SetAllEnable(visible);
		nameLabel.enabled = visible && optionEnable;
		if (generalIcon != null)
		{
			generalIcon.enabled = visible && optionEnable;
		}
		StatusEffectSetActive(visible);
		if (leaderMark != null)
		{
			leaderMark.gameObject.SetActive(visible);
		}
	}
	
	/// <summary>
	/// Other-player path: similar enable checks plus render, hide and death state. When enabled, it
	/// works out which HP rate to show and whether the gauge is allowed, then hands placement and
	/// name mode to OpcNameSetStatus.
	/// </summary>
	private void OpcUpdateDisp()
	{
		bool partyFlag = false;
		float hpRate = 0f;
		bool isLifeDisp = false;
		if (!NetManager.inst.isLogin)
		{
			enable = false;
		}
		else if (FadeView.inst != null && FadeView.inst.IsFading)
		{
			enable = false;
		}
		else if (SceneManager.currentField == null || !SceneManager.currentField.disp_bar_info)
		{
			enable = false;
		}
		else if (!parentCtrl.isRendering || parentCtrl.isHiding || parentCtrl.isDead)
		{
			enable = false;
		}
		else
		{
			enable = true;
		}
		if (enable)
		{
			PartyManager partyManager = PartyManager.inst;
			PartyMemberInfo[] members = partyManager.memberInfoS;
			// No break, so if several entries match the playerNo, the last one wins. The party
			// hpRate is used as stored, while the sources below scale stHpRate by 0.01 (80 becomes
			// 0.8).
			for (int i = 0; i < members.Length; i++)
			{
				PartyMemberInfo member = members[i];
				if (member.playerNo == parentCtrl.fieldPlayer.playerNo)
				{
					hpRate = member.hpRate;
					partyFlag = true;
				}
			}
			// In a non-practice, non-ranking PvP room whose rule isn't
			// OFFICIAL_NON_2P_SUPERIORITY, teammates are treated like party members.
			if (PvController.m_inst != null && pvFlag)
			{
				PvpRoomDetailInfo roomInfo = PvController.m_inst.GetMyPvpRoomDetailInfo();
				if (roomInfo.roomMode != PvpRoomMode.Practice && PvController.m_inst.GetRoomRule() != FieldVsRule.OFFICIAL_NON_2P_SUPERIORITY && !PvController.m_inst.GetRoomRule().IsRankingRule() && parentCtrl.fieldPlayer.teamType == PlayerController.inst.fieldPlayer.teamType)
				{
					partyFlag = true;
					hpRate = parentCtrl.stHpRate * 0.01f;
				}
			}
			// Event staff show HP only when the map state allows it; otherwise the rate is forced
			// to zero, and the branches below are skipped for staff.
			if (parentCtrl.EventstaffType != 0)
			{
				if (NetManager.inst.mapSpcState.show_staff_hitpoint)
				{
					isLifeDisp = true;
					hpRate = parentCtrl.stHpRate * 0.01f;
				}
				else
				{
					hpRate = 0f;
				}
			}
			else if (FieldPlayerManager.inst.nameDispKind == 3)
			{
				// nameDispKind 3 turns HP display on for every non-staff player.
				isLifeDisp = true;
				hpRate = parentCtrl.stHpRate * 0.01f;
			}
			else if (NicoEventMenuManager.m_instance != null && !partyFlag)
			{
				// During a Nico event, non-party players show HP as well.
				isLifeDisp = true;
				hpRate = parentCtrl.stHpRate * 0.01f;
			}
			OpcNameSetStatus(CalcGetPosDrawLifeBar(), partyFlag, hpRate, isLifeDisp);
		}
		else
		{
			// When disabled, the gauge is hidden and opcVisible cleared, so the masks below hide
			// the rest.
			opcVisible = false;
			m_gauge.visible = false;
		}
		nameLabel.gameObject.SetActive(opcVisible && optionEnable && !is_camera_man);
		StatusEffectSetActive(opcVisible);
		if (leaderMark != null)
		{
			leaderMark.gameObject.SetActive(opcVisible);
		}
		if (generalIcon != null)
		{
			generalIcon.enabled = opcVisible;
		}
		// Per-icon predicate: NICO_EVENT icons follow isOnScreen, all others follow opcVisible.
		iconCtrl.SetAllEnable(new Func<LifeBarIconCtrl.LifeBarIcon, bool>(OpcIconSetiing));
	}
	
	private bool OpcIconSetiing(LifeBarIconCtrl.LifeBarIcon icon)
	{
		if (icon.Type == LifeBarIconCtrl.IconType.NICO_EVENT)
		{
			return isOnScreen;
		}
		return opcVisible;
	}
	
	/// <summary>
	/// Projects pos into UI-root space, eases the icon controller toward it, updates the gauge and
	/// children, then reconciles the name label. hpRate is a percentage: 50 gives a gauge rate of
	/// 0.5.
	/// </summary>
	private void SetStatus(Vector3 pos, int hpRate, float spritePosMovePar)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return;
		}
		Vector3 screenPos = cam.WorldToScreenPoint(pos);
		Vector3 uiPos = GameSystemBase.GetPositionOnUIRoot(screenPos);
		// On screen means in front of the camera (z > 0) and inside [0, width) x [0, height) of
		// the UI root.
		if (0f < screenPos.z && 0f <= uiPos.x && uiPos.x < GameSystemBase.UIRootWidth && 0f <= uiPos.y && uiPos.y < GameSystemBase.UIRootHeight)
		{
			isOnScreen = true;
		}
		else
		{
			isOnScreen = false;
		}
		if (spritePosMovePar <= 0f)
		{
			spritePosMovePar = 1f;
		}
		// Moves 1/spritePosMovePar of the remaining gap per call. With divisor 10 and a gap of 50,
		// the controller moves 5 this frame and 4.5 the next; with divisor 1 it jumps straight to
		// the target.
		Vector3 delta = (uiPos - iconCtrl.transform.localPosition) / spritePosMovePar;
		iconCtrl.transform.localPosition = iconCtrl.transform.localPosition + delta;
		uiPos += delta;
		iconCtrl.UpdatePosition(playerName, guildName);
		float rate = hpRate / 100f;
		m_gauge.SetGaugeRate(rate);
		// Width the fill would occupy, kept above zero. Example: hpRate 50 gives 38, so the
		// general icon's x is uiPos.x - 19.
		float gaugeWidth = 76f * rate;
		if (gaugeWidth <= 0f)
		{
			gaugeWidth = 0.0001f;
		}
		if (generalIcon != null)
		{
			Vector3 iconPos = Vector3.zero;
			iconPos.x = uiPos.x - (76f - gaugeWidth) / 2f;
			iconPos.y += 60f;
			iconPos.z = 1f;
			generalIcon.transform.localPosition = iconPos;
		}
		// The leader mark exists only while a PvP game is running and this player leads its team.
		if (PvController.m_inst != null && PvController.m_inst.IsGamePlaying() && PvController.m_inst.IsTeamLeader(parentCtrl.fieldPlayer.playerNo, parentCtrl.fieldPlayer.teamType))
		{
			if (leaderMark == null)
			{
				LeaderMarkCreate();
			}
		}
		else if (leaderMark != null)
		{
			// DestroyImmediate makes the reference compare equal to null at once, so the
			// positioning block below skips it in this same frame.
			UnityEngine.Object.DestroyImmediate(leaderMark.gameObject);
		}
		if (leaderMark != null)
		{
			Vector3 markPos = Vector3.zero;
			markPos.x -= 60f;
			markPos.y -= 5f;
			markPos.z = uiPos.z;
			leaderMark.transform.localPosition = markPos;
		}
		Vector3 labelPos = Vector3.zero;
		labelPos.y += posMovePar;
		labelPos.z = posMovePar;
		nameLabel.transform.localPosition = labelPos;
		// A mob's name is rebuilt: a level is added through a format string when a base level is
		// known, and the reincarnation prefix is added; player summons get neither. Text and
		// object name are rewritten only when the result changes.
		if (parentCtrl.isMob)
		{
			string mobName = parentCtrl.fieldPlayer.playerName;
			if (!parentCtrl.IsPlayerSummon)
			{
				if (parentCtrl.stBaseLevel.HasValue)
				{
					mobName = string.Format(Module.gwl<string>(713603699u), mobName, parentCtrl.stBaseLevel.Value);
				}
				if (m_is_reincarnation_mob)
				{
					mobName = special_text + mobName;
				}
			}
			if (playerName != mobName)
			{
				playerName = mobName;
				nameLabel.text = playerName;
				nameLabel.name = Module.gwp<string>(552665451u) + playerName + Module.gwm<string>(3151007964u);
			}
		}
		else if (nameLabel)
		{
			// Priority order: running PvP game, siege, WvW server, sport server, Nico event, then
			// normal. Each setter runs only when numColor differs from that branch's string.
			if (PvController.m_inst != null && PvController.m_inst.IsGamePlaying())
			{
				JudgPvPNameLabel(PvController.m_inst.GetRoomRule());
			}
			else if (TowerAttackController.m_inst != null)
			{
				if (numColor != Module.gwp<string>(1598872056u))
				{
					SetSiegeMode();
				}
			}
			else if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
			{
				if (numColor != Module.gwm<string>(471386986u))
				{
					SetWvWMode();
				}
			}
			else if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo))
			{
				if (numColor != Module.gwl<string>(1502454197u))
				{
					SetGvgMode();
				}
			}
			else if (NicoEventMenuManager.m_instance != null)
			{
				if (numColor != Module.gwm<string>(864351780u))
				{
					SetEventMode_20150327();
				}
			}
			else if (pvFlag || numColor == Module.gwp<string>(4065301959u) || playerName != parentCtrl.fieldPlayer.playerName)
			{
				SetNormalMode();
			}
		}
		StatusEffectLayout();
	}
	
	/// <summary>
	/// Other-player placement snaps to the projected point with no easing, and also needs the owner
	/// within dispDist of the local player. Being out of range clears isOnScreen too, which hides
	/// Nico event icons as well.
	/// </summary>
	private void OpcNameSetStatus(Vector3 pos, bool partyFlag, float hpRate, bool isLifeDisp)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return;
		}
		float dispDist = FieldPlayerManager.inst.dispDist;
		Vector3 screenPos = cam.WorldToScreenPoint(pos);
		Vector3 uiPos = GameSystemBase.GetPositionOnUIRoot(screenPos);
		if (0f < screenPos.z && 0f <= uiPos.x && uiPos.x < GameSystemBase.UIRootWidth && 0f <= uiPos.y && uiPos.y < GameSystemBase.UIRootHeight)
		{
			isOnScreen = true;
		}
		else
		{
			isOnScreen = false;
		}
		if (!isOnScreen || !CommonUtilBase.IsInDistance(dispDist, parentCtrl.transform.position, playerTr.position, false))
		{
			opcVisible = false;
			isOnScreen = false;
		}
		else
		{
			opcVisible = true;
		}
		if (opcVisible)
		{
			iconCtrl.transform.localPosition = uiPos;
			iconCtrl.UpdatePosition(playerName, guildName);
			// The gauge shows only for party members, or players treated as such, or when
			// OpcUpdateDisp set isLifeDisp. hpRate here is already a 0 to 1 ratio.
			m_gauge.visible = partyFlag || isLifeDisp;
			m_gauge.SetGaugeRate(hpRate);
			float gaugeWidth = 76f * hpRate;
			if (gaugeWidth <= 0f)
			{
				gaugeWidth = 0.0001f;
			}
			if (generalIcon != null)
			{
				// Starts from uiPos and is raised by posMovePar plus 4, i.e. 14 units.
				Vector3 iconPos = uiPos;
				iconPos.y += posMovePar;
				iconPos.x = uiPos.x - (76f - gaugeWidth) / 2f;
				iconPos.y += 4f;
				iconPos.z = 1f;
				generalIcon.transform.localPosition = iconPos;
			}
			if (PvController.m_inst != null && PvController.m_inst.IsGamePlaying() && PvController.m_inst.IsTeamLeader(parentCtrl.fieldPlayer.playerNo, parentCtrl.fieldPlayer.teamType))
			{
				if (leaderMark == null)
				{
					LeaderMarkCreate();
				}
			}
			else if (leaderMark != null)
			{
				UnityEngine.Object.DestroyImmediate(leaderMark.gameObject);
			}
			if (leaderMark != null)
			{
				Vector3 markPos = Vector3.zero;
				markPos.y -= 5f;
				leaderMark.transform.localPosition = markPos;
			}
			// Name-mode priority for other players: official watching, official playing, PvP game,
			// siege, WvW, sport, guild battle event, Nico event, party, normal. The Nico event
			// branch has no numColor guard, so it runs every frame.
			if (OfficialPvController.m_inst != null && OfficialPvController.m_inst.IsWatching)
			{
				SetOfficialPvpWatchingMode();
			}
			else if (OfficialPvController.m_inst != null && OfficialPvController.m_inst.IsGamePlaying())
			{
				SetOfficialPvpMode();
			}
			else if (PvController.m_inst != null && PvController.m_inst.IsGamePlaying())
			{
				JudgPvPNameLabel(PvController.m_inst.GetRoomRule());
			}
			else if (TowerAttackController.m_inst != null)
			{
				if (numColor != Module.gwo<string>(1619845056u))
				{
					SetSiegeMode();
				}
			}
			else if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
			{
				if (numColor != Module.gwm<string>(471386986u))
				{
					SetWvWMode();
				}
			}
			else if (GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo))
			{
				if (numColor != Module.gwn<string>(2133328376u))
				{
					SetGvgMode();
				}
			}
			else if (GameSystem.inst.asfGuildBattleEventController != null)
			{
				if (numColor != Module.gwn<string>(2744395629u))
				{
					SetGvgMode();
				}
			}
			else if (NicoEventMenuManager.m_instance != null)
			{
				SetEventMode_20150327();
			}
			else if (partyFlag)
			{
				SetPartyMode();
			}
			else if (pvFlag || playerName != parentCtrl.fieldPlayer.playerName)
			{
				SetNormalMode();
			}
			StatusEffectLayout();
		}
		else
		{
			m_gauge.visible = opcVisible;
		}
		// This final mask applies whichever branch ran above. optionEnable and camera-man mode can
		// only hide, never show. OpcUpdateDisp applies the same masks to the name label.
		m_gauge.visible = m_gauge.visible && optionEnable && !is_camera_man;
	}
	
	/// <summary>
	/// Builds the plain label: prefix plus name, or the guild-wrapped form when a guild name is
	/// set. Stores special_color in numColor; returns early if the label is missing.
	/// </summary>
	public void SetNormalMode()
	{
		if (nameLabel == null)
		{
			return;
		}
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = (guildName == string.Empty) ? (special_text + playerName) : (Module.gwn<string>(1370077484u) + guildName + Module.gwp<string>(661234220u) + special_text + playerName);
		nameLabel.name = Module.gwn<string>(2105336012u) + playerName + Module.gwn<string>(2524766016u);
		numColor = special_color;
	}
	
	/// <summary>
	/// Uses a fixed prefix, replaced by special_color for event staff; numColor records which one
	/// was applied.
	/// </summary>
	public void SetPartyMode()
	{
		playerName = parentCtrl.fieldPlayer.playerName;
		string text = Module.gwp<string>(2397340294u);
		if (parentCtrl.EventstaffType > 0)
		{
			text = special_color;
		}
		nameLabel.text = (guildName == string.Empty) ? (text + playerName) : (Module.gwp<string>(1001165963u) + guildName + Module.gwp<string>(661234220u) + text + playerName);
		nameLabel.name = Module.gwn<string>(2105336012u) + playerName + Module.gwo<string>(3397079722u);
		numColor = text;
	}
	
	/// <summary>
	/// Only three groups of rules change the label; any other rule leaves it as it is. The undead
	/// royale group treats either of two strings as already applied.
	/// </summary>
	public void JudgPvPNameLabel(FieldVsRule rule)
	{
		switch (rule)
		{
		case FieldVsRule.RESURRECT_A:
		case FieldVsRule.RESURRECT_B:
		case FieldVsRule.RANKMATCH_2P:
			if (numColor != Module.gwl<string>(698262918u))
			{
				SetPvpBtlRoyalMode();
			}
			return;
		case FieldVsRule.UNDEAD_ROYALE_A:
		case FieldVsRule.UNDEAD_ROYALE_B:
		case FieldVsRule.UNDEAD_ROYALE_C:
			if (numColor != Module.gwp<string>(447291878u) && numColor != Module.gwn<string>(1693382910u))
			{
				SetPvpMode();
			}
			return;
		case FieldVsRule.GVG:
			if (numColor != Module.gwo<string>(3991892871u))
			{
				SetGvgMode();
			}
			return;
		}
	}
	
	/// <summary>
	/// Prefix chosen by team index: 0 and 1 each get their own string, any other index gets none.
	/// Sets pvFlag.
	/// </summary>
	public void SetPvpMode()
	{
		int teamIndex = PvController.m_inst.GetTeamIndex(this.parentCtrl.fieldPlayer.teamType);
		string effText;
		if (teamIndex == 0)
		{
			effText = Module.gwn<string>(519482253u);
		}
		else if (teamIndex == 1)
		{
			effText = Module.gwm<string>(4259157486u);
		}
		else
		{
			effText = string.Empty;
		}
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = special_text + effText + playerName;
		nameLabel.name = Module.gwo<string>(2819939430u) + playerName + Module.gwp<string>(1180250047u);
		this.numColor = effText;
		pvFlag = true;
	}
	
	/// <summary>
	/// One fixed prefix for every participant; sets pvFlag.
	/// </summary>
	public void SetPvpBtlRoyalMode()
	{
		string text = Module.gwo<string>(3881648194u);
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = special_text + text + playerName;
		nameLabel.name = Module.gwo<string>(2819939430u) + playerName + Module.gwl<string>(152524718u);
		numColor = text;
		pvFlag = true;
	}
	
	/// <summary>
	/// An enemy-team player gets one prefix. An own-team player whose team has no index (-1) in the
	/// PvP controller gets a second, and all others a third. SetWvWMode reuses this method.
	/// </summary>
	public void SetGvgMode()
	{
		string effText;
		if (PlayerController.inst.fieldPlayer.teamType != parentCtrl.fieldPlayer.teamType)
		{
			effText = Module.gwl<string>(1484951926u);
		}
		else if (PvController.m_inst != null && PvController.m_inst.GetTeamIndex(parentCtrl.fieldPlayer.teamType) == -1)
		{
			effText = Module.gwo<string>(2799355442u);
		}
		else
		{
			effText = Module.gwp<string>(983456406u);
		}
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = (guildName == string.Empty) ? (special_text + effText + playerName) : (Module.gwn<string>(1370077484u) + guildName + Module.gwn<string>(2492105663u) + special_text + effText + playerName);
		nameLabel.name = Module.gwo<string>(2819939430u) + playerName + Module.gwl<string>(152524718u);
		this.numColor = effText;
		pvFlag = true;
	}
	
	/// <summary>
	/// Prefix depends only on whether this player shares the local player's team.
	/// </summary>
	public void SetOfficialPvpMode()
	{
		string text;
		if (PlayerController.inst.fieldPlayer.teamType == parentCtrl.fieldPlayer.teamType)
		{
			text = Module.gwo<string>(431094711u);
		}
		else
		{
			text = Module.gwm<string>(864351780u);
		}
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = (guildName == string.Empty) ? (special_text + text + playerName) : (Module.gwl<string>(2325536002u) + guildName + Module.gwl<string>(2321986257u) + special_text + text + playerName);
		nameLabel.name = Module.gwo<string>(2819939430u) + playerName + Module.gwn<string>(2524766016u);
		this.numColor = text;
		pvFlag = true;
	}
	
	/// <summary>
	/// While watching, teams 0 and 1 get their own prefixes and any other index falls back to
	/// special_color.
	/// </summary>
	public void SetOfficialPvpWatchingMode()
	{
		int teamIndex = OfficialPvController.m_inst.GetTeamIndex(parentCtrl.fieldPlayer.teamType);
		string text;
		if (teamIndex == 0)
		{
			text = Module.gwn<string>(519482253u);
		}
		else if (teamIndex == 1)
		{
			text = Module.gwl<string>(2326585104u);
		}
		else
		{
			text = special_color;
		}
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = (guildName == string.Empty) ? (special_text + text + playerName) : (Module.gwp<string>(1001165963u) + guildName + Module.gwl<string>(2321986257u) + special_text + text + playerName);
		nameLabel.name = Module.gwn<string>(2105336012u) + playerName + Module.gwp<string>(1180250047u);
		numColor = text;
		pvFlag = true;
	}
	
	/// <summary>
	/// A default prefix, replaced for the local player's team or for players whose team is
	/// TeamType.None.
	/// </summary>
	public void SetSiegeMode()
	{
		string text = Module.gwo<string>(2799355442u);
		if (PlayerController.inst.fieldPlayer.teamType == parentCtrl.fieldPlayer.teamType)
		{
			text = Module.gwo<string>(431094711u);
		}
		else if (parentCtrl.fieldPlayer.teamType == GameConstants.TeamType.None)
		{
			text = Module.gwp<string>(1598872056u);
		}
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = (guildName == string.Empty) ? (special_text + text + playerName) : (Module.gwl<string>(2325536002u) + guildName + Module.gwm<string>(1565519929u) + special_text + text + playerName);
		nameLabel.name = Module.gwp<string>(552665451u) + playerName + Module.gwl<string>(152524718u);
		this.numColor = text;
		pvFlag = true;
	}
	
	public void SetWvWMode()
	{
		SetGvgMode();
	}
	
	/// <summary>
	/// Adds the base level to the name with Concat when it is known; none of this class's own
	/// update paths call it.
	/// </summary>
	public void SetTargetMode()
	{
		string text = Module.gwm<string>(1893590981u);
		playerName = (!parentCtrl.stBaseLevel.HasValue) ? parentCtrl.fieldPlayer.playerName : string.Concat(parentCtrl.fieldPlayer.playerName, Module.gwp<string>(1936441390u), (object)parentCtrl.stBaseLevel.Value);
		numColor = text;
		nameLabel.text = text + playerName;
		nameLabel.name = Module.gwp<string>(552665451u) + playerName + Module.gwo<string>(3397079722u);
	}
	
	/// <summary>
	/// Needs team info for the owner's team; without it the label stays untouched. Otherwise the
	/// team colour becomes the prefix.
	/// </summary>
	public void SetEventMode_20150327()
	{
		NicoEventMenuManager nicoEventMenuManager = NicoEventMenuManager.m_instance;
		EventPacketDefine.NicoTeamDetailInfo? teamInfo = nicoEventMenuManager.GetTeamInfo(parentCtrl.fieldPlayer.teamType);
		if (!teamInfo.HasValue)
		{
			return;
		}
		EventPacketDefine.NicoTeamDetailInfo value = teamInfo.Value;
		string text = ConvertNguiColorCode(value.Color);
		playerName = parentCtrl.fieldPlayer.playerName;
		nameLabel.text = text + playerName;
		nameLabel.name = string.Format(Module.gwl<string>(3220015146u), playerName);
		numColor = text;
	}
	
	/// <summary>
	/// Packs r, g and b into one 24-bit integer and formats it; alpha is ignored. Example: (255,
	/// 128, 0) packs to 0xFF8000, which is 16744448.
	/// </summary>
	public static string ConvertNguiColorCode(Color32 color)
	{
		return string.Format(Module.gwp<string>(921914841u), (object)(color.r << 16 | color.g << 8 | color.b));
	}
	
	/// <summary>
	/// StatusEffectIcon creates the sprite, and a null result adds nothing. Otherwise the sprite is
	/// reparented to the icon controller, sized 28x28, centred, appended, and the rows are laid out
	/// again.
	/// </summary>
	public void StatusEffectCreate(float in_dispTime, string effTexName)
	{
		UISprite iconEffect = StatusEffectIcon.StatusEffectCreate(iconCtrl.gameObject, parentCtrl, in_dispTime, effTexName);
		if (iconEffect == null)
		{
			return;
		}
		iconEffect.transform.parent = iconCtrl.transform;
		iconEffect.transform.localScale = new Vector3(28f, 28f, 1f);
		iconEffect.pivot = UIWidget.Pivot.Center;
		statusSprites.Add(iconEffect);
		this.StatusEffectLayout();
	}
	
	/// <summary>
	/// Removes only the first sprite whose GameObject name equals effTexName, then lays out again;
	/// with no match nothing happens.
	/// </summary>
	public void StatusEffectDelete(string effTexName)
	{
		for (int i = 0; i < statusSprites.Count; i++)
		{
			UISprite uisprite = this.statusSprites[i];
			if (uisprite != null && uisprite.gameObject.name == effTexName)
			{
				UnityEngine.Object.Destroy(uisprite.gameObject);
				this.statusSprites.RemoveAt(i);
				this.StatusEffectLayout();
				break;
			}
		}
	}
	
	/// <summary>
	/// Destroys every remaining sprite and empties the list; OnDestroy relies on this.
	/// </summary>
	public void StatusEffectReset()
	{
		for (int i = 0; i < statusSprites.Count; i++)
		{
			UISprite uisprite = statusSprites[i];
			if (uisprite != null)
			{
				UnityEngine.Object.Destroy(uisprite.gameObject);
			}
		}
		statusSprites.Clear();
	}
	
	/// <summary>
	/// Places sprites three per row, starting at half the gauge length on x and moving down by the
	/// sprite height for each row. With 28x28 icons, x is half+14, half+42 and half+70, and the
	/// fourth wraps to a row 28 lower. Null entries are skipped and use no slot.
	/// </summary>
	private void StatusEffectLayout()
	{
		int count = 0;
		Vector3 basePos = default(Vector3);
		basePos.x = m_gauge.GetGaugeLenght() * 0.5f;
		basePos.y = 0f;
		basePos.z = 0f;
		Vector3 pos = basePos;
		for (int i = 0; i < this.statusSprites.Count; i++)
		{
			UISprite uisprite = this.statusSprites[i];
			if (uisprite == null)
			{
				continue;
			}
			Vector3 scale = uisprite.transform.localScale;
			if (count % 3 == 0)
			{
				pos.x = basePos.x;
				pos.y -= scale.y;
			}
			Vector3 spritePos = default(Vector3);
			spritePos.x = pos.x + scale.x * 0.5f;
			spritePos.y = pos.y;
			spritePos.z = pos.z;
			uisprite.transform.localPosition = spritePos;
			count++;
			pos.x += scale.x;
		}
	}
	
	private void StatusEffectSetActive(bool isActive)
	{
		for (int i = 0; i < statusSprites.Count; i++)
		{
			UISprite uisprite = statusSprites[i];
			if (uisprite != null)
			{
				uisprite.gameObject.SetActive(isActive);
			}
		}
	}
	
	/// <summary>
	/// Adds the sprite to the icon controller from the main atlas. A null result leaves leaderMark
	/// null, so SetStatus tries again next frame.
	/// </summary>
	private void LeaderMarkCreate()
	{
		this.leaderMark = NGUITools.AddSprite(iconCtrl.gameObject, AtlasResources.inst.main_atlas1, Module.gwp<string>(4109669332u));
		if (this.leaderMark == null)
		{
			return;
		}
		leaderMark.transform.localScale = new Vector3(28f, 28f, 1f);
		leaderMark.pivot = UIWidget.Pivot.Center;
	}
	
	/// <summary>
	/// Green or red, by priority. A WvW server compares teams, and nothing changes without a local
	/// player controller. Mobs get red and player summons green. During official PvP, PvP or guild
	/// battle, teams are compared; otherwise green.
	/// </summary>
	public void LifeBarColorChange()
	{
		if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
		{
			if (PlayerController.inst != null)
			{
				if (PlayerController.inst.fieldPlayer.teamType == this.parentCtrl.fieldPlayer.teamType)
				{
					this.ChangebarSprite(this.GreenBarSpriteName);
				}
				else
				{
					this.ChangebarSprite(this.RedBarSpriteName);
				}
			}
			return;
		}
		if (this.parentCtrl.IsMob)
		{
			this.ChangebarSprite(this.RedBarSpriteName);
			return;
		}
		if (this.parentCtrl.IsPlayerSummon)
		{
			this.ChangebarSprite(this.GreenBarSpriteName);
			return;
		}
		bool inBattle = (OfficialPvController.m_inst != null && OfficialPvController.m_inst.IsGamePlaying())
			|| (PvController.m_inst != null && PvController.m_inst.IsGamePlaying())
			|| GameSystem.inst.asfGuildBattleEventController != null;
		if (inBattle && PlayerController.inst != null)
		{
			if (PlayerController.inst.fieldPlayer.teamType == this.parentCtrl.fieldPlayer.teamType)
			{
				this.ChangebarSprite(this.GreenBarSpriteName);
			}
			else
			{
				this.ChangebarSprite(this.RedBarSpriteName);
			}
			return;
		}
		this.ChangebarSprite(this.GreenBarSpriteName);
	}
	
	/// <summary>
	/// Ignores a request for the current sprite. Otherwise it renames the gauge sprite, if a gauge
	/// exists, and remembers the name.
	/// </summary>
	public void ChangebarSprite(string name)
	{
		if (this.lifeBarBodySpriteName == name)
		{
			return;
		}
		if (this.m_gauge != null)
		{
			this.m_gauge.SetGaugeName(name);
		}
		this.lifeBarBodySpriteName = name;
	}
	
	/// <summary>
	/// Replaces any existing general icon. The new one is created under the bottom-left anchor,
	/// then moved under the icon controller; only x and y of its scale come from the argument.
	/// </summary>
	public void CreateGeneralIcon(UIAtlas atlas, string name, Vector2 scale)
	{
		if (generalIcon != null)
		{
			UnityEngine.Object.Destroy(generalIcon.gameObject);
			generalIcon = null;
		}
		generalIcon = UIUtil.CreateUISprite(atlas, name, GameSystemBase.AnchorBottomLeft.gameObject, name + Module.gwm<string>(1901822009u) + gameObject.transform.parent.name + Module.gwm<string>(3151007964u));
		Vector3 a = generalIcon.transform.localScale;
		generalIcon.transform.parent = iconCtrl.transform;
		a.x = scale.x;
		a.y = scale.y;
		generalIcon.transform.localScale = a;
		generalIcon.enabled = true;
	}
	
	public void DeleteGeneralIcon()
	{
		if (generalIcon != null)
		{
			UnityEngine.Object.Destroy(generalIcon.gameObject);
			generalIcon = null;
		}
	}
	
	public bool isGeneralIcon()
	{
		if (generalIcon != null)
		{
			return true;
		}
		return false;
	}
}
