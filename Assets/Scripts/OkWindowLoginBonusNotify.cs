/*
 * Shows a window with two bonus entries, a current one and a next one, each in its own item bar,
 * along with a title, a message, a next-bonus message and a login-day label. Create sets the
 * labels at once but only stores the two bonus elements and their cycle flags. Start later hands
 * each pair to SetDispItemInfo, which works out the values to show and fills the bar. Closing with
 * the back key reports true to the result callback and destroys the window.
 */
using System;
using UnityEngine;

public class OkWindowLoginBonusNotify : OkWindowExec
{
    [SerializeField] private UILabel m_nextBonusMessage;
    [SerializeField] private DispItemBarBase m_nowLoginBonusItemBar;
    [SerializeField] private DispItemBarBase m_nextLoginBonusItemBar;
    [SerializeField] private UILabel m_loginDayLabel;

    private LoginBonussElement m_nowBonus;
    private LoginBonussElement m_nextBonus;
    private bool m_nowBonusIs2ndCycle;
    private bool m_nextBonusIs2ndCycle;

    public static OkWindowLoginBonusNotify Create(
        Action<bool> res
        , string title
        , string message
        , string nextBonusMessage
        , LoginBonussElement nowBonus
        , LoginBonussElement nextBonus
        , string loginDayMessage
        , bool nowBonusIs2ndCycle
        , bool nextBonusIs2ndCycle
    )
    {
        OkWindowLoginBonusNotify window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OkWindowLoginBonusNotify").GetComponent<OkWindowLoginBonusNotify>();

        window.result = res;
        window.SetLabel(title, message);
        window.m_nextBonusMessage.text = nextBonusMessage;
        window.m_nowBonus = nowBonus;
        window.m_nextBonus = nextBonus;
        window.m_nowBonusIs2ndCycle = nowBonusIs2ndCycle;
        window.m_nextBonusIs2ndCycle = nextBonusIs2ndCycle;
        window.m_loginDayLabel.text = loginDayMessage;

        Vector3 p = window.transform.localPosition;
        // Only z is changed, to -600; the panel keeps its x and y.
        window.transform.localPosition = new Vector3(p.x, p.y, -600f);

        return window;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        SetDispItemInfo(m_nowLoginBonusItemBar, m_nowBonus, m_nowBonusIs2ndCycle);
        SetDispItemInfo(m_nextLoginBonusItemBar, m_nextBonus, m_nextBonusIs2ndCycle);
    }

    private void SetDispItemInfo(DispItemBarBase dispItemBar, LoginBonussElement bonus, bool is2ndCycle)
    {
        // Clears the bar first so that only the parts chosen below are shown.
        dispItemBar.ItemNone();

        int item_no = bonus.item_no;
        int item_num = bonus.item_num;
        int gain_shop_coin = bonus.gain_shop_coin;
        int gain_gacha_ticket = bonus.gain_gacha_ticket;

        // The values read from the fields above may be replaced here; the cycle flag decides
        // which values are shown.
        bonus.GetBonusDetailInfo(is2ndCycle, ref item_no, ref item_num, ref gain_shop_coin, ref gain_gacha_ticket);

        // アイテム情報を出す
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_no);
        // An item number not found in itemData shows no item, leaving only the coin or ticket
        // parts, if any.
        if (item != null)
        {
            // Builds an inventory Bag only to carry the number and count into SetItemInfo.
            InventoryListResponsePacket.Bag wait = new InventoryListResponsePacket.Bag();
            wait.itemNo = item_no;
            wait.itemCount = item_num;

            dispItemBar.SetItemInfo(wait);
        }

        // ショップコインを出す
        if (gain_shop_coin > 0)
        {
            dispItemBar.SetShopCoinInfo(gain_shop_coin);
        }

        // ガチャチケットを出す
        if (gain_gacha_ticket > 0)
        {
            dispItemBar.SetGachaTicketInfo(gain_gacha_ticket);
        }
    }

    public override void OnBackKey()
    {
        // バックキーを握りつぶす事が主な仕事
        if (result != null)
        {
            // OnBackKey is the only exit here, and it always passes true.
            result(true);
        }

        Destroy(gameObject);
    }
}
