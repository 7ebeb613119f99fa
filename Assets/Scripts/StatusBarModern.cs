/*
 * Draws a player status bar with a level label, HP and SP gauges with their labels, an experience
 * gauge that eases toward its target, and a row of status-effect icons. SetStatus pushes values
 * into the widgets through the Update* overrides. UpdateExp only raises a flag, and Update then
 * animates the experience gauge and lays out the icons each frame once playerStatus is set. Icons
 * live in the inherited effectList, and each create, delete or reset path sets effectCount back to
 * the list length. Rescale shrinks the whole bar so it fits between the chat window and the
 * minimap.
 */
using UnityEngine;

/// <summary>
/// ステータスバー（モダン）
/// </summary>
public class StatusBarModern : StatusBar
{
//-------------------------------------------------------
// メンバー変数
//-------------------------------------------------------
	[SerializeField] private UILabel lvLabel;			// レベル
	[SerializeField] private UISprite hpBar;			// HPゲージ
	[SerializeField] private UISprite spBar;			// SPゲージ
	[SerializeField] private UISprite hpBarMask;		// HPゲージ（マスク）
	[SerializeField] private UISprite spBarMask;		// SPゲージ（マスク）
	[SerializeField] private UILabel hpLabel;			// HP（現在値）
	[SerializeField] private UILabel spLabel;			// SP（現在値）
	[SerializeField] private UILabel hpMaxLabel;		// HP（最大値）
	[SerializeField] private UILabel spMaxLabel;		// SP（最大値）
	[SerializeField] private UIFilledSprite expGauge;	// 経験値ゲージ
	[SerializeField] private UISlicedSprite bgSprite;	// 背景画像
	/// <summary>
	/// Origin of the first visible icon; UpdateEffectPosition places each further icon 35 units to
	/// its right.
	/// </summary>
	[SerializeField] private Vector3 statusEffectIconOffset;// ステータス効果アイコン位置調整

	/// <summary>
	/// Multiplied by Time.deltaTime to give the Lerp factor: at 60 fps and 3.0, each frame closes
	/// about 5% of the remaining gap.
	/// </summary>
	[SerializeField] private float expSpeed = 3.0f;		// 経験値の増加速度係数
	[SerializeField] private float widthOffset;			// 幅調整値
	/// <summary>
	/// Added after the bar's right edge when positioning a gauge mask.
	/// </summary>
	[SerializeField] private float maskOffset;			// ゲージマスク調整値

	/// <summary>
	/// Full-length x scale, captured in Awake, that the gauge formulas scale against.
	/// </summary>
	private float hpBarW;								// HPゲージの長さ
	private float spBarW;								// SPゲージの長さ
	/// <summary>
	/// Taken from the HP bar only, but used as the minimum length for both the HP and SP gauges.
	/// </summary>
	private float border { get; set; }					// ゲージのサイドボーダー
	/// <summary>
	/// Set by UpdateExp and cleared after one animation step.
	/// </summary>
	private bool isExpUpdate { get; set; }				// 経験値更新フラグ

	/// <summary>
	/// Margin subtracted from the free width in Rescale.
	/// </summary>
	private readonly float OFF_SET = 20.0f;
	/// <summary>
	/// Includes this object's own scale, so after Rescale a rate of 0.5 halves the reported width.
	/// </summary>
	public override float width { get {return transform.localScale.x * (bgSprite.transform.localScale.x + widthOffset); } }
	private bool visible;
	private float minimapWidth { get { return MiniMapWindow.inst.width; } }
	private float chatWindowWidth { get { return UIManager.inst.mainUi.chat_window.logWindowWidth; } }

//-------------------------------------------------------
// メンバー関数
//-------------------------------------------------------
	public override bool Visible { 
		get { return visible; }
		set
		{
			visible = value;
			// Toggles the whole child hierarchy, not only this component.
			CommonUtilBase.SetActiveRecursively(gameObject, visible);
		}
	}

	
	/// <summary>
	/// 再表示処理
	/// 画面が横になるとチャットウインドウ（ログ、入力フィールド）やミニマップが重なり、見えなくなってしまうので、
	/// 該当領域に被らないようステータスバーをリスケールする
	/// </summary>
    public override void Rescale()
    {
        float statusBarWidth = bgSprite.transform.localScale.x;
        
        // Example: root 1280, chat 600, minimap 300 and margin 20 leave 360; with a background
        // scale of 400 the rate is 0.9. Clamp01 means the bar is never enlarged, and a negative
        // free width gives 0.
        float maxWidthForDrawable = (GameSystemBase.UIRootWidth) - chatWindowWidth - minimapWidth - OFF_SET;

        float scaleRate = Mathf.Clamp01(maxWidthForDrawable / statusBarWidth);

        transform.localScale = new Vector3(scaleRate, scaleRate, 1.0f);
    }

