/*
 * Builds and animates one floating damage number from pooled NGUI sprites, one sprite per digit
 * plus an optional critical mark, all child widgets of this object. CreatePool must run first to
 * allocate the sprites and the digit array, since Awake leaves them null. SetDamageSprites then
 * stores the hit data and assigns digit images. After that, the caller polls UpdateSprites each
 * frame until it returns false. Destroy returns the used sprites to a blank pooled state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DamageSprites : MonoBehaviour
{
    private int  damageValue;
    private Vector3 dmgPos;
    private float startTime;

    private List<UISprite>  numSprites;             // 数字表示用のスプライト配列

    /// <summary>
    /// Holds the digit value (0 to 9) shown by each sprite at the same index, and UpdateSprites
    /// uses it to look up that digit's original size.
    /// </summary>
    private int[] dmgSpritesVals;                   // 仕事ダメ桁ごとの値
    private int numDigits;                          // ダメージ桁数

    private UISprite    critSprite;                  // クリティカル表記
    private float critSpriteW;                      // クリエイティカルのスプライト幅
    private float critSpriteH;                      // クリエイティカルのスプライト高さ

    private bool    isCritical;

    private Color   spriteColor;                    // ダメージ表示のカラー
    private float   spriteScale;                    // ダメージ表示のスケール

    /// <summary>
    /// Both seat numbers are only stored here and exposed through the properties. Nothing else in
    /// this class reads them.
    /// </summary>
    private SeatNo  seatNo;
    private SeatNo  ownerSeatNo;
    public float StartTime { get { return startTime; } set { startTime = value; } }
    public SeatNo SeatNo { get { return seatNo; } set { seatNo = value; } }
    public SeatNo OwnerSeatNo { get { return ownerSeatNo; } set { ownerSeatNo = value; } }

    DamageView.CommonElements commonElements;

    // スプライトの最大数
    private const int   SPRITES_MAX = 7;

    private const string UISPRITE_POOL_NAME = "UISpritePool";
    //------------------------------------------------------
    //				パブリック
    //------------------------------------------------------
    // 初期化
    void Awake()
    {
        damageValue    = 0;
        dmgPos          = Vector3.zero;
        startTime       = 0.0f;
        critSprite      = null;
        dmgSpritesVals  = null;
        numDigits       = 0;
        critSpriteW     = 0.0f;
        critSpriteH     = 0.0f;
        isCritical      = false;
        spriteColor     = Color.white;
        spriteScale     = 0.0f;
        numSprites      = null;

        seatNo      = 0;
        ownerSeatNo = 0;
    }

    //---------------------------------------
    // ダメージスプライトのプールを生成する
    //---------------------------------------
    public void CreatePool()
    {
        // Creates SPRITES_MAX (7) digit sprites up front, so SetNumberSprites never allocates. Any
        // value longer than 7 digits is clamped there.
        numSprites = new List<UISprite>();

        // ダメージ数表示用のスプライトを
        // 最大桁数分生成する
        for (int i = 0; i < SPRITES_MAX; i++)
            numSprites.Add(GetUISprite());

        dmgSpritesVals = new int[SPRITES_MAX];

        // クリティカルサインを生成
        critSprite = GetUISprite();
    }

    //---------------------------------------
    // UISpriteの生成
    //---------------------------------------
    private UISprite GetUISprite()
    {
        // Each sprite starts both disabled and inactive. SetDamageSprites later activates the
        // GameObjects, but the widgets stay disabled until UpdateSprites enables them, so nothing
        // is drawn before StartTime.
        UISprite sprite = NGUITools.AddWidget<UISprite>(this.gameObject);
        sprite.gameObject.name    = "UISprite";
        sprite.depth              = 1;
        sprite.enabled            = false;
        sprite.gameObject.SetActive(false);
        return sprite;
    }

    //--------------------------------------------------
    // 数値表示をセットする
    // int dmg              : 与えたダメージ量
    // Vector3 pos          : 表示座標
    // float startTime      : 開始時刻
    // string numSptName    : 通常時イメージ（数字）
    // bool isCritical      : クリティカル判定
    // string critSptName   : クリティカル表示用イメージ
    // Color color          : 色
    // float scale          : スケール
    // SeatNo seatNo        : 選択してるキャラのSeatNo
    // SeatNo ownerSeatNo   : 対象のキャラのSeatNo
    // UIAtlas atlas        : アトラス
    // elements             : 共通設定
    //--------------------------------------------------
    public void SetDamageSprites(int  dmg,
        Vector3 pos,
        float startTime,
        string numSptName,
        bool isCritical,
        string critSptName,
        Color color,
        float scale,
        SeatNo seatNo,
        SeatNo ownerSeatNo,
        UIAtlas atlas,
        DamageView.CommonElements elements)
    {
        damageValue = dmg;
        dmgPos = pos;
        this.startTime = startTime;
        this.isCritical = isCritical;
        spriteColor = color;
        spriteScale = scale;

        this.seatNo = seatNo;
        this.ownerSeatNo = ownerSeatNo;

        commonElements = elements;

        // 数値スプライトセット
        SetNumberSprites(damageValue, numSptName, atlas);

        // クリアティカルスプライトセット
        SetCriticalSprites(critSptName, atlas);

    }

    //----------------------------------------------------
    // 数値スプライトセット
    // int val              : 設定する数値
    // string numSptName    : スプライト名（アセット名）
    // UIAtlas atlas        : アトラス
    //----------------------------------------------------
    private void SetNumberSprites(int val, string numSptName, UIAtlas atlas)
    {
        UISprite    sprite;

        // Every later loop over the sprites uses numDigits as its bound, including the one in
        // Destroy.
        numDigits = CommonUtilBase.GetNumberScale(val);                    // スプライト 桁数

        // 計算した桁数が最大桁数を超える場合は、
        // 最大桁数に抑えて全桁9で表示する
        if (numDigits > SPRITES_MAX)
        {
            numDigits = SPRITES_MAX;
            // Rebuilds val as the sum of 9·10^i for i = 0..6, which is 9999999, so an overlong
            // value shows seven nines.
            val = 0;
            for (int i = 0; i < SPRITES_MAX; i++)
                val += 9 * (int)Mathf.Pow(10.0f, (float)i);
        }

        // スプライトは配列で管理しているので、下の桁から配列の後ろに設定する
        for (int digit = numDigits - 1; digit >= 0; digit--)
        {
            // Digits are filled from the highest index down with the ones digit first. For 345
            // with numDigits 3, index 2 gets 5, index 1 gets 4 and index 0 gets 3, so index 0
            // holds the leading digit.
            sprite  = numSprites[digit];

            int numVal = val % 10;  // 1桁分取得

            // The image name is the base name with the digit appended, so the atlas needs one
            // sprite per digit named that way.
            UIUtil.SetUISprite(ref sprite, atlas, numSptName + numVal, this.gameObject, numSptName + numVal);

            dmgSpritesVals[digit] = numVal;

            val /= 10; // 1桁取り除く（例 1万なら1000に変換）

            sprite.gameObject.SetActive(true);
        }
    }

    //----------------------------------------------------
    // クリティカルスプライトセット
    // string critSptName   : スプライト名（アセット名）
    // UIAtlas atlas        : アトラス
    //----------------------------------------------------
    private void SetCriticalSprites(string critSptName, UIAtlas atlas)
    {
        // 横幅の取得のため、スプライトを生成
        critSprite.gameObject.SetActive(true);      // 表示フラグをONに

        // The critical sprite is activated and assigned even for non-critical hits. Only
        // UpdateSprites and Destroy check isCritical.
        UIUtil.SetUISprite(ref critSprite, atlas, critSptName, this.gameObject, critSptName);

        // サイズ調整
        critSpriteW = critSprite.transform.localScale.x;

        // Stores the scale set by UIUtil.SetUISprite as the base size, which UpdateSprites
        // multiplies by the shrinking factor each frame.
        critSpriteH = critSprite.transform.localScale.y;
    }

    //------------------------------------------------------
    // dmgSpritesValsDef値を指定したスケールで表示する
    //
    // 返り値False  : スプライトの更新終了
    //        True  : スプライトの更新継続
    //------------------------------------------------------
    public bool UpdateSprites()
    {
        // Before StartTime nothing is drawn and true is returned, so a number can be queued for a
        // delayed start. False is returned only once dmgViewTime has elapsed.
        if (StartTime <= Time.time)
        {
            // 表示時間を過ぎたら終了
            if (Time.time >= StartTime + commonElements.dmgViewTime)
                return (false);

            Vector3 screenPos = Camera.main.WorldToScreenPoint(dmgPos);

            // A non-positive z means the point is behind the camera, so the sprites are hidden
            // instead.
            if (screenPos.z > 0.0f)
            {
                // 表示ダメージの表示位置を動かす
                Vector3 charPos = GameSystemBase.GetPositionOnUIRoot(screenPos);

                // scaleRate runs linearly from 0 at StartTime to 1 at the end of the view time.
                float scaleRate = (Time.time - startTime) / commonElements.dmgViewTime;
                // The size shrinks linearly toward zero over the view time. At scaleRate 0.5 it is
                // half of dmgSpriteScale times the caller's scale.
                float sprScale = (1.0f - scaleRate) * commonElements.dmgSpriteScale * spriteScale;
                // The number rises as time passes, by up to ten sprite heights at the end of the
                // view time.
                int numSpriteY = (int) (scaleRate * commonElements.dmgNumSpriteH * 10.0f);

                // 色情報の更新（だんだん消えてる）
                Color color;
                color = Color.white;
                // Alpha fades from 1.0 to 0.3 rather than to zero. At scaleRate 0.5 it is 0.65.
                color.a = (1.0f - scaleRate) * 0.7f + 0.3f;

                float posY = charPos.y + numSpriteY;

                if ((posY > 0.0f) && (posY < GameSystemBase.UIRootHeight))
                {
                    // 表示位置を中心に
                    float posX = charPos.x + (commonElements.dmgNumSpriteW * numDigits / 2 - commonElements.dmgNumSpriteW / 2) * sprScale;

                    if ((posX > 0.0f) && (posX < GameSystemBase.UIRootWidth))
                    {
                        this.transform.localPosition = new Vector3(posX, posY, 0);

                        if (isCritical)
                        {
                            // クリティカルの横の位置を計算
                            float critPosX = charPos.x - posX;
                            // The stored base size is truncated to an integer before scaling.
                            critSprite.transform.localScale = new Vector3((int)critSpriteW * sprScale, (int)critSpriteH * sprScale, 1.0f);
                            critSprite.color = color;
                            // As a child of the container placed at posX, this local x places the
                            // mark at the character's screen x, left of the digits.
                            critSprite.transform.SetLocalPosX(critPosX);

                            critSprite.enabled = true;
                        }

                        // 桁数分スプライトのスケールを調整
                        float numPosX = 0.0f;

                        // The last index, the ones digit, sits at x 0, and each higher digit steps
                        // left by width plus margin, truncated to whole units.
                        for (int digit = numDigits - 1; digit >= 0; digit--)
                        {
                            // numSptOrgSizes is indexed by digit value, so each digit scales from
                            // its own original size.
                            float   spriteW = commonElements.numSptOrgSizes[dmgSpritesVals[digit]].x; 
                            float   spriteH = commonElements.numSptOrgSizes[dmgSpritesVals[digit]].y;

                            float scaleX    = spriteW * sprScale;
                            float scaleY    = spriteH * sprScale;

                            numSprites[digit].enabled                = true;
                            numSprites[digit].transform.SetLocalPosX(numPosX);

                            numSprites[digit].transform.localScale  = new Vector3(scaleX, scaleY, 1.0f);

                            // Only the alpha of the caller's color changes, so the RGB passed to
                            // SetDamageSprites is kept while the number fades.
                            spriteColor.a                           = color.a;
                            numSprites[digit].color                  = spriteColor;

                            numPosX                                 -= (int) ((commonElements.dmgNumSpriteW + commonElements.numMargin) * sprScale);
                        }

                        return (true);
                    }
                }
            }

            // 画面外の場合は非表示にする
            for (int digit = numDigits - 1; digit >= 0; digit--)
                numSprites[digit].enabled = false;

            if (isCritical)
            {
                critSprite.enabled = false;
            }
        }

        return (true);
    }
    //------------------------------------------------------

    //------------------------------------------------------
    //					破　棄
    //------------------------------------------------------
    /**
     * 破棄
     */
    public void Destroy()
    {
        if (numSprites != null)
        {
            // Only the first numDigits sprites are reset, which are the ones set by the last
            // SetNumberSprites.
            for (int digit = numDigits - 1; digit >= 0; digit--)
            {
                InitPoolUISprite(numSprites[digit]);

            }
        }

        // The critical sprite is reset only when the last hit was critical.
        if (this.critSprite != null && this.isCritical)
        {
            InitPoolUISprite(this.critSprite);
        }

    }

    //------------------------------------------------------
    // プールUISpriteの初期化
    // UISprite sprite  対象のUISprite
    //------------------------------------------------------
    private void InitPoolUISprite(UISprite sprite)
    {
      sprite.type = UISprite.Type.Simple;
      // Clears the atlas and image name, renames the object with the same text as
      // UISPRITE_POOL_NAME, and hides it, so a reused sprite starts blank like one fresh from
      // GetUISprite.
      sprite.atlas = null;
      sprite.spriteName = null;
      sprite.gameObject.name = "UISpritePool";
      sprite.enabled = false;
      sprite.gameObject.SetActive(false);
      sprite.MakePixelPerfect();
    }
    //------------------------------------------------------
}
