/*
 * Runs one row of a status allocation screen: a plus and a minus button raise or lower one value
 * and spend or refund points from a pool kept on StUpWindow. A tap goes through OnChildClick to
 * ClickPlus or ClickMinus. A hold goes through OnChildPress, which records the button kind and
 * sets m_isPress, and Update then repeats the same click methods on a timer that shortens once the
 * hold passes two seconds. m_statusPtValue counts points spent on this row since the last SetValue
 * and decides whether minus is enabled, while m_NowValue compared with STATUS_CAP decides whether
 * plus is enabled. StUpWindow must be assigned before any click, since both click methods read it
 * without a null check.
 */
using UnityEngine;

public class StatusUpBar : UiPanelControl
{
    /// <summary>
    /// 押し続けているときの値の増減間隔
    /// </summary>
    const float INTERVAL_TIME = 0.2f;
    
    /// <summary>
    /// 押し続けている加速するまでの時間
    /// </summary>
    const float SPD_UP_TIME = 2.0f;

    /// <summary>
    /// 増加ボタン表示オブジェクト
    /// </summary>
    [SerializeField]
    GameObject m_PlusButton;

    /// <summary>
    /// 減少ボタン表示オブジェクト
    /// </summary>
    [SerializeField]
    GameObject m_MinusButton;

    /// <summary>
    /// 増加ボタンの背景オブジェクト
    /// </summary>
    [SerializeField]
    UISprite m_PlusButtonBack;

    /// <summary>
    /// 減少ボタンの背景オブジェクト
    /// </summary>
    [SerializeField]
    UISprite m_MinusButtonBack;

    /// <summary>
    /// 増加ボタンの文字オブジェクト
    /// </summary>
    [SerializeField]
    UILabel m_PlusButtonLabel;
    
    /// <summary>
    /// 減少ボタンの文字オブジェクト
    /// </summary>
    [SerializeField]
    UILabel m_MinusButtonLabel;

    /// <summary>
    /// 名称用ラベル
    /// </summary>
    [SerializeField]
    UILabel m_statusLabel;

    /// <summary>
    /// ステータス値表示用オブジェクト
    /// </summary>
    [SerializeField]
    UILabel m_StatusValueInputLabel;

    /// <summary>
    /// 使用点数表示用オブジェクト
    /// </summary>
    [SerializeField]
    UILabel m_StatusPtInputLabel;

    /// <summary>
    /// このステータスアップ場所の増減ボタンの種類
    /// </summary>
    public BUTTON_KIND m_ButtonKind = BUTTON_KIND.UP;
    
    /// <summary>
    /// 現在の値
    /// </summary>
    public int m_NowValue = 0;

    /// <summary>
    /// もとの値
    /// </summary>
    public int m_OriginValue = 0;

    /// <summary>
    /// 必要ポイント数
    /// </summary>
    public short m_statusPtValue = 0;

    /// <summary>
    /// 文字カラー
    /// </summary>
    string m_ValueColor;
    
    /// <summary>
    /// 最後に増減した時から今までの時間
    /// </summary>
    float m_UpDeltaTime = 0.0f;

    /// <summary>
    ///　ボタンが押され続けている時間
    /// </summary>
    float m_StartDeltaTime = 0.0f;

    /// <summary>
    /// 値の増減の間隔
    /// </summary>
    float m_UpTime;

    /// <summary>
    /// 押下中か
    /// </summary>
    bool m_isPress = false;

    /// <summary>
    /// 値更新したか
    /// </summary>
    public bool m_isChangeValue = false;

    /// <summary>
    /// ボタン種類
    /// </summary>
    public enum BUTTON_KIND
    {
        /// <summary>
        /// Update calls ClickPlus for UP and ClickMinus for DOWN.
        /// </summary>
        UP,
        DOWN
    }

    /// <summary>
    /// ステータスUI
    /// </summary>
    public StatusUpWindowBase StUpWindow { private get; set; }

    /// <summary>
    /// 増加ボタンを取得
    /// </summary>
    public GameObject PlusButtonObj { get { return m_PlusButton; } }

    /// <summary>
    /// 減少ボタンを取得
    /// </summary>
    public GameObject MinusButtonObj { get { return m_MinusButton; } }

    /// <summary>
    /// 開始時
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 初期化
    /// </summary>
	void Start()
    {
        // No points are spent yet, so minus starts disabled. Start also resets the colour tag and
        // the hold flag.
        MinusOff();
        // This colour tag is placed in front of the spent-point count in the label text: white
        // while nothing is spent, yellow once a point is spent.
        m_ValueColor = "[FFFFFF]";
        m_isPress = false;
    }

