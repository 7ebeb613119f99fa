/*
 * Shows a scrollable list of pickup event banners and opens JoinEventWindow for the banner the
 * player picks. Create hides the main UI and builds the list from a prefab. SetEventInfo then
 * clones one banner per event in a coroutine, wires banner clicks, and builds focus links over the
 * banners plus the close button. Choosing a banner hides this list and shows a single reused join
 * popup; success from the popup destroys both windows, anything else hides the popup and shows the
 * list again. Closing by button or back key also destroys both and shows the main UI again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickupEventListWindow : UiPanelControl
{
    private const float UI_POS_Z = -30f;

    //リポジションするバナーの本数。
    private const int REPOSITION_BANNER_NUM = 1;

    private static readonly string UI_PATH = "Prefab/UI/PickupEventList";

    [SerializeField]
    private UILabel titleLabel;
    
    [SerializeField]
    private ScrollBarPanel_lambda scrollBarPanel;
    
    [SerializeField]
    private GameObject bannerProtoObj;

    [SerializeField]
    private UILabel closeButtonLabel;

    [SerializeField]
    private GameObject closeButtonObj;

    private JoinEventWindow joinWindow;
    private UIFocusableComponent focusCom;

    public static PickupEventListWindow Create()
    {
        UIManager.MainUIVisible = false;

        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, UI_PATH).GetComponent<PickupEventListWindow>();

        window.transform.SetLocalPosZ(UI_POS_Z);

        return window;
    }

    /// <summary>
    /// A null or empty list starts no coroutine, so the texts, banners and focus links are never
    /// set up.
    /// </summary>
    public void SetEventInfo(List<PickupEventElement> eventList)
    {
        if (null != eventList)
        {
            if (0 < eventList.Count)
            {
                StartCoroutine(EventUpdateTask(eventList));
            }
        }
    }

    private IEnumerator EventUpdateTask(List<PickupEventElement> eventList)
    {
        SetTexts();

        for (int i = 0; i < eventList.Count; i++)
        {
            var banner = GenerateEventBanner();

            banner.transform.localPosition = Vector3.zero;
            banner.transform.localScale = Vector3.one;

            banner.SetInfo(eventList[i]);

            var contentDrag = banner.gameObject.AddComponent<UIDragPanelContents>();

            contentDrag.draggablePanel = scrollBarPanel.draggablePanel;

            scrollBarPanel.AddBar(banner.gameObject);
        }

        // The template is hidden only after all clones exist so it does not appear among the bars;
        // each clone is switched on in GenerateEventBanner.
        bannerProtoObj.SetActive(false);

        scrollBarPanel.BarClickFunc = ClickBanner;

        // Waits one frame, so the scroll reset and focus setup run after the bars added in this
        // frame.
        yield return null;

        scrollBarPanel.ScrollReset();

        //画像の置き換わり等によるレイアウトの崩れ対策。
        if (REPOSITION_BANNER_NUM < eventList.Count)
        {
            // With REPOSITION_BANNER_NUM at 1, a single event skips this, while two or more events
            // reset the panel position.
            scrollBarPanel.draggablePanel.ResetPosition();
        }

        SetFocus();
    }

    private void SetTexts()
    {
        titleLabel.text = StringTable.GetStringTable(StringTable.TableData.AppNameIosAnotherWatch);
        closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Close);
    }

    private PickupEventListBanner GenerateEventBanner()
    {
        var bannerObj = Instantiate(bannerProtoObj);

        bannerObj.SetActive(true);

        return bannerObj.GetComponent<PickupEventListBanner>();
    }

    public override void OnChildClick(GameObject component)
    {
        string componentName = component.name;
        if (null != componentName)
        {
            if (componentName == "CloseButton")
            {
                ClickCloseButton();
            }
        }
    }

    private void ClickBanner(GameObject banner)
    {
        PickupEventListBanner bannerComponent = banner.GetComponent<PickupEventListBanner>();
        if (null != bannerComponent)
        {
            // Banners whose NpcNo is zero or negative do nothing when clicked.
            if (0 < bannerComponent.NpcNo)
            {
                OpenJoinWindow(bannerComponent.NpcNo);
            }
        }
    }

    private void ClickCloseButton()
    {
        CloseWindow();
    }

    private void OpenJoinWindow(int npcNo)
    {
        // The list stays hidden until the popup's callback reports false.
        gameObject.SetActive(false);

        // The popup is created once and reused on later clicks; the event number passed is always
        // 0.
        if (!joinWindow)
        {
            joinWindow = JoinEventWindow.Create();
            joinWindow.SetInfo(npcNo, 0);
        }
        else
        {
            joinWindow.gameObject.SetActive(true);
            joinWindow.SetInfo(npcNo, 0);
        }

        joinWindow.CallBack = (bool res) =>
        {
            if (res)
            {
                CloseWindow();
            }
            else
            {
                joinWindow.gameObject.SetActive(false);
                gameObject.SetActive(true);
            }
        };
    }

    private void CloseWindow()
    {
        UIManager.MainUIVisible = true;

        // Unity's boolean check treats an already destroyed popup as false, so one destroyed
        // elsewhere is skipped.
        if (joinWindow)
        {
            if (joinWindow.gameObject)
            {
                Destroy(joinWindow.gameObject);
            }
        }

        Destroy(gameObject);
    }
    public override void OnBackKey()
    {
        CloseWindow();
    }

    private void SetFocus()
    {
        List<GameObject> focusObjs = GetFocusObjList();

        focusCom = UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.Manual, gameObject);

        int listCount = 0;

        // An empty list skips the loop, so the modulo below never divides by zero.
        foreach (var itemObj in focusObjs)
        {
            GameObject firstObj = focusObjs[listCount];

            // Adding the count keeps the dividend non-negative; with one item, next and previous
            // are both that item.
            GameObject nextObj = focusObjs[(listCount + focusObjs.Count + 1) % focusObjs.Count];

            // With two banners and the close button, index 0 gets next (0+3+1)%3=1 and previous
            // (0+3-1)%3=2, so focus wraps from the first banner back to the close button.
            GameObject preObj = focusObjs[(listCount + focusObjs.Count - 1) % focusObjs.Count];

            focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(firstObj, preObj, nextObj, nextObj, preObj));

            listCount++;
        }
        
        focusCom.gameObject.SetActive(true);

        UIFocusManager.RequestFocus(focusCom);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        // Banners come first and the close button last, which sets the wrap-around order used by
        // SetFocus.
        focusObjs.AddRange(scrollBarPanel.BarList);

        if (closeButtonObj != null)
        {
            focusObjs.Add(closeButtonObj);
        }

        return focusObjs;
    }
}
