/// <summary>
/// ステータス情報UI
/// </summary>

using UnityEngine;

/// <summary>
/// Status bar with level, HP and SP bars and labels, an animated experience gauge and a row of
/// status effect icons; icon entries live in effectList and effectCount is re-synced to its Count
/// after each add or remove.
/// </summary>
public class StatusBarClassic : StatusBar
{
    #region define
    /// <summary>
    /// Gap subtracted in Rescale along with the minimap and chat window widths.
    /// </summary>
    readonly float OFF_SET = 20f;	// ミニマップとチャットウィンドウとの距離
    #endregion
    #region UNITY_EDITOR
    //Header("Labels")]
    [SerializeField]
    UILabel lvLabel;


    //Header("Bars")]
    [SerializeField]
    UISprite hpBar;
    [SerializeField]
    UISprite spBar;


    //Header("Decimal value Bars")]
    [SerializeField]
    UILabel hpLabel;
    [SerializeField]
    UILabel spLabel;
    [SerializeField]
    UILabel hpMaxLabel;
    [SerializeField]
    UILabel spMaxLabel;
    /// <summary>
    /// Full bar widths read in Awake; the gauges scale these as the 100% length.
    /// </summary>
    float hpBarW;
    float spBarW;

    // Exp
    [SerializeField]
    UIFilledSprite expGauge;
    [SerializeField]
    float expSpeed = 3f;


    //Header("BG")]
    [SerializeField]
    UISlicedSprite bgSprite;


    [SerializeField]
    Vector3 statusEffectIconOffset = Vector3.zero;
    #endregion UNITY_EDITOR
    /// <summary>
    /// Set by UpdateExp so the next Update runs one animation step even when expRate already equals
    /// the gauge fill.
    /// </summary>
    bool isExpUpdate
    {
        get;
        set;
    }

    float minimapWidth
    {
        get
        {
            return MiniMapWindow.inst.width;
        }
    }

    float chatWindowWidth
    {
        get
        {
            return UIManager.inst.mainUi.chat_window.logWindowWidth;
        }
    }

    bool visible;
    /// <summary>
    /// Setting this also activates or deactivates the whole GameObject hierarchy, so Update stops
    /// while it is hidden.
    /// </summary>
    public override bool Visible
    {
        set
        {
            visible = value;
            CommonUtilBase.SetActiveRecursively(gameObject, visible);
        }

        get
        {
            return visible;
        }
    }

    #region Initialize method
    /// <summary>
    /// Shrinks the bar to fit the space beside the chat window and minimap, e.g. root 1280 − chat
    /// 400 − minimap 200 − 20 = 660 over a background of 800 gives 0.825; Clamp01 means it never
    /// grows past 1.
    /// </summary>
    public override void Rescale()
    {
        float bg_width = bgSprite.transform.localScale.x;
        float dspWitdh = GameSystemBase.UIRootWidth - chatWindowWidth - minimapWidth - OFF_SET;
        float scale = dspWitdh / bg_width;
        scale = Mathf.Clamp01(scale);
        transform.localScale = new Vector3(scale, scale, 1.0f);
    }

    /// <summary>
    /// Base init runs first; then the cached values are zeroed and existing icons destroyed.
    /// </summary>
    public override void InitStatusBar(PlayerController plCtrl)
    {
        base.InitStatusBar(plCtrl);

        StatusReset(playerStatus);
        EffectReset();
    }
    #endregion Initialize method