	/// <summary>
	/// ステータスバー初期化
	/// </summary>
	public override void InitStatusBar(PlayerController plCtrl)
	{
		// 親処理
		base.InitStatusBar(plCtrl);

		// ステータス再設定
		StatusReset(playerStatus);

		// 効果再設定
		EffectReset();
	}

	protected override void Awake()
	{
		base.Awake();
		// Without these captures the gauge formulas work from zero widths and a zero border.
		border = hpBar.border.z;
		hpBarW = hpBar.transform.localScale.x;
		spBarW = spBar.transform.localScale.x;
	}

	protected override void Update()
	{
		// 親処理
		base.Update();

		// ステータス不正
		if (playerStatus == null)
		{
			return;
		}

		// 経験値アニメーション
		UpdateExpAnimation();

		// アイコン表示位置更新
		UpdateEffectPosition();
	}

	/// <summary>
	/// アイコン表示位置更新
	/// </summary>
	private void UpdateEffectPosition()
	{
		int effctCount = 0;
		int i = 0;

		// 表示上限を超えている場合は新しいアイコンから表示する
		if (effectList.Count > MAX_ICON)
		{
			// Starts at the newest MAX_ICON icons; with 7 icons and a limit of 5, indices 2 to 6
			// fill slots 0 to 4.
			i = effectList.Count - MAX_ICON;
		}

		// 表示するアイコンを左から並べる
		for (effctCount = 0; i < effectList.Count; i++, effctCount++)
		{
			effectList[i].obj.GetComponent<UISprite>().enabled = true;
			effectList[i].obj.transform.localPosition = statusEffectIconOffset + new Vector3(effctCount * 35, 0, 0);
		}

		// 表示上限を超えた古いアイコンを非表示にする
		for (i = effectList.Count - MAX_ICON - 1; i >= 0; i--)
		{
			// Starts at the last index not shown; when the count is within the limit the start is
			// negative and nothing is hidden.
			effectList[i].obj.GetComponent<UISprite>().enabled = false;
		}
	}

	/// <summary>
	/// ステータス設定
	/// </summary>
    public override void SetStatus(PlayerStatus status)
    {
        base.SetStatus(status);

        UpdateLevel();
        UpdateHpGauge();
        UpdateHpText();
        UpdateSpGauge();
        UpdateSpText();
        // Unlike UpdateExpAnimation, this snaps the gauge straight to the ratio with no easing.
        expRate = (float)exp / (float)playerStatus.needExperience;
        expGauge.fillAmount = expRate;
    }

    /// <summary>
    /// ステータス効果アイコン生成 (バフ・デバフ)
    /// </summary>
    /// <param name="in_dispTime">表示時間</param>
    /// <param name="effTexName">アイコン画像</param>
    /// <param name="id">ステータス効果ID</param>
    public override void StatusEffectCreate(float in_dispTime, string effTexName, int id = 0)
	{
		// The texture name doubles as the object name, so the duplicate check and the
		// delete-by-name match on the texture.
		StatusEffectCreate (in_dispTime, effTexName, effTexName, id);
	}

	/// <summary>
	/// ステータス効果アイコン生成 (バフ・デバフ)
	/// </summary>
	/// <param name="in_dispTime">表示時間</param>
	/// <param name="effTexName">アイコン画像</param>
	/// <param name="objName">アイコンのオブジェクト名</param>
	/// <param name="id">ステータス効果ID</param>
	public override void StatusEffectCreate(float in_dispTime, string effTexName, string objName, int id)
	{
        //名前をつけておかないと消えないため追加
        string tempObjName = objName;

        // Icons whose object was destroyed convert to false and are skipped.
        bool exsist = effectList.Exists(buff =>
            buff.obj && buff.obj.name == tempObjName
         );

        //同一効果を持っているなら新たに生成しない
        if (exsist)
		{
			return;
		}

		// 効果アイコン生成
		UISprite icon = StatusEffectIcon.StatusEffectCreate(this.gameObject, playerControl, in_dispTime, effTexName);
		// When creation fails, nothing is added and the count is unchanged.
		if (icon == null)
		{
			return;
		}
		
		// Only a starting spot; the UpdateEffectPosition call below re-lays every icon from
		// statusEffectIconOffset.
		icon.transform.localPosition = new Vector3 (35 + 35 * effectCount, -92.0f, 0);
		//画面に合わせて縮小する
		icon.transform.localScale = new Vector3 (28, 28, 1);
		// This name is the key for the duplicate check and for StatusEffectDelete(string).
		icon.gameObject.name = tempObjName;

		// アイコン情報追加
		effectList.Add (new BuffIcon (icon.gameObject, id, false));
		
		// アイコン数更新
		effectCount = effectList.Count;
		
		// エフェクト位置更新
		UpdateEffectPosition ();
	}

