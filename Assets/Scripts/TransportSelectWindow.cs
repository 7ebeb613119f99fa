/*
 * Builds a selection window that reuses another screen's prefab and passes every child click and
 * Back key press out through events, leaving the handling to subscribers. Create instantiates the
 * prefab under the UI root. Callers then fill the labels and bar panel through the read-only
 * properties and call SetFocus. The serialized fields are exposed only through getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TransportSelectWindow : UiPanelControl
{
    //------------------- SerializeField変数定義--------------------//

    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UILabel _cancelButtonLabel;
    [SerializeField] private UILabel _lefetButtonLabel;
    [SerializeField] private UILabel _rightButtonLabel;
    [SerializeField] private ScrollBarPanel_lambda _barPanel;

    /// <summary>フォーカスコンポーネント</summary>
    private UIFocusableComponent focusCom;

    /// <summary>コールバック (ClickButtonの各レベルボタンが押された時に呼ばれる) 引数にはクリックされたGameObject</summary>
    public event Action<GameObject> onButtonClick;

    public event Action onBackKey;

    /// <summary>
    /// 生成(enemyLevelBoostUiPrefabを拝借)
    /// </summary>
    public static TransportSelectWindow Create()
    {
        // The prefab's root must carry a TransportSelectWindow component; otherwise GetComponent
        // returns null, and so does Create.
        var windowObject = CommonApiBase.CreateUi(Const.UI_ROOT_PATH, Const.UI_PATH + "EnemyLevelKind/enemyLevelButtun");
        var uiComponent = windowObject.GetComponent<TransportSelectWindow>();
        return uiComponent;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 子要素クリック時.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // With no subscriber, the click is silently dropped.
        if (onButtonClick == null)
        {
            return;
        }
        onButtonClick(component);
    }

    /// <summary>
    /// Backキー
    /// </summary>
    public override void OnBackKey()
    {
        // As with clicks, the Back key does nothing unless some caller has subscribed to
        // onBackKey.
        if (onBackKey == null)
        {
            return;
        }
        onBackKey();
    }

    /// <summary>
    /// フォーカスセット.
    /// </summary>
    public void SetFocus()
    {
        List<GameObject> objList = new List<GameObject>();
        // Only the bars already in the panel are read, so calling this before the bars are built
        // leaves them out of navigation. The cancel button, found as the cancel label's parent, is
        // appended last.
        objList.AddRange(barPanel.BarList);
        objList.Add(cancelButtonLabel.transform.parent.gameObject);
        focusCom = UIFocusableComponent.Create(objList,UIFocusableComponent.OperationMode.VERTICAL,gameObject,true,null,false);
    }

    //------------------------get関数-----------------------//

    public UILabel titleLabel
    {
        get { return _titleLabel; }
    }
    public UILabel cancelButtonLabel
    {
        get { return _cancelButtonLabel; }
    }
    /// <summary>
    /// Exposes the serialized _lefetButtonLabel field.
    /// </summary>
    public UILabel lfetButtonLabel
    {
        get { return _lefetButtonLabel; }
    }
    public UILabel rightButtonLabel
    {
        get { return _rightButtonLabel; }
    }

    public ScrollBarPanel_lambda barPanel
    {
        get { return _barPanel; }
    }
}
