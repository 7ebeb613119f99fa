/*
 * A menu button that hands its clicks and its enabled check to delegates set by other code,
 * passing its configured kind to each. While either delegate runs, the static Current refers to
 * this button, and it is reset to null afterwards. A callback shared by many buttons can therefore
 * read Current to tell which one called it. UpdateEnabled has to be called from outside to refresh
 * the enabled state.
 */
using System;
using UnityEngine;

/// <summary>
/// メニューのボタン.
/// </summary>
public class MenuButton : MonoBehaviour
{
	///--------------------------------------------------------------------------------
	///	パブリックプロパティ.
	///--------------------------------------------------------------------------------

	///--------------------------------------------------------------------------------
	/// 現在処理中のボタン.
	///--------------------------------------------------------------------------------
	static public MenuButton Current
	{
		// Non-null only while OnClick or UpdateEnabled is running a delegate; null at all other
		// times.
		get;
		private set;
	}

	///--------------------------------------------------------------------------------
	///	プライベート変数.
	///--------------------------------------------------------------------------------
	///--------------------------------------------------------------------------------
	/// ボタンコンポーネント.
	///--------------------------------------------------------------------------------
	[SerializeField]
	private CustomButton m_button;
    ///--------------------------------------------------------------------------------
    /// ボタン種別.
    ///--------------------------------------------------------------------------------
    [SerializeField]
    private IMainMenuManager.UIManagerKind _buttonKind = IMainMenuManager.UIManagerKind.All;

	///--------------------------------------------------------------------------------
	///	プライベートプロパティ.
	///--------------------------------------------------------------------------------
	/// <summary>
	/// CustomButton: ボタンコンポーネント.
	/// </summary>
	private CustomButton customButton { get { return m_button; } }
    /// <summary>
    /// IMainMenuManager.UIManagerKind: ボタンの種別.
    /// </summary>
    public IMainMenuManager.UIManagerKind buttonKind
    {
        // Defaults to All unless set in the inspector, and is passed unchanged to both delegates.
        get { return _buttonKind; }
    }
    /// <summary>
    /// Action<IMainMenuManager.UIManagerKind>: ボタンのクリック時に呼ばれる関数.
    /// </summary>
    public Action< IMainMenuManager.UIManagerKind > onClickAction
	{
		get;
		set;
	}
    /// <summary>
    /// Func<IMainMenuManager.UIManagerKind, bool>: ボタンの有効性をチェックする.
    /// </summary>
    public Func< IMainMenuManager.UIManagerKind, bool > enableCheckFunc
    {
        get;
        set;
    }

	///--------------------------------------------------------------------------------
	///	プライベート関数.
	///--------------------------------------------------------------------------------
	/// <summary>
	/// クリック時の処理.
	/// </summary>
	private void OnClick()
	{
        // With no action assigned, the click is ignored and Current is left untouched.
        if( null != onClickAction ) {
            Current = this;
            onClickAction( buttonKind );
            Current = null;
        }
	}

    /// <summary>
    /// ボタンの有効・無効設定.
    /// </summary>
    public virtual void UpdateEnabled() {
        // Unity's overloaded check, so a missing or destroyed CustomButton skips the update; with
        // no check function the current enabled state is kept.
        if( customButton ) {
            if( null != enableCheckFunc ) {
                Current = this;
                customButton.is_enabled = enableCheckFunc( buttonKind );
                Current = null;
            }
        }
    }
}