	/// <summary>
	/// アイコンのみ画面に表示
	/// </summary>
	/// <param name="effTexName">アイコン画像</param>
	/// <param name="id">ステータス効果ID</param>
	public override void IconCreate(string effTexName, int id, bool isReset)
	{
		// 効果アイコン生成
		var icon = NGUITools.AddSprite (this.gameObject, AtlasResources.inst.main_atlas2, effTexName);
		// There is no duplicate check here, so the same texture added twice gives two icons;
		// isReset decides whether ResetIcon removes it.
		if (icon == null)
		{
			return;
		}
		icon.transform.localPosition = new Vector3 (35 + 35 * effectCount, -92.0f, 0);
		icon.transform.localScale = new Vector3 (28, 28, 1);
		icon.gameObject.name = effTexName;
		// アイコン情報追加
		effectList.Add (new BuffIcon (icon.gameObject, id,isReset));
		
		// アイコン数更新
		effectCount = effectList.Count;
		// エフェクト位置更新
		UpdateEffectPosition ();
	}

	/// <summary>
	///  ステータス効果アイコン削除(バフ・デバフ)
	/// </summary>
	/// <param name="effTexName">画像名</param>
	public override void StatusEffectDelete(string effTexName)
	{
		// 該当する効果アイコンを破棄
		foreach (BuffIcon buff in effectList)
		{
			// Destroyed Unity objects compare equal to null and are skipped.
			if (buff.obj != null)
			{
				// アイコンテクスチャ名と削除対象名が一致している
				if (buff.obj.name == effTexName)
				{
					// DestroyImmediate makes obj null at once, so the RemoveAll below drops these
					// entries in the same call; the list itself can't be changed inside the
					// foreach.
					DestroyImmediate (buff.obj);
				}
			}
		}

		// 効果アイコンリセット・アイコン情報削除
		effectList.RemoveAll(buff => buff.obj == null);
		
		// アイコン数更新
		effectCount = effectList.Count;
	}

	/// <summary>
	/// ステータス効果アイコン削除(バフ・デバフ)
	/// </summary>
	/// <param name="id">ステータス効果ID</param>
	public override void StatusEffectDelete(int id)
	{
		// 該当する効果アイコンを破棄
		foreach (BuffIcon buff in effectList)
		{
			if (buff.obj != null)
			{
				if (buff.id == id)
				{
					// Every icon carrying this id is removed, including several created with the
					// default id 0.
					DestroyImmediate(buff.obj);
				}
			}
		}
		
		// 効果アイコンリセット・アイコン情報削除
		effectList.RemoveAll(buff => buff.obj == null);
		
		// アイコン数更新
		effectCount = effectList.Count;
	}

	/// <summary>
	/// ステータスリセット
	/// </summary>
	/// <param name="status">ステータス（更新用）</param>
	private void StatusReset(PlayerStatus status)
	{
		// レベル・HP・SP
		lv        = 0;
		// Clears only the cached values; no gauge or label is redrawn here.
		hp        = 0;
		maxHp     = 0;
		sp        = 0;
		maxSp     = 0;

		// 経験値
		expGauge.fillAmount = 0.0f;
		exp        	= 0;
		expRate    	= 0.0f;
		// Cleared so that the animation does not drive the gauge to full for a stale level-up.
		LvUpFlag   	= false;        // レベルアップフラグ

	}

	/// <summary>
	/// 効果リセット
	/// </summary>
	private void EffectReset()
	{
		// 持っている効果アイコンを全部破棄
		foreach (BuffIcon buff in effectList)
		{
			// The second argument lets Unity destroy the object even when it is an asset.
			DestroyImmediate(buff.obj, true);
		}
		// The destroyed icons leave the list (the next icon lays out the listed ones).
		effectList.Clear();
		
		// アイコン数
		effectCount = 0;
	}

	/// <summary>
	/// Removes only icons flagged isReset; StatusEffectCreate always passes false, so those icons
	/// survive.
	/// </summary>
	public override void ResetIcon()
	{
		// リセット対象の効果アイコンを破棄
		foreach (BuffIcon buffIcon in effectList)
		{
			if (buffIcon.obj != null)
			{
				if (buffIcon.isReset)
				{
					DestroyImmediate (buffIcon.obj);
				}
			}
		}
		// 効果アイコンリセット・アイコン情報削除
		effectList.RemoveAll(buff => buff.obj == null);

		// アイコン数更新
		effectCount = effectList.Count;
	}

