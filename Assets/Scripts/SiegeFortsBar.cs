/*
 * Shows one fort's row in the siege screen: assigning FortElement writes the fort name label,
 * OwnerName writes the owner guild label, and SetOffMode greys both labels and marks the row as
 * off.
 */
using UnityEngine;

/// <summary>
/// 공성전 - 요새 정보 
/// </summary>
public class SiegeFortsBar : MonoBehaviour
{
    [SerializeField]
    UILabel m_FortNameLabel;
    [SerializeField]
    UILabel m_OwnerGuildNameLabel;
    [SerializeField]
    UISlicedSprite m_Background;

    SiegeFortsElement m_FortElement;
    bool m_IsOffMode = false;

    public SiegeFortsElement FortElement
    {
        get
        {
            return m_FortElement;
        }

        set
        {
            m_FortElement = value;

            // A null element is still stored, but the label keeps whatever fort name it showed
            // before.
            if( m_FortElement != null )
            {
                m_FortNameLabel.text = m_FortElement.fort_name;
            }
        }
    }

    public string OwnerName
    {
        set
        {
            m_OwnerGuildNameLabel.text = value;
        }
    }

    public bool IsOffMode
    {
        get
        {
            return m_IsOffMode;
        }
        set
        {
            // Only the flag changes here, and the label colors stay as they are, unlike in
            // SetOffMode.
            m_IsOffMode = value;
        }
    }

    public void SetOffMode()
    {
        m_FortNameLabel.color = Color.gray;
        m_OwnerGuildNameLabel.color = Color.gray;

        m_IsOffMode = true;
    }
}
