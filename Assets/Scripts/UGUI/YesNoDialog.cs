using UnityEngine;
using UnityEngine.UI;
using System;

namespace UGUI
{
/// <summary>
/// Two-choice dialog; background tap and back key both count as No, so only the yes button reports
/// true.
/// </summary>
public class YesNoDialog : DialogBase<bool>
{
    [SerializeField] private Button _yesButton;
    [SerializeField] private Button _noButton;
    [SerializeField] private Text _yesText;
    [SerializeField] private Text _noText;

    [SerializeField] private ScrollRect _scrollRect;
    
    private Button yesButton { get { return _yesButton; } }
    private Button noButton { get { return _noButton; } }
    private Text yesText { get { return _yesText; } }
    private Text noText { get { return _noText; } }
    
    private ScrollRect scrollRect { get { return _scrollRect; } }

    protected override void Awake ()
    {
        base.Awake ();
    
        yesButton.onClick.AddListener (OnClickYes);
        noButton.onClick.AddListener (OnClickNo);
        // Tapping outside is treated as a refusal rather than a confirmation.
        backgroundButton.onClick.AddListener (OnClickNo);
    }

    protected virtual void Start()
    {
        if ( scrollRect )
        {
            // Starts long messages scrolled to the top once the texts from Create are in place.
            scrollRect.verticalNormalizedPosition = 1;
        }
    }
    
    protected virtual void OnClickYes ()
    {
        if ( resultAction != null )
        {
        // Result is sent before Close starts the fade, so a callback that opens another dialog
        // stacks above this one until it is destroyed.
        resultAction (true);
    }
        Close ();
    }
    
    protected virtual void OnClickNo ()
    {   
        if ( resultAction != null )
        {
            resultAction (false);
        }
        Close ();
    }
    
    public override bool OnBackKey ()
    {
        // ダイアログが表示中のみ閉じる
        if ( this.CanvasGroup().blocksRaycasts == true )
        {
            // Back key takes the No path, including its callback, only while the dialog accepts
            // input.
            OnClickNo();
        }
        return true;
    }
    
    public static YesNoDialog Create(Action<bool> resultAction, string message, BackgroundType bgType = BackgroundType.Blur)
    {
        // No title: passes an empty string through the same message processing as a real title.
        return Create (resultAction, string.Empty, message, bgType);
    }

    public static YesNoDialog Create (Action<bool> resultAction, string title, string message, BackgroundType bgType = BackgroundType.Blur)
    {
        // Yes and No labels come from the string table.
        return Create (resultAction, title, message
            , StringTable.GetStringTable (StringTable.TableData.YesNoUI1)
            , StringTable.GetStringTable (StringTable.TableData.YesNoUI2)
            , bgType);
    }

    public static YesNoDialog Create (Action<bool> resultAction, string title, string message, string yesText, string noText, BackgroundType bgType = BackgroundType.Blur, UIManager.Layer layer = UIManager.Layer.Dialog)
    {
        YesNoDialog dialog = UIUtil.CreateUI<YesNoDialog>("ui/Dialog/YesNoDialog", layer);
        dialog.titleText.text = UIUtil.GetModifiedMessage(title);
        dialog.messageText.text = UIUtil.GetModifiedMessage(message);
        dialog.yesText.text = yesText;
        dialog.noText.text = noText;

        dialog.resultAction = resultAction;
        
        dialog.SetBackgroundType (bgType);

        return dialog;
    }
}
}
