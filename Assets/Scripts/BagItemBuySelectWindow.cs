/*
 * Shows a modal choice between buying one of two bag expansion items or closing, and reports the
 * choice to a caller through the result callback. Create instantiates the prefab, stores the
 * callback, fills the title and message, and sets the window's z position. Awake fills the two buy
 * buttons from item data looked up by platform-specific IDs, then sets keyboard focus across the
 * three buttons. Each of the four exits (either buy button, CloseButton, or the back key) invokes
 * result if one is set, then destroys the window immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagItemBuySelectWindow : UiPanelControl
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel messageLabel;
    [SerializeField]
    private UILabel BagExpandItemButtonLabel;
    [SerializeField]
    private UILabel WeightExpandItemButtonLabel;
    [SerializeField]
    private UILabel CloseButtonLabel;
    [SerializeField]
    private UISlicedSprite background;
    [SerializeField]
    private BoxCollider m_Collider;
    public Action<bool, int> result;

    public static BagItemBuySelectWindow Create(Action<bool, int> res, string title, string message)
    {
        // The prefab is loaded by its path under the UI root, and the window component is taken
        // from the created object.
        BagItemBuySelectWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "GeneralUse/BagItemBuySelectWindow").GetComponent<BagItemBuySelectWindow>();
        window.result = res;
        window.SetLabel(title, message);
        Vector3 localPosition = window.transform.localPosition;
        // Only z is replaced, with a fixed -600, so the x and y positions from the prefab are
        // kept.
        window.transform.localPosition = new Vector3(localPosition.x, localPosition.y, -600f);
        return window;
    }

    protected override void Awake()
    {
        base.Awake();
        // Both item IDs come from the current platform's settings, and the same IDs are passed
        // back through result when their buttons are clicked.
        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdBagFrame);
        ItemElement element2 = GlobalResources.GLOBAL_RESOURCES.itemData.find(AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdBagWeight);
        this.BagExpandItemButtonLabel.text = "[ff8543]Bツールポーチ[-]" + element.jpName;
        this.WeightExpandItemButtonLabel.text = "[ff8543]Bツールポーチ[-]" + element2.jpName;
        this.CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);
        this.SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        if (name == "YesBagFrameButton")
        {
            // The callback runs before DestroyImmediate, so the handler still sees a live window.
            // A null result just closes the window.
            if (this.result != null)
            {
                this.result(true, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdBagFrame);
            }
            UnityEngine.Object.DestroyImmediate(base.gameObject, true);
        }
        else
        {
            if (name == "YesBagWeightButton")
            {
                if (this.result != null)
                {
                    this.result(true, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdBagWeight);
                }
                UnityEngine.Object.DestroyImmediate(base.gameObject, true);
                return;
            }
            // Clicks on objects with any other name fall through without a callback or destroy.
            if (name == "CloseButton")
            {
                if (this.result != null)
                {
                    // Cancelling reports false with 0, which carries no item ID.
                    this.result(false, 0);
                }
                UnityEngine.Object.DestroyImmediate(base.gameObject, true);
            }
        }
    }

    public override void OnBackKey()
    {
        // Matches the CloseButton path, so the back key and the close button look the same to the
        // caller.
        if (this.result != null)
        {
            this.result(false, 0);
        }
        UnityEngine.Object.DestroyImmediate(base.gameObject, true);
    }

    public void SetLabel(string title, string message)
    {
        this.titleLabel.text = title;
        this.messageLabel.text = message;
        this.ColliderSet();
    }

    private void ColliderSet()
    {
        // The collider is sized to the full UI root width and height with zero depth, so it spans
        // the whole screen area behind the window's contents.
        this.m_Collider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
    }

    protected void SetFocus()
    {
        // Each label's parent is used as the focus target. The order is bag frame, bag weight,
        // then close.
        List<GameObject> list = new List<GameObject>();
        list.Add(this.BagExpandItemButtonLabel.transform.parent.gameObject);
        list.Add(this.WeightExpandItemButtonLabel.transform.parent.gameObject);
        list.Add(this.CloseButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.DETECT, base.gameObject);
    }
}
