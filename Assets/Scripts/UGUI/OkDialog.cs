using UnityEngine;
using UnityEngine.UI;
using System;

namespace UGUI
{
/// <summary>
/// Single-button dialog; the button, the background button and the back key all report true.
/// </summary>
public class OkDialog : DialogBase<bool>
{
    [SerializeField] private Button _button;
    [SerializeField] private Text _buttonText;
    [SerializeField]
    private ScrollRect _scrollRect;
    
    protected Button button { get { return _button; } }
    protected Text buttonText { get { return _buttonText; } }

    private ScrollRect scrollRect { get { return _scrollRect; } }
    
    public const bool DefaultResult = true;
    
    protected override void Awake ()
    {
        base.Awake ();
        
        button.onClick.AddListener (OnClick);
        // The background button shares the OK handler, so tapping outside (Collider background)
        // counts as confirming.
        backgroundButton.onClick.AddListener (OnClick);
    }

    protected virtual void Start()
    {
        if ( scrollRect )
        {
            // 1 scrolls long messages to the top, done in Start so the layout built from the texts
            // set in Create is used.
            scrollRect.verticalNormalizedPosition = 1;
        }
    }

    protected virtual void OnClick ()
    {
        if ( resultAction != null )
        {
            // The callback runs before Close, so it sees the dialog still present; a null callback
            // only closes.
            resultAction( true );
        }
        Close ();
    }

    public override bool OnBackKey ()
    {
        // ダイアログが表示中のみ閉じる
        if ( this.CanvasGroup().blocksRaycasts == true )
        {
            OnClick();
        }
        return true;
    }

    public static OkDialog Create(Action<bool> resultAction, string title, string message, BackgroundType bgType = BackgroundType.Blur)
    {
        // Button label comes from the string table's close entry; layer defaults to Dialog.
        return Create (resultAction, title, message, StringTable.GetStringTable (StringTable.TableData.CloseUI1), bgType);
    }

    public static OkDialog Create (Action<bool> resultAction, string title, string message, string buttonText, BackgroundType bgType = BackgroundType.Blur, UIManager.Layer layer = UIManager.Layer.Dialog)
    {
        OkDialog dialog = UIUtil.CreateUI<OkDialog>("ui/Dialog/OkDialog", layer);
        dialog.titleText.text = UIUtil.GetModifiedMessage(title);
        dialog.messageText.text = UIUtil.GetModifiedMessage(message);  

        dialog.resultAction = resultAction;
        dialog.buttonText.text = buttonText;

        // Runs last so the background is applied to a fully configured dialog; None hides the
        // background button.
        dialog.SetBackgroundType (bgType);

        return dialog;
    }
}
}
