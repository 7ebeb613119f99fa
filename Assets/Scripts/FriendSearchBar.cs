/*
 * Shows one nearby character's name, level and job short name in three serialized labels,
 * refreshed whenever CharInfo is assigned.
 */
using UnityEngine;


public class FriendSearchBar : MonoBehaviour {

    private NearCharacterInfoResponse.NearCharacterInfo m_CharInfo;
    public NearCharacterInfoResponse.NearCharacterInfo CharInfo { get { return m_CharInfo; } set {

            m_CharInfo = value;

            m_NameLabel.text = m_CharInfo.name;
            m_LevelLabel.text = m_CharInfo.level.ToString();
            // A job number of 0 leaves the job label untouched, so it keeps its earlier text.
            if (m_CharInfo.job_no != 0)
                m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_CharInfo.job_no);
        }
    }

    [SerializeField]
    private UILabel m_NameLabel;
    [SerializeField]
    private UILabel m_LevelLabel;
    [SerializeField]
    private UILabel m_JobLabel;
}
