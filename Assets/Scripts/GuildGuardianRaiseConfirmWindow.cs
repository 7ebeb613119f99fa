/*
 * Yes/no confirmation popup for raising a guardian. Create instantiates the prefab under the UI
 * root, stores the result callback and fills in the title and description. Awake sets the button
 * captions from the string table and registers both buttons for focus. The back key or the close
 * button reports false and destroys the window. The OK button reports true, then blocks all
 * further clicks and back-key presses but leaves the window in place.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガーディアン強化ポップアップ
/// </summary>
public class GuildGuardianRaiseConfirmWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;           //ポップアップタイトル
    [SerializeField]
    private UILabel m_OKButtonLabel;        //決定ボタンラベル
    [SerializeField]
    private UILabel m_CloseButtonLabel;     //閉じるボタンラベル
    [SerializeField]
    private ItemDescPanel m_DescPanel;      //説明文

    /// <summary>
    /// Set once OK is pressed and never cleared, so from then on OnBackKey and OnChildClick both
    /// return early.
    /// </summary>
    private bool m_IsClickDisable;              // クリック可否フラグ
    /// <summary>
    /// Called without a null check, so Create must set it before any input arrives: true for OK,
    /// false for the back key or close.
    /// </summary>
    private Action<bool> m_Result;              // 決定した時の返し値用action
    private UIFocusableComponent m_FocusCom;    // フォーカス用component

    // 生成してパネルを表示
    /// <summary>
    /// 指定したコンポーネントを持つUIオブジェクトを生成する
    /// </summary>
    public static GuildGuardianRaiseConfirmWindow Create(Action<bool> result, string title, string desc)
    {
        // UI生成
        GuildGuardianRaiseConfirmWindow raise_confirm = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/UI/GuildGuardianRaiseConfirmWindow").GetComponent<GuildGuardianRaiseConfirmWindow>();

        // 結果用コールバック
        raise_confirm.m_Result = result;
        raise_confirm.m_TitleLabel.text = title;
        raise_confirm.m_DescPanel.DescText = desc;
        return raise_confirm;
    }

    protected override void Awake()
    {
        base.Awake();

        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRID_YES);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRID_NO);
        // フォーカス設定
        this.SetFocus();
    }

    // UI消去
    private void Delete()
    {
        Destroy(this.gameObject);
    }

    public override void OnBackKey()
    {
        // Once OK has been pressed, the back key does nothing, so no second result is reported.
        if (m_IsClickDisable)
        {
            return;
        }

        // The back key counts as declining, so false is reported first and then the window is
        // destroyed.
        this.m_Result(false);
        this.Delete();
    }

    public override void OnChildClick(GameObject component)
    {
        if (m_IsClickDisable)
        {
            return;
        }
        this.StartCoroutine(this.OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        // タップした時の処理
        if (component == null)
        {
            this.Delete();
            yield break;
        }else if (component.name == "button_OK")
        {
            // Input is disabled before the callback runs, so a second tap or a back key during the
            // callback's work is ignored.
            m_IsClickDisable = true;
            this.m_Result(true);
        }
        else if (component.name == "button_Close")
        {
            this.m_Result(false);
            this.Delete();
        }
    }

    /// <summary>
    ///  フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ONLY_ALLOW_FOCUSABLE_COMPONENT_CLICK, this.gameObject);
    }

    /// <summary>
    /// フォーカスの対象になるオブジェクトのリストを取得する
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        var list = new List<GameObject>();

        // Each label's parent object is taken as the button itself, so each label must sit
        // directly under its button.
        list.Add(m_OKButtonLabel.transform.parent.gameObject);
        list.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return list;
    }
}
