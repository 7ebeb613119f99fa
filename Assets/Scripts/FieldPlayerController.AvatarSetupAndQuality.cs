/*
 * Prepares a character that stands for another player and keeps its avatar model in step with the
 * graphics-quality options. InitOPC puts the object in the player layer and fills the FieldPlayer
 * fields. It then shows a placeholder or LOD model at once and reserves the real avatar build.
 * Build requests wait in reserveAvatarInfo until UpdateSetAvatarTask passes one to
 * SetAvatarCoroutine. UsingGraphicsQuality and UsingAvatarDisplay read the build in progress
 * first, then the reservation, then the applied values. A quality change queues a rebuild only
 * when it differs from the newest of these.
 */
using UnityEngine;

/// <summary>
/// MMO用プレイヤーキャラクター制御
/// </summary>
public partial class FieldPlayerController : MonoBehaviour
{
	/// <summary>
	/// OPC初期化処理
	/// </summary>
	/// <param name="inAva">表示情報データ</param>
	public bool InitOPC(
		AvatarDisplay inAva,
		GameConstants.PlayerType plType,
		int plNo,
		string plName,
		int guildNo,
		int alliNo)
	{
		// 自身のplayerLayerで初期化
		if(playerLayer == null)
		{
			// レイヤー情報取得
			playerLayer = CameraProperty.CameraPropertyPuppet.PLAYER;
		}
		// 指定に応じて、自PCの際に、そのLayerに自身を収める
		UnityUtil.SetLayerRecursively(this.gameObject, playerLayer.Value);
		isOPC = true;
		// Another player is kept this long after its last report (OPCManager drops those no longer alive), as InitPC sets it.
		aliveTime = 30f;

		// ステータス
		SetRunBaseSpeed(GlobalResources.GLOBAL_RESOURCES.fixedCameraSettingsData[NetManager.inst.channelFieldNo]);

		// 必要なコンポーネントを取得
		fieldPlayer = gameObject.GetComponent<FieldPlayer>();
		fieldPlayer.enabled = true;
		fieldPlayer.Init(plType, GameConstants.TeamType.None);
		
		// MMOPlayer固有追加初期化
		fieldPlayer.playerNo = plNo;
		fieldPlayer.playerName = plName;
		fieldPlayer.guildNo = guildNo;
		fieldPlayer.alliNo = alliNo;

		// This quality picks the placeholder below and goes with the reservation, so the final
		// avatar is built at the same quality.
		var quality = fieldPlayer.FieldPlayerCtrl.GetGraphicsQualityByOptionSetting(SceneManager.inst.GQAccess_Current);

		// アバター
		if (PvController.m_inst && PvController.m_inst.isMonsterAvatarRules)
		{
			// ReserveSetAvatarTask checks the same monster rule, so this -1 placeholder is never
			// swapped for a sexed one.
			tempAvatarSexNo = -1;
			SetAvatar(avatargen.GetTempAvatarModel(tempAvatarSexNo.Value), ava);
		}
		else if (quality != AvatarUtilBase.GraphicsQualityType.LOW)
		{
			// With no display data the sex is -1, so a later ReserveSetAvatarTask call replaces
			// the placeholder with one of the right sex.
			tempAvatarSexNo = (inAva != null) ? inAva.sex_no : -1;
			SetAvatar(avatargen.GetTempAvatarModel(tempAvatarSexNo.Value), ava);
		}
		else
		{
			// A null tempAvatarSexNo does not match the -1 check in ReserveSetAvatarTask, so the
			// LOD model is not swapped for a placeholder.
			tempAvatarSexNo = null;
			SetAvatar(avatargen.InstantiateLOD(), ava, AvatarUtilBase.GraphicsQualityType.LOW);
		}
		// With null inAva nothing is reserved, and the object keeps its placeholder until another
		// reservation arrives.
		if (inAva != null)
			ReserveSetAvatarTask(inAva, GetAvatarWeaponCategory(inAva), quality);

		damage_area_dataS = new Cylinder[1];

		// 感情表現中か
		if (!isEmotioning && emotionEle != null && emotionEle.loopFlag) {
			
			byte rightWeapon_type = (emotionEle.weapon_category == 0)
					? rightAvatarWeaponType	//通常武器
					: (byte)255;			//右手武器すべて付ける
			byte new_wepCat = (emotionEle.weapon_category == 0)
					? dualAvatarWeaponType	//両手武器
					: (byte)0;				//なし
			// The sex here comes from ava, the display currently applied, not from inAva.
			SysmotionElement soundEle = gr.sysMotionData.GetElement( (byte)ava.sex_no, rightWeapon_type, new_wepCat, emotionEle.motion_type2 );

			// モーション再生
			AnimPlayWrapper( soundEle );
			// Setting this blocks the guard above, so a looping emotion is not restarted when
			// InitOPC runs again.
			isEmotioning = true;
			// 武器出し状態を変更する
			WeaponDispChange(false);
		}

		// ブラックリスト該当者か
		m_isBlackList = false;

		// 影
		if (!isObjNPC)
			shadowObj = EffectManager.SetShadowObject(gameObject);

		// LifeBar 
		lifeBarPanel = LifeBarPanel.CreateLifeBarPanel(this);
		lifeBarPanel.LifeBarColorChange();
		lifeBarPanel.name_label_anchor = isMob ? GetMobNameAnchor() : GetPcNameAnchor();
		lifeBarPanel.SetAutoEnable(autoEnabled);

		if (isOwnPC)
		{
			// 透明化判定
			if (serverStatus.hidding.HasValue)
				set_finalStatus_hidding(serverStatus.hidding.Value);
			else
				set_finalStatus_hidding((buf.hide_restTime > 0f) ? true : false);
			if (isHiding)
				ChangeModelRendererForHide(true);
		}
		else
		{
			// 影描画優先設定
			isCalcGround = ( st_calc_ground & 0x1 ) == 0;
			st_calc_ground++;
		}

		return true;
	}