    #region updateGUI Methods
    /// <summary>
    /// Captures the bar widths before any gauge update changes the scales.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        hpBarW = hpBar.transform.localScale.x;
        spBarW = spBar.transform.localScale.x;
    }

    /// <summary>
    /// Experience animation and icon layout run only once a player status exists.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (playerStatus != null)
        {
            UpdateExpAnimation();
            UpdateEffectPosition();
        }
    }

    ///<summary>
    ///エフェクト画像の並び位置更新処理
    ///</summary>
    void UpdateEffectPosition()
    {
        // 数が規定数より大きいかどうかで処理分岐
        int j = 0;
        // i is the first list index shown, so only the newest MAX_ICON entries get positions.
        int i = 0;
        if (effectList.Count > MAX_ICON)
        {
            // 数が規定数より大きい場合は新しいものから規定数分だけ表示
            i = effectList.Count - MAX_ICON;
        }

        j = 0;
        for (; i < effectList.Count; i++)
        {
            var buff = effectList[i];
            buff.obj.GetComponent<UISprite>().enabled = true;
            // Shown icons are packed left to right 35 units apart from the offset, e.g. with
            // MAX_ICON 5 and 7 entries, indices 2 to 6 land at x offsets 0 to 140.
            buff.obj.transform.localPosition = statusEffectIconOffset + new Vector3(j * 35, 0, 0);
            j += 1;
        }

        // 規定数を超えた古いアイコンは非表示
        for (i = (effectList.Count - MAX_ICON - 1); i >= 0; i--)
        {
            // Starts at Count − MAX_ICON − 1 (index 1 in the example) and hides down to 0; when
            // Count ≤ MAX_ICON the start is negative and nothing is hidden.
            var buff = effectList[i];
            buff.obj.GetComponent<UISprite>().enabled = false;
        }
    }
    #endregion updateGUI Methods

    #region player status setting methods

    /// <summary>
    /// ステータスバーのステータス情報更新
    /// </summary>
    /// <param name='status'>
    /// ステータス情報
    /// </param>
    public override void SetStatus(PlayerStatus status)
    {
        base.SetStatus(status);
        UpdateLevel();
        UpdateHpGauge();
        UpdateHpText();
        UpdateSpGauge();
        UpdateSpText();

        // The gauge jumps straight to the new ratio here, e.g. 300 of 1000 needed gives 0.3, with
        // no animation.
        expRate = (float)exp / playerStatus.needExperience;
        // 経験値バー
        expGauge.fillAmount = expRate;
    }

    /// <summary>
    /// ステータス異常アイコンの作成
    /// </summary>
    /// <param name='in_dispTime'>表示時間</param>
    /// <param name='effTexName'>テクスチャ名</param>
    /// <param name='id'>対象ステータスエフェクトID</param>
    public override void StatusEffectCreate(float in_dispTime, string effTexName, int id = 0)
    {
        // Uses the texture name as the object name, so the duplicate check matches on texture
        // name.
        StatusEffectCreate(in_dispTime, effTexName, effTexName, id);
    }

    /// <summary>
    /// ステータス異常アイコンの作成
    /// </summary>
    /// <param name='in_dispTime'>表示時間</param>
    /// <param name='effTexName'>テクスチャ名</param>
    /// <param name='objName'>プレハブにつける名前</param>
    /// <param name='id'>対象ステータスエフェクトID</param>
    public override void StatusEffectCreate(float in_dispTime, string effTexName, string objName, int id)
    {

        //同名の場合はなにもしない
        if (effectList.Exists(buff => buff.obj.name == objName))
            return;

        #region UI作成
        // エフェクトアイコンを作成
        var icon = StatusEffectIcon.StatusEffectCreate(this.gameObject, playerControl, in_dispTime, effTexName);

        // シーケンスNoではなく、エフェクト登録数でオフセットの計算をするように変更
        float offset = 35 + 35 * effectCount;
        // エフェクトアイコンの位置のオフセットを追加
        icon.transform.localPosition = new Vector3(offset, -92, 0);
        // This position and scale are provisional; UpdateEffectPosition at the end sets the final
        // slot.
        icon.transform.localScale = new Vector3(28f, 28f, 1);

        //リストへ追加
        if (icon != null)
        {
            icon.name = objName;
            // Icons made here always have isReset false, so ResetIcon leaves them alone.
            effectList.Add(new BuffIcon(icon.gameObject, id, false));
            // 現在登録されているエフェクトの数をインクリメント
            effectCount = effectList.Count;
        }
        else
            return;
        #endregion

        // 位置更新用の処理
        UpdateEffectPosition();
    }


    /// <summary>
    /// ステータス異常アイコンの作成再生成するアイコン
    /// </summary>
    /// <param name='effTexName'>アイコン名</param>
    /// <param name='id'>対象ステータスエフェクトID</param>
    /// <param name='isReset'>バトル終了時に同時it削除するかどうか</param>
    public override void IconCreate(string effTexName, int id, bool isReset)
    {
        //ステータスアイコンを追加
        UISprite icon = NGUITools.AddSprite(this.gameObject, AtlasResources.inst.main_atlas2, effTexName);

        #region UI作成
        // アイコンが作成されるか
        if (icon != null)
        {
            // The name is what the string overload of StatusEffectDelete matches on.
            icon.name = effTexName;
            // 再生成するみたいではない情報が送られて来たのでそれの処理
            icon.transform.localScale = new Vector3(28f, 28f, 1);
            // シーケンスNoではなく、エフェクト登録数でオフセットの計算をするように変更
            float offset = 35 + 35 * effectCount;
            icon.transform.localPosition = new Vector3(offset, -92, 0);
            // isReset marks the icon for removal by ResetIcon.
            effectList.Add(new BuffIcon(icon.gameObject, id, isReset));
            // 現在登録されているエフェクトの数をインクリメント
            effectCount = effectList.Count;
        }
        else
            return;
        #endregion

        // 位置更新用の処理
        UpdateEffectPosition();
    }

    /// <summary>
    /// ステータス異常アイコンの削除
    /// </summary>
    /// <param name='effTexName'>
    /// テクスチャ名
    /// </param>
    public override void StatusEffectDelete(string effTexName)
    {
        foreach (BuffIcon buff in effectList)
        {
            if (buff.obj != null)
            {
                //s削除
                if (buff.obj.name == effTexName)
                {
                    // DestroyImmediate makes the reference compare equal to null under Unity's
                    // equality, which the RemoveAll below relies on; every entry with a matching
                    // name is destroyed.
                    Object.DestroyImmediate(buff.obj);
                }
            }
        }

        //nullになってたら削除。所見では呼び出しそばのみで呼ぶように。
        effectList.RemoveAll(buff => buff.obj == null);

        //リストのカウント再セット
        //現在登録されているエフェクトの数をデクリメント
        effectCount = effectList.Count;
    }

    /// <summary>
    /// ステータス異常アイコンの削除
    /// </summary>
    /// <param name='id'>対象ステータスエフェクトID</param>
    public override void StatusEffectDelete(int id)
    {
        // Removes every icon with this id, so icons sharing an id go together.
        foreach (BuffIcon buff in effectList)
        {
            if (buff.obj != null)
            {
                //s削除
                if (buff.id == id)
                {
                    Object.DestroyImmediate(buff.obj);
                }
            }
        }

        //nullになってたら削除。所見では呼び出しそばのみで呼ぶように。
        effectList.RemoveAll(buff => buff.obj == null);

        //リストのカウント再セット
        //現在登録されているエフェクトの数をデクリメント
        effectCount = effectList.Count;
    }

    /// <summary>
    /// ステータスバーステータス情報リセット
    /// </summary>
    /// <param name='status'>
    /// ステータス情報
    /// </param>
    private void StatusReset(PlayerStatus status)
    {
        // バーの長さの倍率
        lv = 0;
        // The display values go to zero so the next SetStatus fills them again from the status.
        hp = 0;
        maxHp = 0;
        sp = 0;
        maxSp = 0;
        exp = 0;
        expRate = 0;
        // レベルアップ中かどうか
        LvUpFlag = false;
        // 経験値ゲージ初期化
        expGauge.fillAmount = 0f;
    }

    /// <summary>
    /// Destroys every icon object and sets effectCount to 0; the list itself is not cleared here.
    /// </summary>
    private void EffectReset()
    {
        foreach (BuffIcon buff in effectList)
        {
            //削除
            DestroyImmediate(buff.obj, true);
        }

        effectCount = 0;
    }

    /// <summary>
    /// ステータス異常アイコンのリセット
    /// </summary>
    public override void ResetIcon()
    {
        // Only entries flagged isReset are destroyed; the rest stay in the list in their order.
        foreach (BuffIcon buff in effectList)
        {
            if (buff.obj != null)
            {
                //バトル終了時に削除するアイコンのみ削除
                if (buff.isReset)
                {
                    Object.DestroyImmediate(buff.obj);
                }
            }
        }

        //nullになってたら削除。所見では呼び出しそばのみで呼ぶように。
        effectList.RemoveAll(buff => buff.obj == null);
        //リストのカウント再セット
        //現在登録されているエフェクトの数をデクリメント
        effectCount = effectList.Count;
    }
    #endregion

    #region status update
    /// <summary>
    /// ステータスバーの表示幅
    /// </summary>
    public override float width
    {
        get
        {
            // Width on screen is the background width times the scale from Rescale, e.g. 800 ×
            // 0.825 = 660.
            return transform.localScale.x * bgSprite.transform.localScale.x;
        }
    }

    /// <summary>
    /// HP表示部分の更新処理
    /// </summary>
    protected override void UpdateHpText()
    {
        // The maximum is read fresh from the status, while hp comes from the base class.
        maxHp = playerStatus.maxHp;
        hpLabel.text = hp.ToString();
        hpMaxLabel.text = "/ " + maxHp;
    }

    /// <summary>
    /// HPゲージの更新処理
    /// </summary>
    protected override void UpdateHpGauge()
    {
        Vector3 localScale = hpBar.transform.localScale;

        // If the current scale is zero or below, this call sets only 0.0001 and the proportional
        // width is set on the next call.
        if (localScale.x <= 0.0f)
        {
            // 0にすると非表示になるので0.0001に変更
            localScale.x = 0.0001f;
        }
        else
        {
            // hpRate is treated as a percentage, e.g. width 200 at 50 gives 100.
            localScale.x = hpBarW * hpRate / 100;
        }

        hpBar.transform.localScale = localScale;
    }

    /// <summary>
    /// SP表示用の部分の更新
    /// </summary>
    protected override void UpdateSpText()
    {
        spLabel.text = sp.ToString();
        // The maximum is shown as given, after a slash, beside the current value.
        spMaxLabel.text = "/ " + maxSp;
    }

    /// <summary>
    /// SPゲージの更新処理
    /// </summary>
    protected override void UpdateSpGauge()
    {
        Vector3 localScale = spBar.transform.localScale;

        if (localScale.x <= 0.0f)
        {
            // 0にすると非表示になるので0.0001に変更
            localScale.x = 0.0001f;
        }
        else
        {
            // Proportional width, e.g. 150 × 30 / 60 = 75.
            localScale.x = spBarW * sp / maxSp;
        }

        spBar.transform.localScale = localScale;
    }

    /// <summary>
    /// 経験値表示部分の更新
    /// </summary>
    protected override void UpdateExp()
    {
        // The gauge itself moves in UpdateExpAnimation on later frames.
        isExpUpdate = true;
    }
    
    protected override void UpdateLevel()
    {
        lv = playerStatus.level;
        // The level is copied from the status into the base field before it is shown.
        lvLabel.text = lv.ToString();

    }

    

    //Exp Bar
    void UpdateExpAnimation()
    {
        // Runs every frame until the fill reaches the target, since a Lerp step rarely lands on it
        // exactly.
        if (isExpUpdate || expRate != expGauge.fillAmount)
        {
            // レベルが上がった場合はその時点での最大の要求経験値を返すみたいなので、ゲージをMAXまで持ってから0にする。
            if (LvUpFlag)
            {
                expRate = 1.0f;
            }
            else
            {
                expRate = (float)exp / playerStatus.needExperience;
            }

            // Moves a fraction of the gap each frame, e.g. fill 0.2, target 0.6, deltaTime 0.016
            // and speed 3 give t 0.048 and a fill of 0.2192.
            expGauge.fillAmount = Mathf.Lerp(expGauge.fillAmount, expRate, Time.deltaTime * expSpeed);

            if (LvUpFlag && expGauge.fillAmount >= 0.99f)
            {
                // After a level up the gauge fills to the end, then snaps to empty; later frames
                // move it toward exp / needExperience from zero.
                expGauge.fillAmount = 0f;
                LvUpFlag = false;
            }

            isExpUpdate = false;
        }
    }
    #endregion
}
