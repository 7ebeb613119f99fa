/*
 * Shows a modal connecting message with a row of dots after the main line that grows, then wraps,
 * on a timer. Create builds the dialog from a prefab and makes it modal. Awake registers the
 * static instance and loads the base text. SetMsg fills the labels, and Update then redraws the
 * main label every 0.7 seconds. Inst is cleared both by Destroy and when the engine tears the
 * object down.
 */
using UnityEngine;

public class ConnectingMsgDialog : MonoBehaviour
{
    public static ConnectingMsgDialog Inst;
    private const int DOT_MAX = 4;

    [SerializeField] private UILabel m_TitleLabel;

    [SerializeField] private UILabel m_MsgLabel;

    [SerializeField] private UILabel m_MsgLabel2;

    [SerializeField] private BoxCollider m_Collider;

    [SerializeField] private UISlicedSprite m_Bg;

    private float m_Timer;

    private int m_DotCnt;

    private const float DOT_INTERVAL = 0.7f;

    private const string DOT_CHAR = "・";

    private string m_BaseText;

    private string m_Msg;

    public static ConnectingMsgDialog Create()
    {
        ConnectingMsgDialog dialog = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Window/System/ConnectingMsgDialog").GetComponent<ConnectingMsgDialog>();
        dialog.SetModal();
        return dialog;
    }

    private void Awake()
    {
        Inst = this;
        SetText();
    }

    private void SetText()
    {
        m_BaseText = StringTable.SystemUI42;
    }

    private void Update()
    {
        m_Timer += Time.deltaTime;
        // Time left over past the interval is discarded on reset, so redraws come at least 0.7
        // seconds apart.
        if (m_Timer <= DOT_INTERVAL) return;
        m_Timer = 0f;
        m_DotCnt++;
        // The dot count cycles 1, 2, 3, 0, so the label shows at most three dots.
        if (m_DotCnt == DOT_MAX)
        {
            m_DotCnt = 0;
        }

        m_MsgLabel.text = m_Msg + "・" + m_BaseText;
        for (int i = 0; i < m_DotCnt; i++)
        {
            m_MsgLabel.text = m_MsgLabel.text + DOT_CHAR;
        }
    }

    public void SetMsg(string title, string msg, string msg2)
    {
        m_TitleLabel.text = title;
        m_Msg = msg;
        m_MsgLabel.text = m_Msg + "・" + m_BaseText;
        m_MsgLabel2.text = msg2;
    }

    public void SetModal()
    {
        // Dividing by the background's scale means that a background scale of 2 still gives a
        // collider covering 1.5 times the UI root.
        m_Collider.size = new Vector3(GameSystemBase.UIRootWidth / m_Bg.transform.localScale.x * 1.5f, GameSystemBase.UIRootHeight / m_Bg.transform.localScale.y * 1.5f, 1f);
        Vector3 position = gameObject.transform.position;
        position.z = -595f * gameObject.transform.lossyScale.z;
        gameObject.transform.position = position;
    }

    public void Destroy()
    {
        Inst = null;
        DestroyImmediate(gameObject);
    }

    private void OnDestroy()
    {
        Inst = null;
    }
}
