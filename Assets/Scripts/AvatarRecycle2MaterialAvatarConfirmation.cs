/*
 * Runs the confirmation step of a recycle. Init fills the confirmation window with the chosen base
 * and material items and shows, in the result window, the item that the recycle table lists for
 * the base item. It then rebuilds one horizontal focus group spanning both windows. Button clicks
 * and the back key are forwarded to the parent AvatarRecycle2Manager, which does the recycle or
 * returns to material selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class AvatarRecycle2MaterialAvatarConfirmation : UiPanelControl
{
    [SerializeField]
    AvatarRecycle2MaterialAvatarConfirmationWindow m_confirmation_window;
    [SerializeField]
    AvatarRecycle2RecycleResultWindow m_result_window;
    AvatarRecycle2Manager m_manager;
    UIFocusableComponent m_focus;

    protected override void Awake()
    {
        base.Awake();
        // The manager must be a component on the direct parent object; every callback and
        // OnBackKey depend on it.
        m_manager = transform.parent.gameObject.GetComponent<AvatarRecycle2Manager>();
    }
	
	void Start()
    {
        // Callbacks are keyed by the clicked child's GameObject name, so these strings must match
        // the button object names in the window.
        m_confirmation_window.AddButtonClickCallBack("recycle_button", () =>
        {
            m_manager.DoRecycle();
        });
        m_confirmation_window.AddButtonClickCallBack("back_button", () =>
        {
            m_manager.ChangeMaterialAvatarSelect();
        });
    }

    public void Init(AvatarRecycle2Manager.MaterialItemInfo base_item,AvatarRecycle2Manager.MaterialItemInfo[] material_items)
    {
        m_confirmation_window.SetItems(base_item, material_items);
        AvatarRecycle2Element resut_item = GlobalResources.GLOBAL_RESOURCES.avatarRecycle2Data.find(base_item.id,AvatarRecycle2Data.SearchType.BASE_ITEM);
        m_result_window.SetItem(resut_item.create_item);
        SetForcus();
    }

    void SetForcus()
    {
        List<GameObject> focus_list = new List<GameObject>();

        focus_list.AddRange(m_confirmation_window.GetForcusObjectList());
        focus_list.AddRange(m_result_window.GetForcusObjectList());

        // Destroying the previous focus object first stops repeated Init calls from leaving
        // several focus groups on the panel.
        if (m_focus != null)
        {
            Destroy(m_focus.gameObject);
        }
        m_focus = UIFocusableComponent.CreateAndSetFocus(focus_list.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL,gameObject);
    }

    public override void OnBackKey()
    {
        m_manager.ChangeMaterialAvatarSelect();
    }
}
