/*
 * Shows one guild applicant as a clickable row. SetInfo stores the callback target, method name
 * and applicant record, and fills the name, level and short job name labels. A click sends that
 * stored record back to the receiver.
 */
using UnityEngine;
using GuildRoomField;

public class GuildApplyPlayerBar : MonoBehaviour {

    private const int WINDOW_HALF_SIZE = 160;

    [SerializeField]
    private UILabel nameLabel = null;
    [SerializeField]
    private UILabel levelLabel = null;
    [SerializeField]
    private UILabel jobLabel = null;



    private GuildApplicationListRespons.GuildApplicationInfo m_applyInfo = null;

    private GameObject eventReceiver;
    private string callWhenSelected;
    private UIPanel m_panel = null;
    private Transform parent;
	// Use this for initialization
	void Start () {
        parent = transform.parent;
        m_panel = parent.parent.GetComponent<UIPanel>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Must run before the row is clicked, because OnClick reads the receiver and method name
    /// stored here.
    /// </summary>
    public void SetInfo(GameObject in_eventReceiver, string callName, GuildApplicationListRespons.GuildApplicationInfo in_info)
    {
        eventReceiver = in_eventReceiver;
        callWhenSelected = callName;
        m_applyInfo = in_info;

        nameLabel.text = m_applyInfo.name;
        levelLabel.text = m_applyInfo.lv.ToString();
        jobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_applyInfo.job_no);
    }

    void OnClick()
    {
        // DontRequireReceiver means nothing is raised if the receiver has no method named
        // callWhenSelected.
        eventReceiver.SendMessage(callWhenSelected, m_applyInfo, SendMessageOptions.DontRequireReceiver);
    }
}
