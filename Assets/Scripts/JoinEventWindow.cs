/*
 * A confirmation popup for joining an event: it is built from a prefab under the UI root, labels
 * itself from the string table in Awake, and reports the player's choice through CallBack.
 * Pressing the join button looks up the NPC set by SetInfo and that NPC's field, logs the event
 * number and reports a map change for the NPC. It then passes true to CallBack on success, or
 * false when either lookup fails. The back button and back key pass false. SetInfo and CallBack
 * have to be set before any click, because npcNo is read and CallBack invoked only at that point.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JoinEventWindow : UiPanelControl
{
    private const float UI_POS_Z = -30f;
    private static readonly string UI_PATH = "Prefab/UI/JoinEventPopup";

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel descriptionLabel;

    [SerializeField]
    private UILabel joinButtonLabel;

    [SerializeField]
    private UILabel backButtonLabel;

    [SerializeField]
    private GameObject joinButton;

    [SerializeField]
    private GameObject backButton;

    /// <summary>
    /// Read only by WarpToEvent when the join button is clicked.
    /// </summary>
    private int npcNo;
    /// <summary>
    /// Used only in the client log line; PickupEventListWindow always passes 0.
    /// </summary>
    private int eventNo;
    private UIFocusableComponent focusCom;
    public Action<bool> CallBack { private get; set; }

    public static JoinEventWindow Create()
    {
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, UI_PATH).GetComponent<JoinEventWindow>();

        window.transform.SetLocalPosZ(UI_POS_Z);

        return window;
    }

    public void SetInfo(int npcNo, int eventNo)
    {
        this.npcNo = npcNo;
        this.eventNo = eventNo;
    }

    protected override void Awake()
    {
        base.Awake();

        SetTexts();
        SetEventParam();
        SetFocus();
    }

    private void SetTexts()
    {
        joinButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.JoinEventButton);
        backButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Back);
    }

    private void SetEventParam()
    {
        titleLabel.text = StringTable.GetStringTable(StringTable.TableData.JoinEventTitle);
        descriptionLabel.text = StringTable.GetStringTable(StringTable.TableData.JoinEventDescription);
    }

    /// <summary>
    /// Buttons are told apart by their GameObject name, so renaming either object in the prefab
    /// stops its click from doing anything; any other name is ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string componentName = component.name;

        switch (componentName)
        {
            case "JoinButton":
            {
                ClickJoinButton();

                break;
            }
            case "BackButton":
            {
                ClickBackButton();

                break;
            }
        }
    }

    private void ClickJoinButton()
    {
        JoinEvent();
    }

    private void ClickBackButton()
    {
        CloseWindow();
    }

    private void JoinEvent()
    {
        if (WarpToEvent())
        {
            CallBack(true);
        }
        else
        {
            CallBack(false);
        }
    }

    /// <summary>
    /// Returns false when the NPC number has no entry or the NPC's field number has no field entry;
    /// the field is only checked for existence and not used further.
    /// </summary>
    private bool WarpToEvent()
    {
        NPCElement npc = GlobalResources.GLOBAL_RESOURCES.npcData.find(npcNo);

        if (null != npc)
        {
            FieldElement fld = GlobalResources.GLOBAL_RESOURCES.fieldData.find(npc.fieldNo);

            if (null == fld)
            {
                return false;
            }

            CommonApi.SendClientLog($"EventNO:{eventNo}");

            QuestUtil.QuestReportMapChange(npc);
        }
        else
        {
            return false;
        }

        return true;
    }

    private void CloseWindow()
    {
        CallBack(false);
    }

    public override void OnBackKey()
    {
        CloseWindow();
    }

    /// <summary>
    /// Each button names the other one in every remaining slot of its link, so focus can only move
    /// between the two; the finished component is then given focus.
    /// </summary>
    private void SetFocus()
    {
        List<GameObject> list = GetFocusObjList();
        focusCom = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.Manual, gameObject);

        focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(joinButton, backButton, backButton, backButton, backButton));

        focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(backButton, joinButton, joinButton, joinButton, joinButton));

        focusCom.SetCancelButtonChange(backButton);

        focusCom.gameObject.SetActive(true);

        UIFocusManager.RequestFocus(focusCom);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();
        list.Add(joinButton);
        list.Add(backButton);

        return list;
    }
}