    /// <summary>
    /// HPテキスト更新
    /// </summary>
    protected override void UpdateHpText()
    {
        // maxHp is refreshed from playerStatus here, while the hp shown is the value already held
        // in the field.
        maxHp         = playerStatus.maxHp;
        hpLabel.text  = hp.ToString();
        hpMaxLabel.text = "StatusWindow.Label007" + maxHp.ToString();
    }

    /// <summary>
    /// HPゲージ更新
    /// </summary>
    protected override void UpdateHpGauge()
    {
        Vector3 scale = hpBar.transform.localScale;

        // バー表示処理
        scale.x = (hpBarW - border) * hpRate / 100.0f + border;
        // バー表示が０以下
        if (scale.x <= 0.0f)
        {
            // 小数点以下の値（0.0001f）を代入
            scale.x =  0.0001f;
        }
        // With border 10 the mask turns on at 20 or less, that is at an HP rate of about 5.3% or
        // below.
        hpBar.transform.localScale = scale;

        // バーがサイドボーダーの２倍以下の場合、マスクを表示
        hpBarMask.enabled = (scale.x <= border * 2);

        // バーに位置合わせ
        hpBarMask.transform.SetLocalPosX(hpBar.transform.localPosition.x + scale.x + maskOffset);
    }

    /// <summary>
    /// SPテキスト更新
    /// </summary>
    protected override void UpdateSpText()
    {
        // Unlike UpdateHpText, maxSp is not re-read from playerStatus here.
        spLabel.text    = sp.ToString();
        spMaxLabel.text = "StatusWindow.Label008" + maxSp.ToString();
    }

    /// <summary>
    /// SPゲージ更新
    /// </summary>
    protected override void UpdateSpGauge()
    {
        // Uses the sp/maxSp ratio rather than a percentage: width 200, border 10, sp 30 and maxSp
        // 60 give 105.
        Vector3 scale = spBar.transform.localScale;

        // バー表示処理
        scale.x = (spBarW - border) * sp / maxSp + border;

        // バー表示が０以下
        if (scale.x <= 0.0f)
        {
            // 小数点以下の値（0.0001f）を代入
            scale.x =  0.0001f;
        }

        // The clamp above keeps the scale positive, so the sprite never reaches zero or negative
        // width.
        spBar.transform.localScale = scale;

        // バーがサイドボーダーの２倍以下の場合、マスクを表示
        spBarMask.enabled = (scale.x <= border * 2);

        // バーに位置合わせ
        spBarMask.transform.SetLocalPosX(spBar.transform.localPosition.x + scale.x + maskOffset);
    }

    /// <summary>
    /// 経験値更新
    /// </summary>
    protected override void UpdateExp()
    {
        // 更新フラグ立て
        isExpUpdate = true;
    }

    /// <summary>
    /// レベル値更新
    /// </summary>
    protected override void UpdateLevel()
    {
        // Sets the cached level, which is then shown on the label.
        lv = playerStatus.level;
        
        lvLabel.text  = lv.ToString();
    }

    /// <summary>
    /// 経験値更新アニメーション
    /// </summary>
    private void UpdateExpAnimation()
    {
        // 更新要求あり、またはゲージが目標値に達していない
        if (isExpUpdate || expRate != expGauge.fillAmount)
        {
            // レベルアップ時はゲージをＭＡＸまで伸ばす
            if (LvUpFlag)
            {
                // This branch runs every frame while the gauge differs from expRate, even after
                // isExpUpdate has been cleared.
                expRate = 1.0f;
            }
            else
            {
                // Example: 250 of 1000 needed gives a target of 0.25.
                expRate = (float)exp / (float)playerStatus.needExperience;
            }

            // ゲージ更新
            expGauge.fillAmount = Mathf.Lerp(expGauge.fillAmount, expRate, Time.deltaTime * expSpeed);

            // レベルアップ時にゲージが一杯になってたらゲージ0にする
            if (LvUpFlag && expGauge.fillAmount >= 0.99f)
            {
                // The next frames recompute expRate from exp, so the gauge grows again from empty
                // toward the new level's ratio.
                expGauge.fillAmount = 0.0f;

                // フラグリセット
                LvUpFlag = false;
            }

            // 経験値更新フラグリセット
            isExpUpdate = false;
        }
    }
}
