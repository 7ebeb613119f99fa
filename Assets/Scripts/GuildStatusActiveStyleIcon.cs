/*
 * Shows one numbered guild style slot with its name and the days remaining, and reports clicks on
 * it. InitInfo takes an optional style entry. A known style number fills both labels and keeps the
 * click target. An unknown one clears the target and the entry but leaves the labels as they were.
 * A missing entry goes to ResetInfo, which writes an unavailable text chosen by slot index and
 * guild level. Every path that keeps a target also keeps a style entry, which OnClick relies on.
 */
using UnityEngine;

public class GuildStatusActiveStyleIcon : MonoBehaviour
{
    [SerializeField]
    private UILabel m_StyleNameLabel;
    [SerializeField]
    private UILabel m_RestTimeLabel;

    private GameObject m_eventSendObj = null;
    private string m_eventName = string.Empty;
    private System.Nullable<GuildStyleEnableInfo> m_style_info = null;

    public void InitInfo(GameObject _eventSendObj, string _eventName, int _idx, System.Nullable<GuildStyleEnableInfo> _style_info, int _guildLv)
    {
        m_eventSendObj = _eventSendObj;
        m_eventName = _eventName;
        m_style_info = _style_info;

        // For a Nullable this comparison is a HasValue check.
        if (m_style_info != null)
        {
            var _element = GlobalResources.GLOBAL_RESOURCES.guildStyleData.find(m_style_info.Value.style_no);
            if (_element != null)
            {
                m_StyleNameLabel.text = _idx + ".마차 - " + _element.style_name;
                m_RestTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.RestDay), m_style_info.Value.RestDay);
            }
            else
            {
                // Unlike ResetInfo, this branch leaves both labels showing whatever they held
                // before.
                m_eventSendObj = null;
                m_eventName = string.Empty;
                m_style_info = null;
            }
        }
        else
        {
            ResetInfo(_idx, _guildLv);
        }
    }

    public void ResetInfo(int _idx, int _guildLv)
    {
        // Slot 1 needs guild level 4, slot 2 needs level 2, and any other index needs level 3. For
        // example, index 2 at level 1 gets the Invalid_2 text, while at level 2 it gets the plain
        // Invalid text.
        if (_idx == 1)
        {
            if (_guildLv >= 4)
            {
                m_StyleNameLabel.text = _idx.ToString() + ".마차 - " + StringTable.GetStringTable(StringTable.TableData.Invalid);
            }
            else
            {
                m_StyleNameLabel.text = _idx.ToString() + ".마차 - " + StringTable.GetStringTable(StringTable.TableData.Invalid_4);
            }
        }
        else if (_idx == 2)
        {
            if (_guildLv >= 2)
            {
                m_StyleNameLabel.text = _idx.ToString() + ".마차 - " + StringTable.GetStringTable(StringTable.TableData.Invalid);
            }
            else
            {
                m_StyleNameLabel.text = _idx.ToString() + ".마차 - " + StringTable.GetStringTable(StringTable.TableData.Invalid_2);
            }
        }
        else
        {
            if (_guildLv >= 3)
            {
                m_StyleNameLabel.text = _idx.ToString() + ".마차 - " + StringTable.GetStringTable(StringTable.TableData.Invalid);
            }
            else
            {
                m_StyleNameLabel.text = _idx.ToString() + ".마차 - " + StringTable.GetStringTable(StringTable.TableData.Invalid_3);
            }
        }

        m_RestTimeLabel.text = string.Empty;
        m_style_info = null;

        // Clearing the target disables clicks, so OnClick never reads Value from the now-null
        // style entry.
        m_eventSendObj = null;
        m_eventName = string.Empty;
    }

    private void OnClick()
    {
        if (m_eventSendObj != null)
        {
            // 해당 마차의 번호를 보냄
            m_eventSendObj.SendMessage(m_eventName, m_style_info.Value.style_no, SendMessageOptions.DontRequireReceiver);
        }
    }
}
