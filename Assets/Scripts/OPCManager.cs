/*
 * Keeps the list of other players' characters in the scene and decides each refresh which of them
 * are drawn. New characters are cloned from an inactive template that is built once. Each new
 * character picks up any avatar display stored for its seat in a pending list, where entries
 * expire 30 seconds after being stored. Each frame, Update removes characters outside the player's
 * receive radius. At most once per second it also drops destroyed or dead entries and rebuilds
 * visibility, showing the nearest players within the count and distance limits from the graphics
 * options or the PvP limits. CheckPvField sets PvP mode per field, which switches those limits and
 * the network display cap.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class OPCManager : MonoBehaviour, System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<FieldPlayerController> {

    // Drawの基準距離
    private enum DrawDistance {
        SHORT = 20,
        MIDDLE = 30,
        LONG = 40
    }

    // Drawの表示人数
    private enum DrawPersonNum {
        LOW = 0,
        MIDDLE = 10,
        HIGH = 20,
    }

    // AvatarInfoで使用する値
    private struct AvatarInfo {
        public SeatNo seatId;
        public AvatarDisplay disp;
        public float available;
        public AvatarInfo (SeatNo seatId, AvatarDisplay disp) {
            this.seatId = seatId;
            this.disp = disp;
            // For example, an entry stored at Time.time 12.5 is dropped by Update from 42.5
            // onward.
            this.available = Time.time + 30f;
        }
    }

    /// <summary>
    /// Set in Awake, so it points to the most recently awoken instance.
    /// </summary>
    public static OPCManager inst;
    private List<FieldPlayerController> opcList;
    private Transform	m_playerTrans;					// プレイヤー情報
    private GameConstants.TeamType m_playerType;
    public OptionGraphicSettingWindow.PersonNum opPersonNum;
    public OptionGraphicSettingWindow.DistanceNum opDisNum;
	/// <summary>
	/// Defaults used when constant data has no entry; Awake overwrites them from GlobalResources.
	/// </summary>
	private int MAX_PVP_PERSON_NUM = 20;
    public float MAX_PVP_DRAW_DISTANCE = 40f;
    private bool	m_isPvpField; // 対人の競合エリアか

    // アバター情報の待ちリスト
    private GameObject originFieldPlayer;
    private List<AvatarInfo> avaInfoTemp;
    /// <summary>
    /// Seconds between visibility rebuilds in Update.
    /// </summary>
    private float opcExistUpdateWaitTime = 1f;
    private float opcExistUpdateWaitStartTime;

	public bool IsPvpField { get { return m_isPvpField; } }

    private bool m_isBlackListUnDisp;
    public bool IsBlackListUnDisp {
        get { return m_isBlackListUnDisp; }
        set {
            m_isBlackListUnDisp = value;
            // Turning hiding on switches off effects of registered players, and turning it off
            // switches them back on.
            SetBlackListEffectRender (!value);
        }
    }

    void Awake () {
        inst = this;
        opcList = new List<FieldPlayerController> ();
        avaInfoTemp = new List<AvatarInfo> ();
        // Falls back to the scene object named "MapPlayer" when no PlayerController instance
        // exists.
        m_playerTrans = (PlayerController.inst == null) ? GameObject.Find ("MapPlayer").transform : PlayerController.inst.transform;
        // グラフィック設定の読み込み
        // 距離
		opDisNum = (OptionGraphicSettingWindow.DistanceNum)(PlayerPrefs.GetInt ("OPDisNum"));
		// PlayerPrefs.GetInt returns 0 for an unset key, so a missing setting becomes SHORT.
		if( opDisNum == 0 ){
			opDisNum = OptionGraphicSettingWindow.DistanceNum.SHORT;
		}
        // 人数
        opPersonNum = (OptionGraphicSettingWindow.PersonNum)(PlayerPrefs.GetInt ("OPPersonNum"));
		if( opPersonNum == 0 ){
			opPersonNum = OptionGraphicSettingWindow.PersonNum.MIDDLE;
		}
		var constData = GlobalResources.GLOBAL_RESOURCES.constData;
		// Only the first value string of each constant is parsed; the float uses the invariant
		// culture so '.' is the decimal point whatever the locale.
		var elem = constData.Find ("MAX_PVP_PERSON_NUM");
		if( elem != null ){
			MAX_PVP_PERSON_NUM = int.Parse(elem.value[0]);
		}

		elem = constData.Find("MAX_PVP_DRAW_DISTANCE");
		if( elem != null ){
			MAX_PVP_DRAW_DISTANCE = float.Parse(elem.value[0], CultureInfo.InvariantCulture);
		}

        m_isBlackListUnDisp = CommonApi.LoadBlackListDispSettingEnable();
    }

    /// <summary>
    /// Returns false when hiding of blacklisted players is on and this player is registered;
    /// otherwise returns the field-wide display flag. isBlackListRegist is set on every path.
    /// </summary>
    public bool CheckAddBlackListRegist( ref int playerNo, out bool isBlackListRegist ){
        isBlackListRegist = BlackListManager.Contains( playerNo );
        if (m_isBlackListUnDisp && isBlackListRegist) {
            return false;
        }

        return BlackListManager.isBlackListRegistDispSettingField;
    }

    // OPCの追加
    public FieldPlayerController AddNewOPC (ref SeatNo seatId, GameConstants.PlayerType plType, ref Vector3 pos, ref int plNo, ref string plName,int guildNo,ref int alliNo) {
        // Steps run in this order: clone at the position, take any pending avatar for the seat
        // (null if none), add to the list, then InitOPC.
        FieldPlayerController opcObject = CreateOPC (seatId, pos);

        AvatarDisplay ava = null;
        int idx = GetAvatarInfoTempIndex (seatId);
        if (0 <= idx) {
            var avaInfo = avaInfoTemp [idx];
            ava = avaInfo.disp;
            // Removing the pending entry keeps it from being applied to a later spawn on the same
            // seat.
            RemoveAvatarInfoTemp (seatId);
        }

        AddOPC (opcObject);
		opcObject.InitOPC(ava, plType, plNo, plName, guildNo, alliNo);

        return opcObject;
    }

    // OPCの追加
    private FieldPlayerController CreateOPC (SeatNo seatId, Vector3 pos) {
        FieldPlayerController opcClt = null;

        // The template stays inactive with its components disabled so it never runs itself; clones
        // enable them below.
        if (originFieldPlayer == null) {
            // fieldplayer作成
            originFieldPlayer = new GameObject ("fieldplayer");
            originFieldPlayer.SetActive( false );

            opcClt = originFieldPlayer.AddComponent<FieldPlayerController>();
            // 無効にしておく
            opcClt.enabled = false;

            FieldPlayer field = originFieldPlayer.AddComponent<FieldPlayer>();
            // 無効にしておく
            field.enabled = false;

            CharacterController charCon = originFieldPlayer.AddComponent<CharacterController>();
            // The capsule is 1.8 tall and centered at 0.9, so its bottom sits at the object's
            // origin (0.9 - 0.9 = 0).
            charCon.center = new Vector3 (0f, 0.9f, 0f);
            charCon.radius = 0.5f;
            charCon.height = 1.8f;
            charCon.slopeLimit = 89;
            charCon.stepOffset = 0.3f;
            charCon.enabled = false;
        }

        // pos is passed by ref, so the adjusted height is what the clone gets.
        CommonUtilBase.AdjustHeight (ref pos, GameConstants.GROUND_ADJUST_Y);

        // A clone of an inactive object starts inactive, which is why it is activated before
        // setup.
        GameObject opcObj = Object.Instantiate (originFieldPlayer);
        opcObj.SetActive (true);
        opcObj.name = "fieldplayer" + seatId;
        opcObj.transform.position = pos;
        opcClt = opcObj.GetComponent<FieldPlayerController> ();
        opcClt.seatId = seatId;
        CharacterController charCon2 = opcObj.GetComponent<CharacterController> ();
        charCon2.enabled = true;
        opcClt.enabled = true;
        return opcClt;
    }

    private void AddOPC (FieldPlayerController opcObject) {
        opcList.Add (opcObject);
    }
    /// <summary>
    /// Index accessors throw ArgumentOutOfRangeException for idx outside 0..Count-1; indices change
    /// whenever CreateDrawOPCList sorts the list.
    /// </summary>
    public GameObject GetOPC (int idx) {
        return opcList [idx].gameObject;
    }
    public FieldPlayerController GetOPCCtrl (int idx) {
        return opcList [idx];
    }

    public int GetOPCCount () {
        return opcList.Count;
    }

    // 指定したIDのOPC取得
    public FieldPlayerController GetOPCBySeatId (SeatNo seatId) {
        // Linear scan comparing integer seat values; returns the first match or null.
        for (int i = 0; i < opcList.Count; i++) {
            if ((int)opcList [i].seatId == (int)seatId) {
                return opcList [i];
            }
        }
        return null;
    }

    // 指定したIDのOPC取得
    public FieldPlayerController GetOPCByPlayerNo (int playerNo) {
        // Returns the first character with this player number, or null.
        foreach (var opcc in opcList) {
            if (opcc.fieldPlayer.playerNo == playerNo) {
                return opcc;
            }
        }
        return null;
    }

    // 指定したプレイヤー名のOPC取得
    public FieldPlayerController GetOPCByPlayerName (string name) {
        foreach (var opcc in opcList) {
            if (opcc.fieldPlayer.playerName == name) {
                return opcc;
            }
        }
        return null;
    }

    // リスト取得
	public System.Collections.Generic.IEnumerator<FieldPlayerController> GetEnumerator() {
        // Yields straight from the live list, so adding or removing characters mid-enumeration
        // makes the next step throw InvalidOperationException.
        foreach( var cc in opcList ){
            yield return cc;
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
        return (System.Collections.IEnumerator)this.GetEnumerator();
    }

    public List<FieldPlayerController> GetOPCList () {
        // Returns the internal list itself, so changes by callers change the manager's state.
        return opcList;
    }

	// 更新
	void Update () {

        // Without a player nothing is updated, and pending avatars do not expire either.
        if (PlayerController.inst == null) {
			return;
		}

        if (PlayerController.inst.xxxx_recieve_radius != null) {
            // Iterates backwards because Remove deletes from opcList; squared distances are
            // compared to avoid a square root.
            for (int i = opcList.Count-1; i >= 0; i--) {
                FieldPlayerController opc = opcList [i];
                if (opc == null) {
                    continue;
                }

                if (PlayerController.inst.sqr_xxxx_recieve_radius < Vector3.SqrMagnitude (opc.transform.position - PlayerController.inst.transform.position)) {
                    Remove (opc);
                }
            }
        }

        // UpdateExistOPCIdList resets the start time, so this block runs at most once per
        // opcExistUpdateWaitTime.
        if( Time.time > opcExistUpdateWaitStartTime + opcExistUpdateWaitTime) {
            // Cached here for IsSpectator.
            m_playerType = PlayerController.inst.fieldPlayer.teamType;
            UpdateExistOPCIdList();
            CreateDrawOPCList ();
        }

        // Reverse loop so RemoveAt does not skip the next entry.
        for (int i = avaInfoTemp.Count - 1; i >= 0; i--) {
            var info = avaInfoTemp [i];
            if (info.available <= Time.time) {
                avaInfoTemp.RemoveAt (i);
            }
        }
    }

    public void UpdateExistOPCIdList() {
        // Also restarts the throttle timer when called from outside Update.
        opcExistUpdateWaitStartTime = Time.time;

        for (int i = opcList.Count-1; i >= 0; i--) {
            FieldPlayerController opc = opcList [i];
            // Destroyed Unity objects compare equal to null; they are dropped directly because
            // Remove dereferences its argument.
            if (opc == null) {
                opcList.RemoveAt (i);
                continue;
            }

            if (opc.IsAlive () == false) {
                Remove (opc);
            }
        }
    }

    // 一人削除
    public void Remove (FieldPlayerController opcObj) {
        FieldPlayerController opc = opcObj;
        // Clears the seat's pending avatar, the list entry and the minimap icon, then destroys the
        // object; Destroy takes effect at the end of the frame.
        RemoveAvatarInfoTemp (opc.seatId);
        opcList.Remove (opcObj);
        MiniMapWindow.inst.RemoveOPCIcon (opcObj);

        Object.Destroy (opcObj.gameObject);
    }

    // 全員削除
    public void Reset () {
        // Destroys each live character and empties the list; null entries are only removed.
        for (int i = opcList.Count - 1; i >= 0; i--) {
            var opc = opcList [i];
            if(opc != null) {
                Object.Destroy (opc.gameObject);
            }
            opcList.RemoveAt (i);
        }
    }

    public void AddAvatarInfoTemp (SeatNo seatId, AvatarDisplay ava) {
        // Only the first entry per seat is kept, so a repeated call neither replaces the display
        // nor extends the expiry.
        if (0 <= GetAvatarInfoTempIndex (seatId)) {
            return;
        }
        avaInfoTemp.Add (new AvatarInfo (seatId, ava));
    }

    private void RemoveAvatarInfoTemp (SeatNo seatId) {
        for (int i = avaInfoTemp.Count - 1; i >= 0; i--) {
            var avaInfo = avaInfoTemp [i];
            if (avaInfo.seatId == seatId) {
                avaInfoTemp.RemoveAt (i);
            }
        }
    }

    private int GetAvatarInfoTempIndex (SeatNo seatId) {
        for (int i = 0; i < avaInfoTemp.Count; i++) {
            var avaInfo = avaInfoTemp [i];
            if (avaInfo.seatId == seatId) {
                return i;
            }
        }

        // -1 means absent; callers test 0 <= idx.
        return -1;
    }

    public float GetDrawDist () {
        float ret = 0f;
        switch (opDisNum) {
            case global::OptionGraphicSettingWindow.DistanceNum.SHORT:
                ret = 20f;
                break;
            case global::OptionGraphicSettingWindow.DistanceNum.MIDDLE:
                ret = 30f;
                break;
            case global::OptionGraphicSettingWindow.DistanceNum.LONG:
                ret = 40f;
                break;
        }
        // Any other option value returns 0.
        return ret;
    }

    // オプション設定の読み取り
    public int GetDrawPersonNum () {
        int ret = 0;

        switch (opPersonNum) {
            case global::OptionGraphicSettingWindow.PersonNum.HIGH:
                ret = 20;
                break;
            case global::OptionGraphicSettingWindow.PersonNum.MIDDLE:
                ret = 10;
                break;
            case global::OptionGraphicSettingWindow.PersonNum.LOW:
                ret = 0;
                break;
        }

		// On a PvP field the option is ignored in favour of MAX_PVP_PERSON_NUM.
		if( m_isPvpField ){
			ret = MAX_PVP_PERSON_NUM;
		}
        return ret;
    }

    // 表示するOPCのリスト作成
    private void CreateDrawOPCList () {
        // Options are applied first, then PvP or an event menu instance override both limits, and
        // then the first-login screen forces the count to zero.
        float DRAW_DIST = GetDrawDist ();
        int DRAW_PERSON_NUM = GetDrawPersonNum ();

        if (m_isPvpField || NicoEventMenuManager.m_instance != null) {
            DRAW_PERSON_NUM = MAX_PVP_PERSON_NUM;
            DRAW_DIST = MAX_PVP_DRAW_DISTANCE;
        }

        if (FirstLoginPleaseTouch.inst != null) {
            DRAW_PERSON_NUM = 0;
        }

        // With a count of zero only party members and event staff are shown.
        if (DRAW_PERSON_NUM == 0) {
            // パーティメンバーとイベントスタッフ以外は非表示
            for (var i = 0; i < opcList.Count; i++) {
                var fpc = opcList [i];

                bool isPartyMember = PartyManager.inst != null && PartyManager.inst.IsPartyMemberBySeatId (fpc.seatId);
                if (isPartyMember || fpc.EventstaffType != 0) {
                    CommonUtilBase.RenderChange (fpc.gameObject, true);
                    fpc.isRendering = true;
                    if (fpc.PetCtrl != null) {
                        fpc.PetCtrl.IsVisible = true;
                    }
                } else if (fpc.isRendering || fpc.IsModelRender) {
                    CommonUtilBase.RenderChange (fpc.gameObject, false);
                    fpc.isRendering = false;
                    if (fpc.PetCtrl != null) {
                        fpc.PetCtrl.IsVisible = false;
                    }
                }
            }
            return;
        }

        // Sorting nearest first makes the count cap keep the closest players; it reorders opcList
        // itself.
        opcList.Sort (CompareDistance);
        int drawCount = 0;
        // プレイヤーと他プレイヤーの距離を求める
        for (var i = 0; i < opcList.Count; i++) {
            var fpc = opcList [i];
            var sqMag = ((m_playerTrans.position - fpc.transform.position).sqrMagnitude);

            // Event staff skip every limit. With a limit of 10 and distance 30, the 11th nearest
            // other player is hidden even at 5 units, and one at 31 units (961 > 900) is hidden.
            if (fpc.EventstaffType == 0) {
                if (drawCount >= DRAW_PERSON_NUM || sqMag > (DRAW_DIST * DRAW_DIST) || fpc.IsBlackList) {
                    if (fpc.isRendering || fpc.IsModelRender) {
                        CommonUtilBase.RenderChange (fpc.gameObject, false);
                        fpc.isRendering = false;
                        if (fpc.PetCtrl != null) {
                            fpc.PetCtrl.IsVisible = false;
                        }
                    }
                    continue;
                }
            }

            // isHiding characters are not switched on but still use a slot. After showing, the
            // weapon is hidden if it is unsheathed during an emotion.
            if (!fpc.isRendering && !fpc.isHiding) {
                CommonUtilBase.RenderChange (fpc.gameObject, true);
                fpc.isRendering = true;
                if (fpc.PetCtrl != null) {
                    fpc.PetCtrl.IsVisible = true;
                }

                if (!fpc.IsSheathe () && fpc.getIsEmotioning ()) {
                    fpc.WeaponDispChange (false);
                }
            }

            // Event staff and characters that were already drawn also count toward the cap.
            drawCount++;
        }
    }


    private int CompareDistance (FieldPlayerController a, FieldPlayerController b) {
        var msqA = (m_playerTrans.position - a.transform.position).sqrMagnitude;
        var msqB = (m_playerTrans.position - b.transform.position).sqrMagnitude;

        // The difference of squared distances is truncated to int; for example, 4.0 and 4.6 give
        // (int)-0.6 = 0 and sort as equal.
        return (int)(msqA - msqB);
    }


    // フィールドの状態を読み取って、どんな状態かを計算する。
    public void CheckPvField (FieldElement ele) {
        // A null element skips straight to the server check.
        if (ele != null) {
            // A CONFLICT field rule, or a siege field, counts as PvP here. The
            // server-side display cap is raised to the PvP maximum and the rest of the checks are
            // skipped.
            if (ele.field_rule == FieldVsRule.CONFLICT || TowerAttackController.CheckSiegeField (ele.field_no)) {
                // This path also returns before the server check.
                NetManager.inst.opcDispMaxCount = MAX_PVP_PERSON_NUM;
                m_isPvpField = true;
                return;
            }
        }

        //WvWサーバーの場合
        if (GameConstants.IsWvWServer (ServerInfo.currentServerInfo.worldNo)) {
            NetManager.inst.opcDispMaxCount = MAX_PVP_PERSON_NUM;
            m_isPvpField = true;
        } else {
            // 通常のOPC表示。
            NetManager.inst.opcDispMaxCount = 25;
            m_isPvpField = false;
        }
    }


	/// <summary>
	/// True only on a PvP field when the given team is NONE and the local player's cached team is
	/// not; a null argument never equals NONE, so it returns false.
	/// </summary>
	public bool IsSpectator(GameConstants.TeamType? fpc){
		//
		// 対戦フィールドで観戦者の場合の処理
		if( m_isPvpField == true ) {
			if (fpc == GameConstants.TeamType.NONE) {
				// 相手チームの場合
				if (m_playerType != GameConstants.TeamType.NONE) {
					return true;
				}
			}
		}
		return false;
	}

    //受信AmfUdpよりFieldPlayerControllerのBloackList制御変数へのセッター
    public void BlackListRegist(int player_No, bool isBlackList) {
        // Sets the flag on every character with this player number, not just the first.
        for( int i = 0; i < opcList.Count; i++) {
            FieldPlayerController fpc = opcList[i];

            if ( player_No != fpc.fieldPlayer.playerNo) {
                continue;
            }
            fpc.IsBlackList = isBlackList;
        }
    }

    /// <summary>
    /// Only characters with IsBlackListResist set are affected.
    /// </summary>
    public void SetBlackListEffectRender( bool isRender ) {
        for ( int i = 0; i < opcList.Count;i++) {
            FieldPlayerController fpc = opcList[i];
            if (fpc.IsBlackListResist == false) {
                continue;
            }
            fpc.SetEffectRender( isRender );
        }
    }

    public void UpdateLifeBarPanel() {
        for( int i = 0;i < opcList.Count;i++) {
            // Refreshes the life bar colour of every character in list order.
            opcList[i].LifeBarColorUpdate();
        }
    }

    public void SetRenderQueue(int queue) {

        // Reverse loop with null entries skipped; ResetRenderQueue below walks the list the same
        // way.
        for (int i = opcList.Count-1; i >= 0; i--) {
            FieldPlayerController opc = opcList[i];
            if (opc == null) {
                continue;
            }

            opc.SetRenderQueue( queue );
        }
    }
    public void ResetRenderQueue() {

        for (int i = opcList.Count-1; i >= 0; i--) {
            FieldPlayerController opc = opcList[i];
            if (opc == null) {
                continue;
            }

            opc.ResetRenderQueue();
        }
    }
}
