/*
 * Builds the revival item purchase dialog from a prefab, reads its item number from constant data
 * and starts the info coroutine. When a purchase is entered, the dialog hides itself and opens the
 * enter window. That window's result is passed to the caller's callback, and the dialog is then
 * destroyed.
 */
using UnityEngine;
using System;

public class RevivalItemBuyDialog : IndividualWebItemBuyDialog {
    public static RevivalItemBuyDialog Create(System.Action<GameConstants.WindowResult> res) {
        var obj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.REVIVAL_ITEM_PREFAB_PATH);
        var ret = obj.GetComponent<RevivalItemBuyDialog>();

        ret.Init(res);

        return ret;
    }

    protected void Init(System.Action<GameConstants.WindowResult> res) {
        m_Result = res;

        gameObject.transform.localPosition = new Vector3(0, 0, -5);

        ConstElement item = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REVIVAL_ITEM_NO);

        // If no constant entry is found, m_ItemNo keeps its current value. Int32.Parse throws when
        // the first value is not numeric.
        if(item != null) {
            m_ItemNo = Int32.Parse(item.value[0]);
        }

        StartCoroutine(InfoUpdate());
    }

    protected override void ItemBuyEnterExec() {
        // The dialog is hidden rather than destroyed, so the callback below can still report a
        // result and destroy it.
        gameObject.SetActive(false);

        RevivalItemBuyEnterWindow.Create(
            (GameConstants.WindowResult res) => {
                // Both OK and Yes are reported as OK. Every result other than these and Confirmed
                // is reported as NG.
                if (res == GameConstants.WindowResult.OK || res == GameConstants.WindowResult.Yes) {
                    m_Result(GameConstants.WindowResult.OK);
                    GameObject.Destroy(this.gameObject);
                } else if (res == GameConstants.WindowResult.Confirmed) {
                    m_Result(GameConstants.WindowResult.Confirmed);
                    GameObject.Destroy(this.gameObject);
                } else {
                    m_Result(GameConstants.WindowResult.NG);
                    GameObject.Destroy(this.gameObject);
                }
            }
            , m_ProductItem.product_id
            , m_ProductItem.game_id
            , m_ProductItem
        );
    }
}
