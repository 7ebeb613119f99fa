/*
 * Asks the user to choose between phone-call and SMS registration authentication, and also offers
 * an FAQ button. ShowWindow creates the window, subscribes the caller's callback and waits until
 * the window object is destroyed. Click routing is set up in Awake through the base class rather
 * than per collider. Either auth button raises the event and closes the window. Back closes it
 * silently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectSmsAuthWindow : UiPanelControl
{
    [SerializeField] UILabel _titleLabel;
    [SerializeField] UILabel _messageLabel;
    [SerializeField] UILabel _faqButtonLabel;
    [SerializeField] GameObject _callingGameObject;
    [SerializeField] UILabel _callingButtonLabel;
    [SerializeField] GameObject _registerGameObject;
    [SerializeField] UILabel _registerButtonLabel;

    protected virtual UILabel titleLabel
    {
        get { return this._titleLabel; }
    }

    protected virtual UILabel messageLabel
    {
        get { return this._messageLabel; }
    }

    protected virtual UILabel faqButtonLabel
    {
        get { return this._faqButtonLabel; }
    }

    protected virtual GameObject callingGameObject
    {
        get { return this._callingGameObject; }
    }

    protected virtual UILabel callingButtonLabel
    {
        get { return this._callingButtonLabel; }
    }

    protected virtual GameObject registerGameObject
    {
        get { return this._registerGameObject; }
    }

    protected virtual UILabel registerButtonLabel
    {
        get { return this._registerButtonLabel; }
    }

    public enum SmsAuthType
    {
        Unknown = 0,    // 不明
        Calling,        // 電話認証
        Register,       // SMS認証
    }

    /// <summary>
    /// Receives SmsAuthType values only from the Calling and Register buttons; Unknown is never
    /// raised.
    /// </summary>
    protected virtual event Action<SmsAuthType> onSelectInheritingType;

    private static SelectSmsAuthWindow Create()
    {
        return CommonApiBase.CreateUi(ConstPrefabPath.SELECT_SMSAUTH_WINDOW).GetComponent<SelectSmsAuthWindow>();
    }

    /// <summary>
    /// Like the sign-in window, this finishes only after destruction. A caller that gets no
    /// callback knows that the user backed out or used FAQ.
    /// </summary>
    public static IEnumerator ShowWindow(Action<SmsAuthType> dest)
    {
        SelectSmsAuthWindow window = SelectSmsAuthWindow.Create();
        window.onSelectInheritingType += dest;

        // A destroyed Unity object evaluates to false, which ends the wait on the next check.
        yield return new WaitWhile(delegate { return window; });
    }

    public override void OnChildClick(GameObject component)
    {
        switch ( component.name )
        {
            case CommonConst.UI_BACK_COMPONENT:
                OnBackKey();
                return;
            // After opening the page, execution breaks to the Destroy below. The FAQ button
            // therefore also closes the window without raising the event.
            case "FaqButton":
                Avabel.Context.AlvotoAuthService.OpenFaqWebPage();
                break;
            case "CallingButton":
                onSelectInheritingType?.Invoke( SmsAuthType.Calling );
                break;
            case "RegisterButton":
                onSelectInheritingType?.Invoke( SmsAuthType.Register );
                break;
            default:
                return;
        }

        Destroy( this.gameObject );
    }

    public override void OnBackKey()
    {
        Destroy( this.gameObject );
    }

    protected override void Awake()
    {
        base.Awake();
        // Runs before the labels are set, and covers all children that exist at instantiation.
        base.AddRedirectComponentToAllChild( this.gameObject );
        titleLabel.text = StringTable.LoginUI13;
        messageLabel.text = StringTable.LoginUI14;
        faqButtonLabel.text = StringTable.LoginUI15;
        callingButtonLabel.text = StringTable.LoginUI16;
        registerButtonLabel.text = StringTable.LoginUI17;
    }
}
