/*
 * Drives one day's cell in a login bonus overview. SetBonusInfo works out the day's reward through
 * GetBonusDetailInfo and shows it on the ItemIcon created in Awake. A day that is already claimed
 * also gets a stamp icon and a gray tint. Select_Set turns on a frame highlight that Update pulses
 * each frame. StartLoginBonusAnimation drops the stamp in from five times its size; when the tween
 * finishes, the chip shows an effect and plays a sound, and 0.75 seconds later Update calls the
 * stored end callback. Awake must run before SetBonusInfo or the tint methods, since they use the
 * ItemIcon.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ログインボーナス総合表示チップクラス
/// </summary>
public class LoginBonusTotalChip : MonoBehaviour
{
    private const string NON_SELECT_SPRITE = "windowFrameBlack";
    private const string SELECT_SPRITE = "windowFrameWhite";

    [SerializeField]
    protected UILabel m_DayLabel;

    [SerializeField]
    private UILabel m_CountLabel;

    [SerializeField]
    private GameObject m_Icon;

    [SerializeField]
    private UISprite m_FrameSprite;

    [SerializeField]
    private TweenScale m_iconTweenScale;

    [SerializeField]
    private Transform m_itemIconRoot;

    private bool m_SelectEnable;
    private float m_SelectAnmTime;
    private LoginBonussElement m_TotalBonusInfo;

    private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    private readonly Color32 SELECT_COLOR_START = new Color32(128, 128, 0, 255);
    private readonly Color32 SELECT_COLOR_END = new Color32(0, 0, 0, 255);
    /// <summary>
    /// Length in seconds of one half of the frame pulse, so a full start-to-end-to-start cycle
    /// takes twice this.
    /// </summary>
    private readonly float SELECT_ANM_TIME = 1f;

    /// <summary>
    /// Captured once in Awake so that repeated stamp animations always tween back to the original
    /// size instead of compounding the fivefold start scale.
    /// </summary>
    private Vector3 m_baseIconScale;
    private GameObject m_effectObject;
    private bool m_is2ndCycle;
    protected int m_day = 0;
    private System.Action m_animationEndProc;
    /// <summary>
    /// Countdown after the stamp lands; while positive, Update decrements it and calls
    /// m_animationEndProc when it reaches zero.
    /// </summary>
    private float m_effectTime = 0;

    ItemIcon itemIcon;

    public virtual int Day
    {
        get { return m_day; }

        set
        {
            if (m_DayLabel != null) m_DayLabel.text = value.ToString();

            m_day = value;
        }
    }

    /// <summary>
    /// Write-only; values of 1 or less hide the label, so a single item shows no number and the 0
    /// written by SetBonusInfo clears any earlier count.
    /// </summary>
    public virtual int Count
    {
        set
        {
            if (m_CountLabel != null)
            {
                m_CountLabel.text = value.ToString();

                m_CountLabel.gameObject.SetActive(value > 1);
            }
        }
    }

    void Awake()
    {
        // Falls back to unit scale when no stamp icon is assigned.
        m_baseIconScale = m_Icon != null ? m_Icon.transform.localScale : Vector3.one;
                
        itemIcon = ItemIcon.Create(m_itemIconRoot);
    }

    public virtual void SetBonusInfo(LoginBonussElement bonus, int day, int totalLoginGainCnt, bool is2ndCycle)
    {
        m_TotalBonusInfo = bonus;

        m_is2ndCycle = is2ndCycle;

        // Cleared first so a count from a previous reward does not linger when this day has no
        // reward or only an unknown item.
        Count = 0;

        // A day counts as stamped once the claimed total reaches it, e.g. day 3 with 5 claims is
        // stamped, day 6 is not.
        var isStamp = (day <= totalLoginGainCnt);
        StampIcon_SetHide(!isStamp);

        if (bonus == null)
        {
            ItemIcon_SetHide(true);
            return;
        }

        int itemId = bonus.item_no;
        int itemNum = bonus.item_num;
        int gainShopCoin = bonus.gain_shop_coin;
        int gainGachaTicket = bonus.gain_gacha_ticket;

        // The ref values start as the element's raw fields and come back as the amounts to display
        // for the given cycle.
        bonus.GetBonusDetailInfo(is2ndCycle, ref itemId, ref itemNum, ref gainShopCoin, ref gainGachaTicket);

        ItemElement itemEle;
        if (itemId > 0)
        {
            itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemId);
        }
        else
        {
            itemEle = null;
        }

        // Only one reward kind is shown, in the order item, shop coin, gacha ticket, even if
        // several amounts are positive.
        if (itemEle != null)
        {
            itemIcon.SetItemInfo(itemEle);

            Count = itemNum;
        }
        //純粋なシャードコインの処理
        else if (gainShopCoin > 0)
        {
            itemIcon.SetMagicStone();
            Count = gainShopCoin;
        }
        else if (gainGachaTicket > 0)
        {
            itemIcon.SetGachaTicket();
            Count = gainGachaTicket;
        }
        else
        {
            ItemIcon_SetHide(true);
        }
    }

    /// <summary>
    /// スタンプ演出用アイコンの表示・非表示を切り替える
    /// </summary>
    public virtual void StampIcon_SetHide(bool _hide)
    {
        // A stamped (visible icon) day has its labels and item tinted gray, an unstamped one
        // white.
        m_Icon.SetActive(!_hide);

        Color color = Color.white;
        if (!_hide)
        {
            color = Color.gray;
        }

        if (m_DayLabel != null)
        {
            m_DayLabel.color = color;
        }

        if (m_CountLabel != null)
        {
            m_CountLabel.color = color;
        }
        itemIcon.SetColor(color);
    }

    public void ItemIcon_SetHide(bool _hide)
    {
        itemIcon.SetIconEnable(!_hide);
    }

    /// <summary>
    /// 白黒の画像と黄色黒の画像を切り替える
    /// </summary>
    /// <param name="isDark">白黒にするかの指定</param>
    public virtual void ChangeColorImage(bool isDark)
    {
        // Applies the same gray or white tint as StampIcon_SetHide but leaves the stamp icon
        // untouched.
        Color color = Color.white;

        if (isDark)
        {
            color = Color.gray;
        }
        
        if (m_DayLabel != null)
        {
            m_DayLabel.color = color;
        }

        if (m_CountLabel != null)
        {
            m_CountLabel.color = color;
        }

        itemIcon.SetColor(color);
    }

    public void Select_Set(bool _enable)
    {
        m_SelectEnable = _enable;
        if (_enable)
        {
            m_FrameSprite.spriteName = SELECT_SPRITE;
            m_FrameSprite.color = SELECT_COLOR_START;
            // Resetting the timer makes each new selection start its pulse from
            // SELECT_COLOR_START.
            m_SelectAnmTime = 0f;
        }
        else
        {
            m_FrameSprite.spriteName = NON_SELECT_SPRITE;
            m_FrameSprite.color = NON_SELECT_COLOR;
        }
    }

    /// <summary>
    /// Coroutine that calls dst exactly once at the end, whether or not a dialog was shown.
    /// </summary>
    public System.Collections.IEnumerator OpenLoginBonusMessageWindow(System.Action dst)
    {
        int itemId = 0;
        int itemNum = 0;
        int shopcoin = 0;
        int gachaTicket = 0;

        if(m_TotalBonusInfo != null)
        {
            m_TotalBonusInfo.GetBonusDetailInfo(m_is2ndCycle, ref itemId, ref itemNum, ref shopcoin, ref gachaTicket);
        }

        // An item only counts when its amount is also positive; a null element or all-zero amounts
        // skip the dialog entirely.
        if (m_TotalBonusInfo != null && ((itemId > 0 && itemNum > 0) || shopcoin > 0 || gachaTicket > 0))
        {
            OKWindowWithItemBar window = OKWindowWithItemBar.Create();

            window.SetModal();

            window.SetMsg(StringTable.GetStringTable((StringTable.TableData)379), string.Empty,
                string.Format(StringTable.GetStringTable((StringTable.TableData)383), this.m_day));

            window.SetButtonText(StringTable.GetStringTable((StringTable.TableData)10));

            ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemId);

            if (itemEle != null)
            {
                InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
                bag.itemNo = itemId;
                bag.itemCount = itemNum;

                window.SetItemInfo(bag);
            }

            if (shopcoin > 0)
            {
                window.SetShopCoinInfo(shopcoin);
            }

            if (gachaTicket > 0)
            {
                window.SetGachaTicketInfo(gachaTicket);
            }

            // Yields each frame until the window object is destroyed, so dst runs only after the
            // player closes the dialog.
            while (window != null)
            {
                yield return null;
            }
        }

        dst();
    }

    void Update()
    {
        //カーソル表示中
        if (m_SelectEnable)
        {
            m_SelectAnmTime += Time.deltaTime;

            // PingPong bounces between 0 and SELECT_ANM_TIME, e.g. 1.5 seconds gives 0.5, so the
            // frame fades toward black and back every two seconds.
            float ratio = Mathf.PingPong(m_SelectAnmTime, SELECT_ANM_TIME) / SELECT_ANM_TIME;

            m_FrameSprite.color = Color.Lerp(SELECT_COLOR_START, SELECT_COLOR_END, ratio);
        }

        if (0 < m_effectTime)
        {
            m_effectTime -= Time.deltaTime;

            if (m_effectTime <= 0)
            {
                // Clamped to zero so the end callback fires only once per animation.
                m_effectTime = 0;

                if (m_animationEndProc != null)
                {
                    m_animationEndProc();
                }
            }
        }
    }

    public void StartLoginBonusAnimation(System.Action animationEndProc)
    {
        int i;

        if (m_Icon != null && m_iconTweenScale != null)
        {
            m_effectObject = EffectManager.GetLoginBonusStampEffectObject();

            Transform iconTransform = m_Icon.transform;

            if (m_effectObject != null)
            {
                i = 0;
                while (i < m_effectObject.transform.childCount)
                {
                    // Only the effect's direct children and its root are moved to the UI layer;
                    // deeper descendants keep their layer.
                    m_effectObject.transform.GetChild(i).gameObject.layer = AvabelLayerMask.inst.UI;
                    i++;
                }

                m_effectObject.layer = AvabelLayerMask.inst.UI;

                Transform jellyParentTransform = m_effectObject.transform;

                jellyParentTransform.parent = transform;
                jellyParentTransform.localScale = Vector3.one;
                jellyParentTransform.localPosition = iconTransform.localPosition;

                // Kept hidden until the stamp finishes shrinking; OnTweenScaleFinish shows it.
                m_effectObject.SetActive(false);
            }

            m_Icon.gameObject.SetActive(true);

            Vector3 baseIconScale = m_baseIconScale;
            // The inspector curve is read before TweenScale.Begin and assigned back after it, so
            // the tween keeps using it.
            AnimationCurve animationCurve = m_iconTweenScale.animationCurve;

            // The stamp starts at five times its base scale and shrinks back over 0.25 seconds.
            iconTransform.localScale = baseIconScale * 5f;

            TweenScale.Begin(m_iconTweenScale.gameObject, 0.25f, baseIconScale);

            m_iconTweenScale.eventReceiver = this.gameObject;
            // NGUI calls this method by name on the receiver when the tween ends.
            m_iconTweenScale.callWhenFinished = "OnTweenScaleFinish";
            m_iconTweenScale.animationCurve = animationCurve;

            m_animationEndProc = animationEndProc;
        }
        else if (animationEndProc != null)
        {
            // Without an icon or tween there is nothing to animate, so the callback runs at once
            // and the caller's sequence keeps going.
            animationEndProc();
        }
    }

    protected virtual void OnTweenScaleFinish()
    {
        if (m_effectObject != null)
        {
            m_effectObject.SetActive(true);
        }

        UISoundManager.PlaySound(UISoundManager.SoundType.LoginBonus);

        // Starts the 0.75 second wait counted down in Update, giving about one second in total
        // from start to callback.
        m_effectTime = 0.75f;
    }
}
