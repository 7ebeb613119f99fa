/*
 * Shows a ranking menu that takes its title and three button captions from the string table and
 * opens one of two ranking screens. While a ranking screen is open the menu is only deactivated,
 * and the callback handed to that screen decides its fate: true destroys the menu, false
 * reactivates it. The close button and the back key destroy it at once. Awake registers the three
 * buttons for focus navigation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TableData = StringTable.TableData;

public class PvRankingMenu : UiPanelControl
{
    /// <summary>
    /// シーンをロードしてPrefabを取得
    /// </summary>
    public static PvRankingMenu Create()
    {
        // PVPランキングメニュー ダイアログ 生成
        var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PvRankingMenu");
        var panel   = windowObject.GetComponent<PvRankingMenu>();

        return panel;
    }

    [SerializeField] private UILabel TitleLabel;
    [SerializeField] private UILabel PvRankingButtonLabel;
    [SerializeField] private UILabel GvRankingButtonLabel;
    [SerializeField] private UILabel CloseButtonLabel;

    private UIFocusableComponent m_FocusCom;

    protected override void Awake()
    {
        base.Awake();

        // テキストの設定
        TitleLabel.text = StringTable.GetStringTable(TableData.UITextData_11);
        PvRankingButtonLabel.text = StringTable.GetStringTable(TableData.UITextData_12);
        GvRankingButtonLabel.text = StringTable.GetStringTable(TableData.UITextData_13);
        CloseButtonLabel.text = StringTable.GetStringTable(TableData.UITextData_14);

        // The focus list is built from the label fields, so all three serialized labels must be
        // assigned in the inspector or this call fails.
        SetFocus();
    }

    public override void OnChildClick(GameObject component)
    {
        var name = component.name;
        if (name == "CloseButton")
        {
            DestroyImmediate(gameObject);
        }
        else if (name == "PvRankingButton")
        {
            // The callback can fire only after this handler returns, so the deactivation below has
            // already happened when it decides to destroy or re-show the menu.
            PvRanking.Create((bool res) =>
            {
                if (res)
                {
                    DestroyImmediate(gameObject);
                }
                else
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, true);
                }
            });
            // Hides the menu and all its children instead of destroying it, so a false result can
            // bring the same instance back.
            CommonUtilBase.SetActiveRecursively(gameObject, false);
        }
        else if (name == "GvRankingButton")
        {
            GvgRanking.Create((bool res) =>
            {
                if (res)
                {
                    DestroyImmediate(gameObject);
                }
                else
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, true);
                }
            });
            CommonUtilBase.SetActiveRecursively(gameObject, false);
        }
    }

    public override void OnBackKey()
    {
        DestroyImmediate(gameObject);
    }

    private void SetFocus()
    {
        // The focus list order is PvRanking, GvRanking, Close, as built by GetFocusObjList.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.COMBINE, gameObject);
    }

    /// <summary>
    /// フォーカスオブジェクトリストの取得
    /// </summary>
    /// <returns>FocusObjectListの配列</returns>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> obj_list = new List<GameObject>();

        // Each label's parent object is treated as the clickable button.
        obj_list.Add(PvRankingButtonLabel.transform.parent.gameObject);
        obj_list.Add(GvRankingButtonLabel.transform.parent.gameObject);
        obj_list.Add(CloseButtonLabel.transform.parent.gameObject);

        return obj_list;
    }
}