    /// <summary>
    /// 表示値設定
    /// </summary>
    /// <param name="in_value"></param>
    public void SetValue(int in_value, int view_value = 0)
    {
        // Both values reset to in_value, so this row's spent count starts again at zero. This
        // method does not refund StUpWindow.currentStatusPt.
        m_NowValue = m_OriginValue = in_value;
        // A view_value of 0 means show in_value. For example, SetValue(12, 15) displays 15 while
        // m_NowValue holds 12.
        m_StatusValueInputLabel.text = view_value != 0 ? view_value.ToString() : m_NowValue.ToString();
        m_statusPtValue = 0;
        m_StatusPtInputLabel.text = string.Format("{0}", m_statusPtValue);

        //表示更新
        PlusOn();
        // Plus is enabled even when in_value is already at or above STATUS_CAP. ClickPlus still
        // refuses to go past the cap through its own check.
        MinusOff();
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        //押し中か
        if (m_isPress)
        {
            // The first press frame only accumulates time. At 60 fps (about 0.0167 s per frame),
            // m_UpDeltaTime reaches the 0.2 s interval after about 12 frames, then one step fires
            // and the counter restarts from 0. Once m_StartDeltaTime reaches 2.0 s, each step also
            // shrinks m_UpTime to 0.08 s, so repeats come about 2.5 times as often.
            BUTTON_KIND kind = m_ButtonKind;

            //ボタンを押し続けた時間を加算
            m_StartDeltaTime += Time.deltaTime;

            //値変更間隔を越えているか
            if (m_UpTime <= m_UpDeltaTime)
            {
                //値変更間隔以上待っている
                m_UpDeltaTime = 0;

                //押し続けた時間が加速開始時間を越えているか
                if (SPD_UP_TIME <= m_StartDeltaTime)
                {
                    //値を変更する
                    if (kind == BUTTON_KIND.DOWN)
                        ClickMinus();
                    else
                        ClickPlus();
                    //値変更間隔を減らす
                    m_UpTime = 0.08f;
                }
                else
                {
                    //値加速する前
                    if (kind == BUTTON_KIND.DOWN)
                        ClickMinus();
                    else
                        ClickPlus();
                }
            }
            else
            {
                //値変更間隔以上待っていない
                m_UpDeltaTime += Time.deltaTime;
            }
        }
    }


    /// <summary>
    /// ボタンが押された
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        //ボタンを押したときの処理

        string component_name = component.name;
        // Buttons are identified by GameObject name, so the scene objects must be named exactly
        // "PlusButton" and "MinusButton".
        if (component_name == null) return;

