/*
 * Runs a guild garage screen built from three UI parts: a deposit list, a drawer list and an input
 * window. Awake creates all three and publishes the static instance, so it must run before other
 * code calls m_inst. InputWindowMove hides both lists and shows the input window on a side picked
 * by the kind, and GarageWindowMove reverses that. MessageCreate shows a message that Update
 * removes on the next key press. GarageChangeTask refreshes the drawer unless isGarageTouch was
 * set, then clears that flag.
 */
using System.Collections;
using UnityEngine;

public class GuildGarageManager : MonoBehaviour
{
    // message用データ
    private GameObject m_messagePre;
    private UILabel m_messageLabel;
    private GameObject m_message;
    /// <summary>
    /// Set while a message object exists; Update only checks input while this is true.
    /// </summary>
    private bool m_messageFlag;

    // ガレージ全体で使用するフラグ
    public bool isGarageTouch;

    // UIオブジェクト
    public GuildGarageDepositExec garageDeposit;
    public GuildGarageDrawerExec garageDrawer;
    public GuildGarageInputExec garageInput;
    
    /// @brief プロパティ
    public static GuildGarageManager m_inst;                                // @brief コントローラーのインスタンス
    public ItemBagUIManager.EquipStatus m_equipStatus = new ItemBagUIManager.EquipStatus();
    public EquipElementData[] m_equipElementData;             //装備アイテムデータ

    /// @brief 初期化
    void Awake()
    {
        m_inst = this;                //インスタンスを自分に指定しておく
        
        // UIオブジェクトを取得
        garageDeposit = CommonApiBase.CreateUi("100000099", "557305554").GetComponent<GuildGarageDepositExec>();
        garageDrawer = CommonApiBase.CreateUi("1631555841", "UI Root/Garage/View").GetComponent<GuildGarageDrawerExec>();
        garageInput = CommonApiBase.CreateUi("3489931138", "2693108740").GetComponent<GuildGarageInputExec>();
        m_messagePre = (GameObject)Resources.Load("1200579816");
        // The label belongs to the prefab itself, so MessageCreate writes its text before each
        // copy is made.
        m_messageLabel = m_messagePre.transform.Find("100000093").GetComponent<UILabel>();
    }

    /// @brief メッセージ削除
    void Update()
    {
        // フラグが立ったらメッセージ削除
        if(m_messageFlag)
            if(Input.anyKey)
            {
                // Any held key counts, so a message dies on the first frame a key is down.
                DestroyImmediate(m_message);
                m_messageFlag = false;
            }
    }

    /// @brief すべてのUIをデストロイ
    public void AllDelete()
    {
        DestroyImmediate(garageDeposit.gameObject);    // 預けられるオブジェクトを削除
        DestroyImmediate(garageDrawer.gameObject);     // 引き出されるオブジェクトを削除
        DestroyImmediate(garageInput.gameObject);     // 入力用オブジェクトを削除
        DestroyImmediate(this.gameObject);             // UI全体を削除
    }

    /// @brief ウインドウ移動
    public void GarageWindowMove()
    {
        // 2Dウィンドウ閉じる
        garageDeposit.Exec(true);
        garageDrawer.Exec(true);
        CommonUtilBase.SetActiveRecursively(garageInput.gameObject, false);
    }

    /// @brief ウインドウ移動
    /// @param in_kind 装備の脱着種別
    /// @param in_itemInfo アイテム情報
    /// @param in_detailText 装備品に付くデータ
    /// @param in_itemEffect アイテムの効果
    public void InputWindowMove(GuildGarageInputExec.GarageKind in_kind, ItemInfo in_itemInfo, string in_detailText, string in_itemEffect)
    {
        float windowX = 0.0f;
        // 種別によって表示位置を決める
        if(in_kind == GuildGarageInputExec.GarageKind.Drawer)
            windowX = GameSystemBase.UIRootWidth * 0.5f - 225.0f;
        else
            windowX = -GameSystemBase.UIRootWidth * 0.5f + 225.0f;
        // 2Dウィンドウ移動
        garageDeposit.Exec(false);
        garageDrawer.Exec(false);
        garageInput.SetInfo(in_kind, in_itemInfo, in_detailText, in_itemEffect);
        // Y and Z come from this manager's own local position, not the input window's.
        garageInput.transform.localPosition = new Vector3(windowX, transform.localPosition.y, transform.localPosition.z);
        CommonUtilBase.SetActiveRecursively(garageInput.gameObject, true);
    }

    /// @brief メッセージ作成
    /// @param L"in_errorMessage" エラーメッセージ
    public void MessageCreate(string in_errorMessage)
    {
        m_messageLabel.text = in_errorMessage;
        // The copy is made after the text is set, so it shows the new message.
        m_message = ChatWindowExec.CreatePreUI(m_messagePre, transform);
        m_messageFlag = true;
    }

    // @brief バーの親を初期化する
    public void BarParentInit()
    {
        garageDeposit.BarParentInit();  // 預けられるバーの親初期化
        garageDrawer.BarParentInit();   // 引き出されるバーの親初期化
    }

    // @brief ガレージ変更時のタスク
    public void GarageChangeTask()
    {
        // 通常のタイミングで入ったか
        if(!isGarageTouch)
        {
            // Runs only when isGarageTouch is false; the flag is reset below either way, so it
            // skips a single change.
            GuildManager.m_inst.createOkWindowTask("101118738", "3358898712");
            m_inst.GarageUpdate();
        }
        // ガレージに触れていない状態にする
        isGarageTouch = false;
    }

    #region
    // ガレージ最新情報取得
    private Coroutine GarageUpdate()
    {
        // Returning the Coroutine lets a caller yield on it; GarageChangeTask ignores it.
        return StartCoroutine(garageUpdate());
    }

    // ガレージ最新情報取得
    private IEnumerator garageUpdate()
    {
        // 通信の終了を待つ
        if(garageDrawer != null)
            yield return garageDrawer.InfoUpdate();
    }
    #endregion
}
