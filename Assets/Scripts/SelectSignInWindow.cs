/*
 * Shows a modal choice between up to three ways of carrying over an account and reports the chosen
 * one to a caller's callback. ShowWindow instantiates the prefab, subscribes the callback, gives
 * every child collider that lacks a UiComponentControl a new one linked to this window, hides the
 * sections whose flags are false, and then waits until the window object is gone. An option click
 * raises the event and then destroys the window. The back action destroys it without raising
 * anything. Awake fills all label texts when the prefab is instantiated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectSignInWindow : UiPanelControl {
    [SerializeField] private UILabel    _titleLabel;
    [SerializeField] private GameObject _accountGameObject;
    [SerializeField] private UILabel    _accountMessageLabel;
    [SerializeField] private UILabel    _accountButtonLabel;
    [SerializeField] private GameObject _signInGameObject;
    [SerializeField] private UILabel    _signInMessageLabel;
    [SerializeField] private UILabel    _signInButtonLabel;
    [SerializeField] private GameObject _smsGameObject;
    [SerializeField] private UILabel    _smsMessageLabel;
    [SerializeField] private UILabel    _smsButtonLabel;
    [SerializeField] private UILabel    _cautionLabel;
    
    protected virtual UILabel titleLabel {
        get { return this._titleLabel; }
    }
    
    protected virtual GameObject accountGameObject {
        get { return this._accountGameObject; }
    }
    
    protected virtual UILabel accountMessageLabel {
        get { return this._accountMessageLabel; }
    }
    
    protected virtual UILabel accountButtonLabel {
        get { return this._accountButtonLabel; }
    }
    
    protected virtual GameObject signInGameObject {
        get { return this._signInGameObject; }
    }
    
    protected virtual UILabel signInMessageLabel {
        get { return this._signInMessageLabel; }
    }
    
    protected virtual UILabel signInButtonLabel {
        get { return this._signInButtonLabel; }
    }
    
    protected virtual GameObject smsGameObject {
        get { return this._smsGameObject; }
    }
    
    protected virtual UILabel smsMessageLabel {
        get { return this._smsMessageLabel; }
    }
    
    protected virtual UILabel smsButtonLabel {
        get { return this._smsButtonLabel; }
    }
    
    protected virtual UILabel cautionLabel {
        get { return this._cautionLabel; }
    }
    
    /// <summary>
    /// The callback only ever receives the three button values; Unknown is never raised by this
    /// window.
    /// </summary>
    public enum InheritingType 
    {
        Unknown = 0,          // 不明
        GarnorexAccount,       // Garnorexアカウント
        GoogleSignIn,         // Gamecenter・Googleサインイン
        SmsAuth               // SMS認証
    }
    
    protected virtual event Action<InheritingType> onSelectInheritingType;
    
    private static SelectSignInWindow Create() {
        return CommonApiBase.CreateUi(ConstPrefabPath.SELECT_SIGNIN_WINDOW).GetComponent<SelectSignInWindow>();
    }
    
    /// <summary>
    /// Coroutine that must be yielded or started by the caller, who resumes only once the window is
    /// destroyed. If the window closes through back, dest is never called.
    /// </summary>
    public static IEnumerator ShowWindow(Action<InheritingType> dest, bool isAccount, bool isGoogleSignIn, bool isSms) {
        SelectSignInWindow window = SelectSignInWindow.Create();
        window.onSelectInheritingType += dest;
        // Runs before any section is hidden, so colliders inside options that are disabled later
        // still get a component. GetComponentsInChildren skips objects that are already inactive.
        Collider[] coliders = window.GetComponentsInChildren<Collider>();
        foreach(Collider colider in coliders) {
            UiComponentControl uiComponent = colider.GetComponent<UiComponentControl>();
            if(!uiComponent) {
                colider.gameObject.AddComponent<UiComponentControl>().panelControll = window;
            }
        }
        
        // Each false flag hides its whole section. With all three false, only the back control
        // remains usable.
        if(!isAccount) {
            window.accountGameObject.SetActive(false);
        }
        
        if(!isGoogleSignIn) {
            window.signInGameObject.SetActive(false);
        }
        
        if(!isSms) {
            window.smsGameObject.SetActive(false);
        }
        
        // A Unity object converts to false once destroyed. For example, after an option click
        // calls Destroy, the next frame's check returns false and the coroutine ends.
        yield return new WaitWhile(delegate { return window; });
    }
    
    /// <summary>
    /// Back returns early because OnBackKey already destroys the window. Unrecognised names return
    /// without destroying, so the window stays open.
    /// </summary>
    public override void OnChildClick(GameObject component) {
        switch(component.name) {
            case CommonConst.UI_BACK_COMPONENT:
                OnBackKey();
                return;
            case "GarnorexButton":
                onSelectInheritingType?.Invoke(InheritingType.GarnorexAccount);
                break;
            case "SignInButton":
                onSelectInheritingType?.Invoke(InheritingType.GoogleSignIn);
                break;
            case "SmsButton":
                onSelectInheritingType?.Invoke(InheritingType.SmsAuth);
                break;
            default:
                return;
        }
        
        // Reached only after an option's event has been raised, so subscribers run while the
        // window still exists.
        Destroy(this.gameObject);
    }
    
    public override void OnBackKey() {
        Destroy(this.gameObject);
    }
    
    /// <summary>
    /// Runs during CreateUi, before ShowWindow subscribes or hides anything. Because of that,
    /// hidden sections get their texts too.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        titleLabel.text = StringTable.LoginUI5;
        accountMessageLabel.text = StringTable.LoginUI6;
        accountButtonLabel.text = StringTable.LoginUI7;
        signInMessageLabel.text = StringTable.LoginUI8;
        signInButtonLabel.text = StringTable.LoginUI9;
        cautionLabel.text = StringTable.LoginUI10;
        smsMessageLabel.text = StringTable.LoginUI11;
        smsButtonLabel.text = StringTable.LoginUI12;
    }
}
