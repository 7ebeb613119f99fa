/*
 * Downloads the terms pages, then runs a state machine over consent windows. Init must finish
 * before Calc is polled: it fills termStr and shows the first state's window. Each Calc call
 * advances the current state, copies its agree flag into isAgree and creates the next state's
 * window only when the state object changes. The select window leads either to the full text view
 * or to a disagree notice, and both lead back to a fresh select window.
 */
using System.Collections;
using UnityEngine;

public class TermManager : MonoBehaviour
{
  private TermManager.ITermState oldState;
  private TermManager.ITermState currentState = new TermManager.SelectState();
  public bool isAgree;
  /// <summary>
  /// Sets both the number of pages downloaded and the size of termStr, so GetTermURL must return at
  /// least this many URLs.
  /// </summary>
  private readonly int PAGE_MAX = 2;
  private string[] termStr;
  private GameObject uiRootObj;

  /// <summary>
  /// Finds the root object by name on first use and caches it; a null result is searched for again
  /// on the next access.
  /// </summary>
  public GameObject UIRootObj => this.uiRootObj ?? (this.uiRootObj = GameObject.Find(Module.gwl<string>(2852783885U)));

  public IEnumerator Init()
  {
    string[] urls = GameConstants.GetTermURL(StringTable.languageType, StringTable.languageType, GameSystemBase.isUnderReview);
    this.termStr = new string[this.PAGE_MAX];
    for (int i = 0; i < this.PAGE_MAX; i++)
    {
      string wwwError = null;
      // Each page gets two attempts: the first uses the current URLs and the second uses a
      // fallback language.
      int retry = 2;
      do
      {
        Hashtable headers = new Hashtable();
        headers.Add(Module.gwm<string>(3701691902U), Module.gwn<string>(1868002445U));
        yield return WWWUtil.HttpRequestWithRetryTask((text, error, status) =>
        {
          this.termStr[i] = text;
          wwwError = error;
        }, urls[i], headers);
        // Success needs non-empty text and no error; otherwise termStr[i] keeps whatever the last
        // attempt returned.
        if (!string.IsNullOrEmpty(this.termStr[i]) && string.IsNullOrEmpty(wwwError))
          break;
        LanguageType language = StringTable.languageType;
        // For example, a Korean player whose first request fails retries with the English URLs,
        // while any unlisted language falls back to Japanese. On the second pass retry is 1, so
        // the URLs are reset to the player's language. A page loaded on the fallback attempt
        // leaves the fallback URLs in place for the next page.
        if (retry > 1)
          language = StringTable.languageType == LanguageType.TraditionalChinese || StringTable.languageType == LanguageType.Korean || StringTable.languageType == LanguageType.Japanese ? LanguageType.English : LanguageType.Japanese;
        urls = GameConstants.GetTermURL(language, StringTable.languageType, GameSystemBase.isUnderReview);
        --retry;
      }
      while (retry > 0);
    }
    this.currentState.Init(this.termStr, this);
    // Recording the state here lets Calc treat an unchanged first Update result as no transition,
    // so the select window is not created twice.
    this.oldState = this.currentState;
  }

  public void Calc()
  {
    this.currentState = this.currentState.Update();
    // Copied every call: an agree result keeps the same state.
    this.isAgree = this.currentState.isAgree();
    // A state keeps its window across frames until its Update returns a different object.
    if (this.oldState == this.currentState)
      return;
    this.oldState = this.currentState;
    this.currentState.Init(this.termStr, this);
  }

  private class SelectState : TermManager.ITermState
  {
    private readonly string LABEL_TITLE = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_TITLE);
    private readonly string LABEL_WINDOW = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_WINDOW);
    private readonly string LABEL_BUTTON = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_TITLE);
    private readonly string LABEL_YES_BUTTON = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_BUTTON_YES);
    private readonly string LABEL_NO_BUTTON = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_BUTTON_NO);
    private YesNoWindowWithButton ynWnd;
    /// <summary>
    /// -1 means no choice yet; the window callback overwrites it with its result.
    /// </summary>
    private sbyte sbState = -1;
    private bool bAgree;

    public void Init(string[] _arg, TermManager manager)
    {
      this.ynWnd = YesNoWindowWithButton.CreateWithButton2(res => this.sbState = res);
      this.ynWnd.SetMsgLabel(this.LABEL_TITLE, this.LABEL_WINDOW);
      this.ynWnd.SetButtonLabel(this.LABEL_BUTTON, this.LABEL_YES_BUTTON, this.LABEL_NO_BUTTON);
      this.ynWnd.gameObject.SetLayerIncludeChild(AvabelLayerMask.inst.OVERLAY_UI);
    }

    public TermManager.ITermState Update()
    {
      // A value of 0 marks agreement and keeps this state, 1 opens the disagree notice and 2 opens
      // the full text view; any other value, including the initial -1, keeps waiting.
      sbyte sbState = this.sbState;
      if (sbState != 0)
      {
        if (sbState == 1)
          return new TermManager.DisAgreeState();
        if (sbState == 2)
          return new TermManager.ViewTermState();
      }
      else
        this.bAgree = true;
      return this;
    }

    public bool isAgree() => this.bAgree;
  }

  private class ViewTermState : TermManager.ITermState
  {
    private readonly string LABEL_TITLE = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_TITLE);
    private readonly string LABEL_YES_BUTTON = StringTable.GetStringTable(StringTable.TableData.EX_APPROVAL_BUTTON_OK);
    private readonly string LABEL_NO_BUTTON = StringTable.GetStringTable(StringTable.TableData.EX_CANCEL);
    private TermViewWindow termWnd;
    private bool bRes;

    public void Init(string[] _arg, TermManager manager)
    {
      this.termWnd = TermViewWindow.Create(res => this.bRes = res);
      // The first page is shown as the message text, and the whole array goes to the window as its
      // pages.
      this.termWnd.SetMsgLabel(this.LABEL_TITLE, _arg[0]);
      this.termWnd.SetButtonLabel(this.LABEL_YES_BUTTON, this.LABEL_NO_BUTTON);
      this.termWnd.pageText = _arg;
    }

    /// <summary>
    /// Once the window reports true, a new SelectState with an unset result asks the consent
    /// question again.
    /// </summary>
    public TermManager.ITermState Update() => !this.bRes ? (TermManager.ITermState) this : new TermManager.SelectState();

    public bool isAgree() => false;
  }

  private class DisAgreeState : TermManager.ITermState
  {
    private readonly string LABEL_TITLE = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_TITLE);
    private readonly string LABEL_BUTTON = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_BUTTON_OK);
    private readonly string LABEL_WINDOW = StringTable.GetStringTable(StringTable.TableData.EX_TERM_APPROVAL_DISAGREE);
    private bool bRes;

    /// <summary>
    /// The notice runs as a coroutine on the manager and sets bRes when its callback fires, so the
    /// next Calc returns to a new select state.
    /// </summary>
    public void Init(string[] _arg, TermManager manager) => manager.StartCoroutine(CommonApiBase.MessageBoxTask(() => this.bRes = true, this.LABEL_TITLE, this.LABEL_WINDOW, this.LABEL_BUTTON, false, manager.UIRootObj, new float?(), true));

    public TermManager.ITermState Update() => !this.bRes ? (TermManager.ITermState) this : new TermManager.SelectState();

    public bool isAgree() => false;
  }

  private interface ITermState
  {
    void Init(string[] _arg, TermManager manager);

    TermManager.ITermState Update();

    bool isAgree();
  }
}