	/// <summary>
	/// アバター情報
	/// </summary>
	private AvatarInfo reserveAvatarInfo
	{
		get;
		set;
	}

	/// <summary>
	/// アバター生成中の情報
	/// </summary>
	private AvatarInfo generatingAvatarInfo
	{
		get;
		set;
	}

	/// <summary>
	/// 現在画質
	/// </summary>
	private AvatarUtilBase.GraphicsQualityType currentGraphicQuality
	{
		get;
		set;
	}

	/// <summary>
	/// 使われている画質
	/// </summary>
	public AvatarUtilBase.GraphicsQualityType UsingGraphicsQuality
	{
		get {

			// Newest wins: a build in progress comes before a waiting reservation, and that comes
			// before the quality already applied.
			if (generatingAvatarInfo != null)
				return generatingAvatarInfo.gQuality;
			if (reserveAvatarInfo != null)
				return reserveAvatarInfo.gQuality;

			return currentGraphicQuality;
		}
	}

	/// <summary>
	/// 使われているアバター情報
	/// </summary>
	private AvatarDisplay UsingAvatarDisplay
	{
		get {
			
			if (generatingAvatarInfo != null)
				return generatingAvatarInfo.avaDisp;
			if (reserveAvatarInfo != null)
				return reserveAvatarInfo.avaDisp;
			
			return ava;
		}
	}

	/// <summary>
	/// アバター更新
	/// </summary>
	protected void UpdateSetAvatarTask()
	{
		if (reserveAvatarInfo != null)
		{
			// The reservation stays in place while an early return is taken, so it is retried on a
			// later update.
			if (! isRendering)
				return;
			if (HairSalonManager.Instance)	// ヘアサロンにいるなら、こことは別のルートでアバター生成されるから、ここを通らないようにする
				return;
			if (generatingAvatarInfo != null)
				return;
            // This caps the builds that are started, and extra reservations keep waiting.
            if (updateSetAvatarCount >= updateSetAvatarMax)
                return;

			StartCoroutine( SetAvatarCoroutine( reserveAvatarInfo ) );
			// Cleared after the start so the same request is not started twice; a newer
			// reservation made during the build waits on the generating check.
			reserveAvatarInfo = null;
		}
	}

	/// <summary>
	/// アバターを設定するタスク
	/// </summary>
	public void ReserveSetAvatarTask(
		AvatarDisplay inAva,
		byte inWepCate,
		AvatarUtilBase.GraphicsQualityType gQuality)
    {
        // 仮アバターの種族が未確定ならば、指定の種族の仮アバターに差し替える
        if (m_avatar != null && tempAvatarSexNo == -1 && !(PvController.m_inst && PvController.m_inst.isMonsterAvatarRules))
		{
			// Passes the current ava, only changing the placeholder's sex, and records that sex so
			// this swap happens once.
			SetAvatar(avatargen.GetTempAvatarModel(inAva.sex_no), ava);
			this.tempAvatarSexNo = inAva.sex_no;
		}

        // This replaces any earlier reservation, so only the latest request is built.
        reserveAvatarInfo = new AvatarInfo(inAva, inWepCate, gQuality);
	}

