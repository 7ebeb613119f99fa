/*
 * Shows a confirmation dialog for boosting a selected skill. Create instantiates the prefab, and
 * Init fills the labels from the string table and the skill's buff data. Clicking Button_OK runs
 * BoostTask, which checks job experience locally, exchanges a use request with the server, then
 * hides this window and opens an OK dialog whose callback reports OK and destroys this window.
 * Button_Back and the back key report CANCEL and destroy the window at once. m_Result and
 * m_SelectSkill are set only in Init, so windows must come from Create before any click is
 * handled.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using static GameConstants;


public class SkillBoostWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel= default;
    [SerializeField]
    private UILabel m_BoostButtonLabel= default;
    [SerializeField]
    private UILabel m_CancelButtonLabel= default;
    [SerializeField]
    private UILabel m_DescLabel= default;
    [SerializeField]
    private UILabel m_MessageLabel= default;


    SkillItemElement m_SelectSkill = default;

    private Action<WindowResult> m_Result = default;
#pragma warning restore 649

    /// <summary>
    /// Returns the component on the instantiated prefab after Init has stored the callback and the
    /// selected skill.
    /// </summary>
    public static SkillBoostWindow Create( Action<WindowResult> result, SkillItemElement selectEle )
    {
        var window = CommonApiBase.CreateUi( "Prefab/Dialog/Window", "SkillBoostWindow" ).GetComponent<SkillBoostWindow>();
        window.Init( result, selectEle );
        return window;
    }

    protected override void Awake()
    {
        base.Awake();
        SetFocus();
    }

    private void Init( Action<WindowResult> result , SkillItemElement selectEle)
    {
        m_Result = result;
        m_SelectSkill = selectEle;

        BuffExElementList exElement = GlobalResources.GLOBAL_RESOURCES.buffExData.find( selectEle.skillboost_buff_id );
        // Falls back to 5 when the buff data is missing or its list is empty. Otherwise the first
        // entry's effect_time is integer-divided by 60, so 300 gives 5 and 90 gives 1.
        int maxTimer = 5;
        if ( ( exElement != null ) && ( exElement.list.Count > 0 ) )
        {
            maxTimer = exElement.list[ 0 ].effect_time / 60;
        }

        m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.SBOOST_WINDOW_BOOST_TITLE );
        m_BoostButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.SBOOST_WINDOW_BOOST_BUTTON_TXT );
        m_CancelButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMON_UI_CANCEL );
        // maxTimer fills the description's format placeholder.
        m_DescLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.SBOOST_WINDOW_BOOST_DESC ), maxTimer );
        m_MessageLabel.text = StringTable.GetStringTable( StringTable.TableData.SBOOST_EXEC_NOTE );
    }

    private IEnumerator BoostTask()
    {
        string gameObjectName = string.Empty;

        // Checked against the cached player job experience. When it is short, no request is sent
        // and the lacking-cost message is shown instead.
        bool is_job_exp_enough = m_SelectSkill.skillboost_cost_jexp <= PlayerController.inst.playerStatus.jobExperience;
        if ( is_job_exp_enough )
        {
            SkillBoostUseResponsePacket res_packet = null; 
            // Waits for the server exchange. The callback captures the response into res_packet
            // for use after the yield.
            yield return NetManager.inst.ExchangePacket<SkillBoostUseResponsePacket>( ( response ) =>
             {
                 res_packet = response;
             } , new SkillBoostUseRequestPacket( m_SelectSkill.skill_item_no ) );

            // Names containing this literal are shown as they are. All other names get a space and
            // skill_level appended.
            if ( m_SelectSkill.japanese_name.Contains( "몽키" ) )
            {
                gameObjectName = m_SelectSkill.japanese_name;
            }
            else
            {
                gameObjectName = m_SelectSkill.japanese_name + " " + m_SelectSkill.skill_level;
            }

            if ( res_packet.Result != ServerApiResult.SUCCESS )
            {
                gameObjectName = String.Format( StringTable.GetStringTable( StringTable.TableData.SKILLBOOST_NOT_ENOUGH_COST ), gameObjectName );
            }
            else
            {
                // Job experience is overwritten with the server's value only when ClientBoostTask
                // finds buff data. The success message is shown either way.
                if ( ClientBoostTask() )
                {
                    PlayerController.inst.playerStatus.jobExperience = res_packet.JobExp;
                }
                gameObjectName = String.Format( StringTable.GetStringTable( StringTable.TableData.SKILLBOOST_OK_MSG ), gameObjectName );
            }
        }
        else
        {
            gameObjectName = StringTable.GetStringTable( StringTable.TableData.COMMON_MESSEGE_SOLINKLACK );
        }

        // The window is hidden rather than destroyed, so the OK dialog's callback can still report
        // the result and then destroy this object.
        gameObject.SetActive( false );

        OkWindowExec.Create(
                    ( bool res ) =>
                    {
                            m_Result.Invoke( WindowResult.OK );
                            UnityEngine.Object.Destroy( gameObject );
                    },
                    StringTable.GetStringTable( StringTable.TableData.SBOOST_WINDOW_BOOST_TITLE ),
                    gameObjectName
        );
    }

    /// <summary>
    /// Returns false when the skill's buff id has no buff data. Otherwise it takes the longest
    /// effect_time across all entries (for example, 120, 300 and 60 give 300) and builds a
    /// non-cooldown SkillBoostInfo with it.
    /// </summary>
    private bool ClientBoostTask()
    {
        int time = 0;
        BuffExElementList exElement = GlobalResources.GLOBAL_RESOURCES.buffExData.find( m_SelectSkill.skillboost_buff_id );
        if ( exElement == null )
        {
            return false;
        }

        foreach (BuffExElement el in exElement.list)
        {
            time = Math.Max(el.effect_time, time);
        }

        SkillBoostInfo info = new SkillBoostInfo();
        info.skill_item_no = m_SelectSkill.skill_item_no;
        info.is_cooldown = false;
        info.time = time;

        return true;
    }

    /// <summary>
    /// Runs as a coroutine so the OK path can wait on the network exchange. Dispatch is by the
    /// clicked object's name, and any other name does nothing.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        StartCoroutine(OnClickTask(component));
    }
    public IEnumerator OnClickTask(GameObject component)
    {
        string compName = component.name;
        if ( compName == "Button_OK" )
        {
            yield return BoostTask();
        }
        else if ( compName == "Button_Back" )
        {
            m_Result.Invoke( WindowResult.CANCEL );
            UnityEngine.Object.Destroy( gameObject );
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists.
        if ( OverlayUiPanelControl.isExist == true )
        {
            return;
        }

        m_Result.Invoke( WindowResult.CANCEL );
        UnityEngine.Object.Destroy( gameObject );
    }

    /// <summary>
    /// Registers the parent objects of the two button labels as horizontal focus targets, boost
    /// first, then cancel.
    /// </summary>
    private void SetFocus()
    {
        UIFocusableComponent.CreateAndSetFocus( new GameObject[]
        {
            m_BoostButtonLabel.transform.parent.gameObject ,m_CancelButtonLabel.transform.parent.gameObject
        }, UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject );
    }
}
