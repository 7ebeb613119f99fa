/*
 * Shows a pad-configuration prompt that waits for one button press and hands it to the owning
 * window. Awake finds the child labels, fills their default texts and builds the focus component.
 * OnEnable requests focus and starts a coroutine that polls every frame for the first pressed pad
 * button. On a press it converts the ID to a button or trigger, asks PadInput to remap the
 * selected function, reports the result to the owner and shows the button's name. One frame later
 * it clears the owner's enableConfirm flag and resets selFunction to NONE.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owner must be assigned before a press is captured or the prompt is clicked, because close_window
/// dereferences it without a null check.
/// </summary>
public class PadConfigConfirm : MonoBehaviour
{
    //========================================
    //  オプションPAD設定ウィンドウ参照
    //========================================
    private OptionPadConfigWindow	owner			= null;
    public  OptionPadConfigWindow	Owner {
		get { return owner; }
		set { owner = value; }
	}


    //========================================
    //  ボタン名テキスト
    //========================================
    private UILabel buttonName;
    public string curButtonText
    {
        // Returns an empty string instead of throwing when the label was not found.
        get { return (null == buttonName) ? string.Empty : buttonName.text; }
        set 
        {
            // Writes made before Awake assigns the label are dropped silently.
            if(null != buttonName) buttonName.text = value; 
        }
    }


    //========================================
    //  機能名テキスト
    //========================================
    private UILabel	curText;


    //========================================
    //  説明テキスト
    //========================================
    private UILabel explainText;
    /// <summary>
    /// The setter needs Awake to have run, since explainText is used without a null check. A null
    /// or empty name leaves the previous explanation in place.
    /// </summary>
    public string curFuncText
    {
        set
        {
            // 設定する機能名に応じ、役割のテキストを変更する
            if(!string.IsNullOrEmpty(value)) explainText.text = string.Format(StringTable.GetStringTable(StringTable.TableData.CONFIG_PAD_ROLE), value);
        }
    }


    //========================================
    //  タイトルテキスト
    //========================================
    private UILabel	titleText;


    //========================================
    //  機能名の値
    //========================================
    private PadInput.Axes sel_function = PadInput.Axes.NONE;
    /// <summary>
    /// RegistTask reads this value to choose which function to remap, so it should be set before
    /// the object is enabled. close_window resets it to NONE after every capture or click.
    /// </summary>
    public PadInput.Axes selFunction 
    {
        get { return sel_function; }
        set { sel_function = value; }
    }


    //========================================
    //  起動関数名
    //========================================
    private string func_name;

    
    //========================================
    //  フォーカスコンポネント
    //========================================
    private UIFocusableComponent focusCom;


    //========================================
    //  初期化時処理
    //========================================
    private void Awake()
    {
        // コンポーネントを入手する
        titleText   = this.transform.Find("Label_title").GetComponent<UILabel>();
        // The child paths must match the prefab hierarchy. If Find returns null, the GetComponent
        // call throws.
        buttonName  = this.transform.Find("Background_key/Label_key_name").GetComponent<UILabel>();
        curText     = this.transform.Find("Background_config/Label_config_current").GetComponent<UILabel>();
        explainText = this.transform.Find("Background_explain/Label_explain").GetComponent<UILabel>();


        // 初期化する
        titleText.text      = StringTable.GetStringTable(StringTable.TableData.CONFIG_PAD_CONFIG_TITLE);
        // The button name and explanation start blank and are filled later by the coroutine and by
        // curFuncText.
        buttonName.text     = string.Empty;
        curText.text        = StringTable.GetStringTable(StringTable.TableData.CONFIG_PAD_NON_SETTING);
        explainText.text    = string.Empty;

        // フォーカスを設定する
        SetFocus();
    }

    //****************************************
    //  クリック時処理
    //****************************************
    public void OnClick()
    {
        // 入力確認ウィンドウを閉じる
        close_window();
    }

    //========================================
    //  ウィンドウ終了関数
    //========================================
    private void close_window()
    {
        // 設定確認を閉じる
        Owner.enableConfirm = false;

        // 機能名のクリア
        selFunction = PadInput.Axes.NONE;
    }



    //========================================
    //  フォーカス設定
    //========================================
    private void SetFocus()
    {
        // This runs from Awake, which Unity calls before the first OnEnable, so focusCom already
        // exists when OnEnable requests focus.
        focusCom = UIFocusableComponent.CreateAndSetFocus(new UnityEngine.GameObject[]{}, UIFocusableComponent.OperationMode.MODE_UNIT, this.gameObject);
    }

    //========================================
    //  有効化時処理
    //========================================
    private void OnEnable()
    {
        // フォーカスを要求する
        UIFocusManager.RequestFocus(focusCom);

        // 押下キー取得コルーチン登録
        StartCoroutine(RegistTask());
    }

    //****************************************
    //  押下キー取得コルーチン
    //****************************************
    private IEnumerator RegistTask()
    {
        // 次のフレームまで待機する
        yield return null;

        // パッドIDのクリア
        int padId;

        // 入力、アナログトリガーの機能のクリア
        ControllerButtons buttons = ControllerButtons.NONE;
        // These values are only read after ButtonID2Controller fills them through its out
        // parameters.
        ControllerAnalogTriggers triggers = ControllerAnalogTriggers.NONE;

        // 学習した機能のクリア
        PadInput.Axes ExAxes = PadInput.Axes.NONE;

        // 学習したボタンのクリア
        ControllerButtons ExButton = ControllerButtons.NONE;

        // 終了するまで
        while(true)
        {
            // 押下したパッドIDを取得する
            padId = PadController.inst.firstInputButtonID;

            // パッドIDが無効’ではない’
            if(0 <= padId)
            {
                // 設定するボタンを機能コンフィグボタンに変換する
                if(PadController.inst.ButtonID2Controller(padId, out buttons, out triggers))
                {
                    // 学習に成功した
                    if(PadInput.ExchangeAxesMap(selFunction, buttons, triggers, out ExAxes, out ExButton))
                    {
                        // 学習テキスト表示する
                        Owner.ChangeButtonText(ExAxes, ExButton);
                    }
                }

                // 押下したボタン名を表示する
                if(null != buttonName) buttonName.text = PadController.inst.ButtonID2SymbolString(padId);

                // 次のフレームまで待機する
                yield return null;

                // 学習が完了した
                close_window();
                // Ending here means each activation captures at most one press. Enabling the
                // object again starts a new coroutine with a fresh search.
                yield break;
            }

            // 次のフレームまで待機する
            yield return null;
        }
    }

    //========================================
    //  無効化時処理
    //========================================
    private void OnDisable()
    {
        // フォーカスを外す
        UIFocusManager.RemoveFocus(focusCom);
    }
}