        //プラスボタンが押された
        if (component_name == "PlusButton")
        {
            ClickPlus();
        }
        else if (component_name == "MinusButton")
        {
            ClickMinus();
        }
    }

    /// <summary>
    /// ボタン押下
    /// </summary>
    /// <param name="component"></param>
    /// <param name="isPressed"></param>
    public override void OnChildPress(GameObject component, bool isPressed)
    {
        // The timers reset on both press and release, so every new hold starts with the slower 0.2
        // s interval.
        m_UpDeltaTime = 0.0f;
        m_StartDeltaTime = 0.0f;
        m_UpTime = INTERVAL_TIME;

        string component_name = component.name;
        // This return happens after the timers are reset, and it leaves m_isPress unchanged.
        if (component_name == null) return;

        //増加
        if (component_name == "PlusButton")
        {
            // A press on a child with any other name keeps the previous kind but still sets
            // m_isPress below.
            m_ButtonKind = BUTTON_KIND.UP;
        }
        //減少
        else if (component_name == "MinusButton")
        {
            m_ButtonKind = BUTTON_KIND.DOWN;
        }

        //押下
        m_isPress = isPressed;   

    }

    /// <summary>
    /// プラスボタンが押されたときの処理
    /// </summary>
    void ClickPlus()
    {
        //割り振れるポイントが残っているか
        if (0 < StUpWindow.currentStatusPt)
        {
            //最大値に達していないか
            if (m_NowValue < StUpWindow.STATUS_CAP)
            {
                //初めて割り振るときは減少可能にする
                if (m_statusPtValue <= 0)
                {
                    // The first point spent on this row enables minus and switches the count to
                    // yellow.
                    MinusOn();
                    m_ValueColor = "[FFFF00]";
                }

                // This step runs only while the pool is above zero and the value is below
                // STATUS_CAP; otherwise nothing changes. The value and the count rise together, so
                // m_NowValue minus m_OriginValue equals m_statusPtValue as long as only these
                // methods change them.
                m_NowValue++;

                m_statusPtValue++;

                // After three points the label text is "[FFFF00]3". After this, the pool is
                // decremented and StUpWindow.UpdateStatusPt refreshes the shared display.
                m_StatusPtInputLabel.text = string.Format("{0}{1}", m_ValueColor, m_statusPtValue);

                //最大値に達したか
                if (StUpWindow.STATUS_CAP <= m_NowValue)
                {
                    //増加不許可
                    PlusOff();
                }

                //使用可能弾数を表示への反映
                StUpWindow.currentStatusPt--;

                //自分の残弾処理
                StUpWindow.UpdateStatusPt();
            }
        }
    }

    /// <summary>
    /// マイナスボタンが押されたときの処理
    /// </summary>
    void ClickMinus()
    {
        //最低値を下回ったか
        if (0 < m_statusPtValue)
        {
            //最大値だったか
            if (StUpWindow.STATUS_CAP <= m_NowValue)
            {
                //増加可能にする
                PlusOn();
            }

            // The cap check above uses the value before this decrement, so a row sitting at
            // STATUS_CAP gets its plus button back.
            m_NowValue--;

            m_statusPtValue--;
            // Returning to zero spent disables minus again. For example, one point spent and then
            // one minus gives the label "[FFFFFF]0".
            if (m_statusPtValue <= 0)
            {
                //減少不許可
                MinusOff();
                m_ValueColor = "[FFFFFF]";
            }
            // The refunded point is then returned to the pool and the shared display is refreshed.
            m_StatusPtInputLabel.text = string.Format("{0}{1}", m_ValueColor, m_statusPtValue);

            //割り振れるパネルを増やす
            StUpWindow.currentStatusPt++;

            //自分の残弾処理
            StUpWindow.UpdateStatusPt();
        }
    }

    /// <summary>
    /// 減少ボタンの押下を不可にする
    /// </summary>
    public void MinusOff()
    {
        // Turning off the BoxCollider stops the button from receiving input. The background keeps
        // its RGB and is only dimmed to half alpha.
        m_MinusButton.GetComponent<BoxCollider>().enabled = false;
        var menu_color = m_MinusButtonBack.color;
        m_MinusButtonBack.color = new Color(menu_color.r, menu_color.g, menu_color.b, 0.5f);
        m_MinusButtonLabel.color = Color.gray;
    }

    /// <summary>
    /// 減少ボタンの押下を可
    /// </summary>
    public void MinusOn()
    {
        // This mirrors MinusOff: the collider is back on, the background is fully opaque and the
        // text is white.
        m_MinusButton.GetComponent<BoxCollider>().enabled = true;
        var menu_color = m_MinusButtonBack.color;
        m_MinusButtonBack.color = new Color(menu_color.r, menu_color.g, menu_color.b, 1.0f);
        m_MinusButtonLabel.color = Color.white;
    }

    /// <summary>
    /// 増加ボタンの押下を不可にする
    /// </summary>
    public void PlusOff()
    {
        // This is the same disabling pattern as MinusOff, applied to the plus button.
        m_PlusButton.GetComponent<BoxCollider>().enabled = false;
        var menu_color = m_PlusButtonBack.color;
        m_PlusButtonBack.color = new Color(menu_color.r, menu_color.g, menu_color.b, 0.5f);
        m_PlusButtonLabel.color = Color.gray;
    }

    /// <summary>
    /// 増加ボタンの押下を可
    /// </summary>
    public void PlusOn()
    {
        // This restores plus input and full-opacity visuals.
        m_PlusButton.GetComponent<BoxCollider>().enabled = true;
        var menu_color = m_PlusButtonBack.color;
        m_PlusButtonBack.color = new Color(menu_color.r, menu_color.g, menu_color.b, 1.0f);
        m_PlusButtonLabel.color = Color.white;
    }

    /// <summary>
    /// 文字を消す
    /// </summary>
    public void FontOff()
    {
        // Only the text is hidden. The button colliders stay as they are, so the buttons remain
        // clickable unless PlusOff or MinusOff is also called.
        m_PlusButtonLabel.gameObject.SetActive(false);

        m_MinusButtonLabel.gameObject.SetActive(false);

        m_StatusValueInputLabel.gameObject.SetActive(false);

        m_StatusPtInputLabel.gameObject.SetActive(false);

        // The name label stays visible but is greyed out.
        m_statusLabel.color = Color.gray;
    }

    /// <summary>
    /// 文字を表示
    /// </summary>
    public void FontOn()
    {
        // This restores every label hidden by FontOff and returns the name label to white.
        m_PlusButtonLabel.gameObject.SetActive(true);

        m_MinusButtonLabel.gameObject.SetActive(true);

        m_StatusValueInputLabel.gameObject.SetActive(true);

        m_StatusPtInputLabel.gameObject.SetActive(true);

        m_statusLabel.color = Color.white;
    }

    /// <summary>
    /// 使用不可になったら呼び出す
    /// </summary>
    private void OnDisable()
    {
        // Clearing the flag stops Update from repeating steps when the object is disabled in the
        // middle of a hold. The timers are reset at the next OnChildPress.
        m_isPress = false;
    }
}