	/// <summary>
	/// 上書きできるなら、上書きする
	/// </summary>
	public void OverWriteReserveAvatarTask(
		AvatarDisplay inAva,
		byte inWepCate,
		AvatarUtilBase.GraphicsQualityType gQuality)
	{
		AvatarDisplay tmpAva = null;

		// 生成中のアバター、または予約中のアバターが存在するならば、
		// 色情報、種族情報のみ引き継ぐ
		if (generatingAvatarInfo != null)
			tmpAva = generatingAvatarInfo.avaDisp;
		else if (reserveAvatarInfo != null)
			tmpAva = reserveAvatarInfo.avaDisp;

		// The fields are written into the caller's inAva, and SetFromIds rebuilds its derived data
		// from the inherited ids.
		if (tmpAva != null)
		{
			inAva.hair_id_org = tmpAva.hair_id_org;
			inAva.hair_color_id_org = tmpAva.hair_color_id_org;
			inAva.body_color_id_org = tmpAva.body_color_id_org;
			inAva.sex_no = tmpAva.sex_no;
			inAva.face_id_org = tmpAva.face_id_org;
			inAva.SetFromIds();
		}
		// 予約を上書き
		reserveAvatarInfo = new AvatarInfo(inAva, inWepCate, gQuality);
	}

	/// <summary>
	/// 画質を取得する
	/// </summary>
	public AvatarUtilBase.GraphicsQualityType GetGraphicsQualityByOptionSetting(
		GraphicsQualityDetailAccess.DetailElements currentElements)
	{
		bool isPartyMember = false;
		// NONE is kept when the relevant setting is 0 (hidden) or the player type is neither NetPC
		// nor NetOPC.
		var quality = AvatarUtilBase.GraphicsQualityType.NONE;

		// 自PC
		if (this.fieldPlayer.playerType == GameConstants.PlayerType.NetPC)
		{
			if ((int)currentElements.player != 0)
				quality = AvatarUtilBase.GraphicsQualityType.HIGH;
		}
		// 他PC
		else if (this.fieldPlayer.playerType == GameConstants.PlayerType.NetOPC)
		{
			// 低画質設定でも、パーティメンバは高画質で表示させる
			isPartyMember = PartyManager.inst.IsPartyMember(this.fieldPlayer.playerNo);
			// For example, opc LOW gives LOW for a stranger but HIGH for a party member, since
			// party members skip both downgrade branches.
			if (!isPartyMember && currentElements.opc == GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW)
				quality = AvatarUtilBase.GraphicsQualityType.LOW;
			else if (!isPartyMember && currentElements.opc == GraphicsQualityDetailAccess.DETAIL_CATEGORY.MIDDLE)
				quality = AvatarUtilBase.GraphicsQualityType.MIDDLE;
			// 非表示設定ならば、非表示
			else if ((int)currentElements.opc != 0)
				quality = AvatarUtilBase.GraphicsQualityType.HIGH;
		}
		return quality;
	}

	/// <summary>
	/// 現在の設定から画質を更新
	/// </summary>
	public void UpdateGraphicsQualityByOptionSetting(GraphicsQualityDetailAccess.DetailElements currentElements)
	{
		var quality = GetGraphicsQualityByOptionSetting(currentElements);
		UpdateGraphicsQuality(quality);
	}

	/// <summary>
	/// 画質を変更する
	/// </summary>
	private void UpdateGraphicsQuality(AvatarUtilBase.GraphicsQualityType gQuality)
	{
		// For example, with HIGH applied, nothing pending and LOW requested, a LOW rebuild is
		// reserved from UsingAvatarDisplay, which here is ava.
		bool request = false;

		if (reserveAvatarInfo != null)
		{
			if (reserveAvatarInfo.gQuality != gQuality)
				request = true;
		}
		else if (generatingAvatarInfo != null)
		{
			if (generatingAvatarInfo.gQuality != gQuality)
				request = true;
		}
		else if (currentGraphicQuality != gQuality)
		{
			request = true;
		}

		if (request)
			ReserveSetAvatarTask(UsingAvatarDisplay, equip_weapon_category,  gQuality);
	}

	/// <summary>
	/// アバターを変更
	/// 生成タスク経由で作った素体用
	/// </summary>
	/// <param name="new_avatar">新アバター</param>
	/// <param name="new_avatar_info">新アバター情報</param>
	public void SetAvatar(GameObject new_avatar, AvatarDisplay new_avatar_info)
	{
		// The quality already applied is reused, so swapping the model does not change quality.
		SetAvatar(new_avatar, new_avatar_info, currentGraphicQuality);
	}
}
