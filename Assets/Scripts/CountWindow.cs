/*
 * Shows a window where the player picks an integer through an embedded CountInputAddMinMax, then
 * confirms or cancels. Each Create overload loads a prefab, fills the title, message and unit
 * labels, sets the limits and starting value on the input, and keeps the result callback. The Yes
 * button reports true with the chosen count. No or the back key report false with -1, and then the
 * window is deactivated.
 */
using UnityEngine;

/// <summary>
/// 数値入力ウィンドウ
/// </summary>
public class CountWindow : UiPanelControl
{
  [SerializeField]
  private UILabel labelTitle = null;
  [SerializeField]
  private UILabel labelMessage = null;
  [SerializeField]
  private UILabel labelUnit = null;

  [SerializeField]
  private UILabel buttonLabelOK = null;
  [SerializeField]
  private UILabel buttonLabelCancel = null;

  [SerializeField]
  private CountInputAddMinMax countIntput = null;

  /// <summary>
  /// These properties pass straight through to the embedded input and keep no copy of their own.
  /// </summary>
  private int MaxCnt
  {
    get { return this.countIntput.MaxCnt; }
    set { this.countIntput.MaxCnt = value; }
  }
  private int MinCnt
  {
    get { return this.countIntput.MinCnt; }
    set { this.countIntput.MinCnt = value; }
  }
  private int NowCnt
  {
    get { return this.countIntput.NowCnt; }
    set { this.countIntput.NowCnt = value; }
  }

  public System.Action<int> ChangeFunc
  {
    set
    {
      this.countIntput.CountChangeFunc = value;
    }
  }
  public string MessageLabel
  {
    set { this.labelMessage.text = value; }
  }
  
  // ---------------------------------------------
  // private variable.

  /// <summary>
  /// フォーカスコンポーネント
  /// </summary>
  private UIFocusableComponent m_FocusCom;

  /// <summary>
  /// 結果通知
  /// </summary>
  private System.Action<bool, int> retAction = null;



  // ---------------------------------------------
  // public function.

  protected override void Awake()
  {
    base.Awake();
    // Registers the input's focus targets followed by the OK and Cancel buttons for device
    // navigation.
    this.SetFocus();
  }

  // 数値入力ウィンドウ作成
  public static CountWindow Create(System.Action<bool, int> act, string title, string message, string unitName
                                  , int min = 1, int max = 99, int defaultInput = 1)
  {
    // Min is set, then max, then the starting value, and ConfirmInput comes last, so the starting
    // value is handed over after the range is in place.
    CountWindow countWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CountWindow/CountWindow", false).GetComponent<CountWindow>();
    countWindow.retAction = act;

    countWindow.labelTitle.text = title;
    countWindow.labelMessage.text = message;
    countWindow.labelUnit.text = unitName;

    countWindow.MinCnt = min;
    countWindow.MaxCnt = max;

    countWindow.NowCnt = defaultInput;
    countWindow.countIntput.ConfirmInput();

    return countWindow;
  }


  // 数値入力ウィンドウ作成
  public static CountWindow Create(System.Action<bool, int> act, string title, string message, string unitName
                                  , string oklabel, string cansellabel
                                  , int min = 1, int max = 99, int defaultInput = 1)
  {
    // Follows the same steps but loads the CountWindowEx prefab and also sets the OK and Cancel
    // captions. The other overload leaves the prefab's captions.
    CountWindow countWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CountWindow/CountWindowEx", false).GetComponent<CountWindow>();
    countWindow.retAction = act;

    countWindow.labelTitle.text = title;
    countWindow.labelMessage.text = message;
    countWindow.labelUnit.text = unitName;

    countWindow.MinCnt = min;
    countWindow.MaxCnt = max;

    countWindow.NowCnt = defaultInput;
    countWindow.countIntput.ConfirmInput();

    countWindow.buttonLabelOK.text = oklabel;
    countWindow.buttonLabelCancel.text = cansellabel;

    return countWindow;
  }


  /// <summary>
  /// クリック通知
  /// </summary>
  public override void OnChildClick(GameObject component)
  {
    // 各ボタン名で分岐
    string obj_name = component.name;
    // Buttons are matched by GameObject name. A renamed button's clicks fall through unhandled.
    switch (obj_name)
    {
      // 「はい」
      case "YesButton":
        {
          this.Close(true, countIntput.NowCnt);
        }
        break;

      // 「いいえ」
      case "NoButton":
        {
          this.Close(false, -1);
        }
        break;
    }
  }

  /// <summary>
  /// バックキーが押された通知
  /// </summary>
  public override void OnBackKey()
  {
    this.Close(false, -1);
  }

  /// <summary>
  /// ウィンドウを閉じる
  /// </summary>
  private void Close(bool result, int count)
  {
    // The callback runs before the object is hidden. The object is deactivated, not destroyed.
    this.retAction(result, count);
    this.gameObject.SetActive(false);
  }



  // ---------------------------------------------
  // private function.

  /// <summary>
  /// 入力デバイスからのフォーカス
  /// </summary>
  private void SetFocus()
  {
    UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Under_Order, this.gameObject);
  }

  private System.Collections.Generic.List<GameObject> GetFocusObjList()
  {
    System.Collections.Generic.List<GameObject> focusArry = new System.Collections.Generic.List<GameObject>();

    focusArry.AddRange(this.countIntput.GetFocusObjList());

    // Each label's parent is taken as its button, so each label must sit directly under its
    // button.
    focusArry.Add(this.buttonLabelOK.transform.parent.gameObject);
    focusArry.Add(this.buttonLabelCancel.transform.parent.gameObject);

    return focusArry;
  }
}
